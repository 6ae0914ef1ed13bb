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
        // Overrides where a dragged statement returns, so its end-drag reparents it into this zone's
        // Viewport/Content; any other dragged object, such as a scroll view, is left alone.
        StatementScript statement = eventData.pointerDrag.GetComponent<StatementScript>();
        if (statement != null) {
            statement.returnParent = this.transform.Find("Viewport").Find("Content");
        }
    }
}
