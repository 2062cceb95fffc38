/*
 * Opens the cards panel from OnFirstTouchEnded, with Update passing this object's BoxCollider2D to
 * TouchInput each frame. Nothing happens while GM.instance.blockRay is set. Opening sets that
 * flag, shows the blur backdrop and canvas, and plays their pop-up animations.
 */
using UnityEngine;

public class OpenCards : TouchController
{
    public Canvas canvas;
    public Animator anim;
    public Animator blur;
    private BoxCollider2D box;
    public static bool firstPanelOpen = false;
    private bool open = false;

    // Use this for initialization
    void Start()
    {
        box = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        TouchInput(box);
    }

    void OnFirstTouchEnded()
    {
        if (!GM.instance.blockRay)
        {
            // The static flag is shared by all instances, so the analytics event fires only once
            // while it stays set.
            if (!firstPanelOpen)
            {
                firstPanelOpen = true;
                AnalyticsController.CardsPanelEvent();
            }
            GM.instance.blockRay = true;
            blur.gameObject.SetActive(true);
            blur.SetTrigger("PopUp");
            canvas.enabled = true;
            anim.SetTrigger("PopUp");
        }
    }
}
