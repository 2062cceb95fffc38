/*
 * Wraps a UI Button and an Animator. The button can be disabled at once or re-enabled after a
 * 0.5-second coroutine. Show and Hide clear the opposite trigger, so only the latest request stays
 * pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

class ButtonInactiveHide : MonoBehaviour
{
    public Animator anim;

    Button buttonInteractable;

    IEnumerator SetInteractableCoroutine()
    {
        // WaitForSeconds counts scaled time, so with Time.timeScale at 0 the button stays
        // disabled.
        yield return new WaitForSeconds(0.5f);
        buttonInteractable.interactable = true;
    }

    public void SetInteractable()
    {
        StartCoroutine(SetInteractableCoroutine());
    }

    public void SetNotInteractable()
    {
        buttonInteractable.interactable = false;
    }

    void Start()
    {
        buttonInteractable = GetComponent<Button>();
    }

    public void Hide()
    {
        anim.ResetTrigger("Show");
        anim.SetTrigger("Hide");
    }

    public void Show()
    {
        anim.ResetTrigger("Hide");
        anim.SetTrigger("Show");
    }
}
