using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class KeyScript : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

    public Transform returnParent;
    public int Pos;

    // Start is called before the first frame update
    void Start() {

    }

    public void OnBeginDrag(PointerEventData eventData) {
        // Records the starting slot in the list before the item is detached.
        Pos = transform.GetSiblingIndex();
        returnParent = this.transform.parent;
        // Moves the dragged item four levels up so it is not clipped by its list, and
        // SetAsLastSibling draws it on top.
        this.transform.SetParent(this.transform.parent.parent.parent.parent);
        transform.SetAsLastSibling();
    }

    public void OnDrag(PointerEventData eventData) {
        this.transform.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData) {
        // returnParent may have been replaced by a drop target during the drag. Otherwise the item
        // goes back to its original parent, at the slot it was taken from.
        this.transform.SetParent(returnParent);
        transform.SetSiblingIndex(Pos);
    }
}
