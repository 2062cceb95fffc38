/*
 * Lets a card be dragged by touch. When it ends under a slot named Panel1, Panel2 or Panel3, the
 * card is recorded in GM as the active card at index 0, 1 or 2.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragHandler : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler {

    public Transform mainParent;
    public Transform startParent;

    public void OnBeginDrag(PointerEventData eventData)
    {
        startParent = transform.parent;
        mainParent = transform.parent.parent;
        transform.SetParent(mainParent);
        // Turning off raycast blocking lets pointer events reach whatever lies under the dragged
        // card while it moves.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        
        // Reads the first touch, so dragging relies on touch input; z is 0 before conversion
        // through the main camera.
        Vector3 touchPosition = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y);
        transform.position = Camera.main.ScreenToWorldPoint(touchPosition);
        transform.SetParent(mainParent.parent);
    }



    public void OnEndDrag(PointerEventData eventData)
    {
        
        transform.SetParent(startParent);
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        // Parents with other names or tags leave AktywneKarty unchanged.
        if (transform.parent.tag == "Slot")
        {
            if (transform.parent.name == "Panel1")
            {
                GM.instance.AktywneKarty[0] = this.gameObject;
            }
            if (transform.parent.name == "Panel2")
            {
                GM.instance.AktywneKarty[1] = this.gameObject;
            }
            if (transform.parent.name == "Panel3")
            {
                GM.instance.AktywneKarty[2] = this.gameObject;
            }
        }
       
    }

    
}
