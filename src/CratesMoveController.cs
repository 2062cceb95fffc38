/*
 * Turns a tap on this object's collider into crate-panel navigation or opening a crate, picked by
 * id. Update passes the collider to the inherited TouchInput each frame. id 1 slides the panel 450
 * units right, id 2 slides it 450 left, and id 0 opens the currently selected crate. Every action
 * is skipped while SkrzynieController's shared moving flag is set, so overlapping slides cannot
 * start. It is also skipped while GM reports a crate open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

class CratesMoveController : TouchController
{
    public int id;
    public GameObject panel;
    private float posX;
    private bool moved;
    public List<SkrzynkaTap> crates = new List<SkrzynkaTap>();
    private bool touched;
    private BoxCollider2D box;

    void Start()
    {
        box = GetComponent<BoxCollider2D>();
    }

    private void Update()
    {
        TouchInput(box);        
    }

    IEnumerator MoveCrates()
    {
        yield return new WaitForSeconds(1f);
    }

    IEnumerator MoveToPosition(Transform transform, Vector3 position, float timeToMove)
    {
        // Raising the shared flag here blocks every controller's taps until this slide finishes.
        SkrzynieController.instance.moving = true;
        var currentPos = transform.localPosition;
        var t = 0f;
        while (t < 1)
        {
            // t grows by the frame share of timeToMove, so a 0.5 s move at 60 fps ends after about
            // 30 frames; Lerp clamps t, so the last step lands exactly on position.
            t += Time.deltaTime / timeToMove;
            transform.localPosition = Vector3.Lerp(currentPos, position, t);
            yield return null;
        }

        // The extra 0.2 s pause keeps taps blocked briefly after the panel stops.
        yield return new WaitForSeconds(0.2f);
        SkrzynieController.instance.moving = false;
    }

    private void OnFirstTouchBegan()
    {
        // The touched latch lets one touch act only once until OnFirstTouchEnded clears it.
        if (!touched)
        {
            touched = true;
            // The target is measured from where the panel is now, so repeated slides add up in 450
            // steps.
            posX = panel.transform.localPosition.x;        

            if (!SkrzynieController.instance.moving)
            {
                if (!moved && !GM.instance.openSkrzynka)
                {
                    
                    switch (id)
                    {
                        case 1:
                            if (TutorialScript.instance.tutorial && TutorialScript.instance.tutorialID == "5")
                            {
                                TutorialScript.instance.Tutorial5e();
                            }
                            posX += 450f;
                            StartCoroutine(MoveToPosition(panel.transform, new Vector3(posX, 0f, 0f), 0.5f));
                            break;
                        case 0:
                            // The crate index comes from SkrzynieController, so its value must
                            // stay within the crates list.
                            var crate = crates[SkrzynieController.instance.individualCrate];

                            if (GM.instance.blockRay && !GM.instance.openSkrzynka && crate.active && crate.visible)
                            {
                                crate.OpenCrate();
                            }
                            break;
                        case 2:
                            StartCoroutine(MoveToPosition(panel.transform, new Vector3(posX - 450f, 0f, 0f), 0.5f));
                            break;
                    }

                }
                
            }
        }
    }

    private void OnFirstTouchEnded()
    {
        touched = false;
    }
}
