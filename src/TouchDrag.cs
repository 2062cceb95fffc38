/*
 * Handles taps on a card: Update passes the card's BoxCollider2D to the inherited TouchInput each
 * frame, and the touch handlers track how long the first touch is held and whether it drifts
 * sideways. A short release either makes this card KartyController's selectedCard and asks the
 * selected slot's SlotController to switch cards, or, when no slot is selected and the finger
 * stayed put, makes this card the selected one. NoTouching clears the touch state and scales the
 * card to show its selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TouchDrag : TouchController {
    public Transform parentDrag, defaultParent, rayPosition;
    private Vector2 pos, defaultPos;
    Vector3 tempPos;
    Vector3 realPos;
    float currentTime;
    bool pressed=false, moved=false;
    Vector3 rayDirection;
    public bool selected = false;
    float timePressed = 0.0f;
    private float touchStartedX, touchEndedX;
    private string slotName;
    private bool onSlot = false;
    GameObject slot;
    BoxCollider2D box;
	// Use this for initialization
	void Start () {
        box = GetComponent<BoxCollider2D>();
	}
	
	// Update is called once per frame
	void Update () {
        TouchInput(box);
    }
    private void SwitchCard()
    {
        KartyController.instance.Slots[KartyController.instance.selectedSlot].GetComponent<SlotController>().CardsSwitch();
    }
    /// <summary>
    /// Adds each frame's delta time to timePressed until pressed is cleared, so the release handler
    /// can tell a tap from a hold.
    /// </summary>
    IEnumerator TimePressed()
    {
        while (pressed)
        {
            timePressed += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
    void OnFirstTouchBegan()
    {
        pressed = true;
        timePressed = 0;
        StartCoroutine(TimePressed());
        touchStartedX = Input.GetTouch(0).position.x;
    }
    void OnFirstTouchEnded()
    {
        pressed = false;

        // Only releases under 0.2 seconds count as taps; a release after 0.3 seconds just resets
        // the timer.
        if (timePressed < 0.2f)
        {
            if (KartyController.instance.selectedSlot != -1)
            {
                KartyController.instance.selectedCard = gameObject;
                SwitchCard();
            }
            else if (moved == false)
            {
                if (TutorialScript.instance.tutorial == true && TutorialScript.instance.tutorialID == "6")
                {
                    EventManager.TriggerEvent("showTutorial6c");
                }
                if (KartyController.instance.selectedCard!=null)
                {
                    if (KartyController.instance.selectedCard.GetComponent<TouchDrag>().selected==true)
                    {
                        KartyController.instance.selectedCard.GetComponent<TouchDrag>().selected=false;
                    }
                    else
                    {
                        selected = true;
                        KartyController.instance.selectedCard = gameObject;
                    }
                }
                // Whatever the branch above did, the tapped card ends up as selectedCard with its
                // flag set.
                KartyController.instance.selectedCard = gameObject;
                selected = true;
            }
            timePressed = 0;
        }
        else
        {
            timePressed = 0;
        }

    }
    void OnFirstTouchMoved()
    {
        touchEndedX = Input.GetTouch(0).position.x;
        // Horizontal drift over 3 pixels marks a move; starting at x 100, reaching 104 passes
        // because 103 < 104.
        if (touchStartedX + 3f < touchEndedX || touchStartedX - 3f > touchEndedX)
        {
            moved = true;
        }
    }
    void NoTouching()
    {
        // Reset only while untouched, so a drift keeps the whole touch from selecting. A touch that
        // ended off the card or was canceled stops the press timer here.
        moved = false;
        pressed = false;
        if (selected == true)
        {
            transform.localScale = new Vector2(1.1f,1.1f);
        }
        else
        {
            transform.localScale = new Vector2(1f, 1f);
        }
    }
}
