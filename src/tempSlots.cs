/*
 * A DragHandler dropped here gets this object's first child as its startParent.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class tempSlots : MonoBehaviour, IDropHandler
{
    public void OnDrop(PointerEventData eventData)
    {
        DragHandler drag = eventData.pointerDrag.GetComponent<DragHandler>();
        if (drag != null)
        {
            drag.startParent = transform.GetChild(0).transform;
        }
    }
}
