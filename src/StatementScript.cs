using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StatementScript : MonoBehaviour,  IBeginDragHandler, IDragHandler, IEndDragHandler {
    public Transform returnParent;
    public int Pos;
    public bool truth;
		// Use this for initialization
	void Start () {
		
	}

        //called when we start dragging the object
    public void OnBeginDrag(PointerEventData eventData) {
        // Saved before reparenting, because the sibling index is lost once the statement leaves
        // its list.
        Pos = transform.GetSiblingIndex();
        returnParent = this.transform.parent;
        // Lifts the statement four levels up so it draws above the scroll views while dragged; the
        // prefab nesting depth must match.
        this.transform.SetParent(this.transform.parent.parent.parent.parent);
        this.transform.SetAsLastSibling();
        // Stops the dragged image from blocking raycasts, so the column under the pointer can
        // receive the drop.
        this.transform.Find("Image").GetComponent<Image>().raycastTarget = false;
    }

        //while object is being dragged
    public void OnDrag(PointerEventData eventData) {
        this.transform.position = eventData.position;

    }

        //when we stop dragging the object
    public void OnEndDrag(PointerEventData eventData) {
        // Drops back into returnParent; a drop handler elsewhere is expected to change
        // returnParent to move it into another column.
        this.transform.SetParent(returnParent);
        this.transform.Find("Image").GetComponent<Image>().raycastTarget = true;

    }
}
