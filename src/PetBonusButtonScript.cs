/*
 * Drives one pet upgrade button by touch. A tap buys one upgrade through the linked
 * PetBonusScript. Holding for half a second starts a coroutine that buys another upgrade every
 * 0.05 s until the touch ends or the button turns inactive. The inactive flag and sprite are
 * refreshed after each purchase and by a once-per-second poll while the pet window is open;
 * PetController also writes inactive when a bonus maxes out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BoxCollider2D))]
class PetBonusButtonScript : TouchController
{
    public Image buttonImage;
    public Sprite defaultState;
    public Sprite pressDown;
    public Sprite inactiveState;

    public PetBonusScript petBonus;

    BoxCollider2D box;

    bool pressed;
    public bool inactive;

    bool holding;
    float currentTime;

    bool pressingWorking;

    float currentPosX;
    float currentPosY;

    int layerMask;


    private void Start()
    {
        layerMask = LayerMask.GetMask("PetUpgrades");
        StartCoroutine(Interactivity());
        buttonImage.sprite = defaultState;

        box = GetComponent<BoxCollider2D>();
    }

    private void Update()
    {
        // The base class gets the collider and the PetUpgrades mask every frame; box is set in
        // Start, which runs before the first Update.
        TouchInput(box, layerMask);

        if (pressed)
        {
            currentTime += Time.deltaTime;
            // holding limits the hold start to once per press; at 60 fps the timer passes 0.5
            // after about 30 frames.
            if (currentTime >= 0.5f && !holding)
            {
                holding = true;
                HoldPressButton();
            }
        }
    }

    void CheckInteractivity()
    {
        if (!petBonus.CheckIfActive())
        {
            buttonImage.sprite = inactiveState;
            inactive = true;
        }
        else
        {
            buttonImage.sprite = defaultState;
            inactive = false;
        }
    }

    void PressButton()
    {
        petBonus.UpgradeBonus();
        CheckInteractivity();
    }

    void Treats()
    {
        PetController.instance.ShowTreats();
    }

    void HoldPressButton()
    {
        if (!pressingWorking)
        {
            StartCoroutine(HoldPress());
        }
        else
        {
            StopCoroutine(HoldPress());
        }
    }

    IEnumerator HoldPress()
    {
        pressingWorking = true;
        // The loop ends on release because NoTouching clears pressed and pressingWorking (a new
        // press sets only pressed again); it stops early as soon as an upgrade leaves the button
        // inactive.
        while (pressed && pressingWorking)
        {
            if (!inactive)
                PressButton();
            else
            {
                pressingWorking = false;
                yield break;
            }

            // At 0.05 s per step, a held button buys up to 20 upgrades a second, each costing 5
            // treats.
            yield return new WaitForSeconds(0.05f);
        }
    }

    IEnumerator Interactivity()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            if (PetController.instance.petActiveWindow)
            {
                CheckInteractivity();
            }
        }
    }

    void OnFirstTouchBegan()
    {
        // The first tap buys an upgrade at once; the hold timer in Update only adds repeats after
        // it.
        if (PetController.instance.petActiveWindow && !inactive)
        {
            PressButton();
            buttonImage.sprite = pressDown;
            pressed = true;
        }
    }

    void NoTouching()
    {
        pressed = false;
        holding = false;
        currentTime = 0f;
        pressingWorking = false;

        // An inactive button goes back to its greyed-out sprite instead of the default one.
        if (!inactive)
        {
            buttonImage.sprite = defaultState;
        }
        else
        {
            buttonImage.sprite = inactiveState;
        }
    }
}
