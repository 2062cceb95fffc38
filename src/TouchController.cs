/*
 * Reports the first touch's phase to the same GameObject through SendMessage, but only while that
 * touch lies on the given collider. Began, Stationary and Moved set the static guiTouch, which all
 * instances share, and Ended clears it; Canceled touches leave it unchanged. The two overloads
 * differ only in that the second restricts the overlap test to layerMask.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchController : MonoBehaviour
{
    public static bool guiTouch = false;

    /// <summary>
    /// Reads the current touch state, so it reports only for the frame it is called in.
    /// OverlapPoint returns a single collider, so a touch is ignored when another collider at that
    /// point is the one returned.
    /// </summary>
    public void TouchInput(Collider2D collider)
    {
        if (Input.touchCount > 0)
        {
            if (collider == Physics2D.OverlapPoint(GM.instance.cameraMain.ScreenToWorldPoint(Input.GetTouch(0).position)))
            {
                switch (Input.GetTouch(0).phase)
                {
                    case TouchPhase.Began:
                        SendMessage("OnFirstTouchBegan", SendMessageOptions.DontRequireReceiver);
                        guiTouch = true;
                        break;
                    case TouchPhase.Stationary:
                        SendMessage("OnFirstTouchStationary", SendMessageOptions.DontRequireReceiver);
                        guiTouch = true;
                        break;
                    case TouchPhase.Moved:
                        SendMessage("OnFirstTouchMoved", SendMessageOptions.DontRequireReceiver);
                        guiTouch = true;
                        break;
                    case TouchPhase.Ended:
                        SendMessage("OnFirstTouchEnded", SendMessageOptions.DontRequireReceiver);
                        guiTouch = false;
                        break;


                }
            }
        }
        else
        {
            // Sent whenever no finger is down, whatever the collider; DontRequireReceiver keeps it
            // silent if nothing handles it.
            SendMessage("NoTouching", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void TouchInput(Collider2D collider, int layerMask)
    {
        if (Input.touchCount > 0)
        {
            // layerMask limits which colliders OverlapPoint may return, so the target can still be
            // found beneath colliders on other layers.
            if (collider == Physics2D.OverlapPoint(GM.instance.cameraMain.ScreenToWorldPoint(Input.GetTouch(0).position), layerMask))
            {
                switch (Input.GetTouch(0).phase)
                {
                    case TouchPhase.Began:
                        SendMessage("OnFirstTouchBegan", SendMessageOptions.DontRequireReceiver);
                        guiTouch = true;
                        break;
                    case TouchPhase.Stationary:
                        SendMessage("OnFirstTouchStationary", SendMessageOptions.DontRequireReceiver);
                        guiTouch = true;
                        break;
                    case TouchPhase.Moved:
                        SendMessage("OnFirstTouchMoved", SendMessageOptions.DontRequireReceiver);
                        guiTouch = true;
                        break;
                    case TouchPhase.Ended:
                        SendMessage("OnFirstTouchEnded", SendMessageOptions.DontRequireReceiver);
                        guiTouch = false;
                        break;


                }
            }
        }
        else
        {
            SendMessage("NoTouching", SendMessageOptions.DontRequireReceiver);
        }
    }
}
