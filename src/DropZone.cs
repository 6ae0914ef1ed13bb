using UnityEngine;
using UnityEngine.EventSystems;

public class DropZone : MonoBehaviour, IDropHandler
{
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnDrop(PointerEventData eventData) {
        // Overrides where the dragged item returns, so its end-drag reparents it into this zone's
        // Viewport/Content.
        eventData.pointerDrag.GetComponent<StatementScript>().returnParent = this.transform.Find("Viewport").Find("Content");
    }
}
