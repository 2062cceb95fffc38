/*
 * Runs the lock button for one world. While the world is locked, it polls once a second, prices
 * the unlock from a per-world base value and two multipliers, and enables the button only when the
 * player's money covers that price, otherwise adding the price under the label. A parallel
 * coroutine shows the shadow only while that world is the active one. Unlock pays crystals, stores
 * the flag in the save data under this object's name, and deactivates this object, which ends both
 * coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using ScottGarland;


public class Odblokuj : MonoBehaviour {
    public GameObject Tap;
    public GameObject World;
    public int worldType;
    public BigInteger value;
    public bool odblokowane = false;
    /// <summary>
    /// Static, so one value scales the unlock price of every world's button at once.
    /// </summary>
    public static float tanszeOdblokowanie = 1f;
    BigInteger moneyToUnlock;
    Text odblokujText;
    Button odblokujButton;
    string unlockLocalize;
    public float taniejUlepsz = 1f;
    public GameObject shadow;
    public bool firstUnlock = false;

    public void Unlock() {
        if (worldType == 2 && TutorialScript.instance.tutorialSwipeStop) {
            EventManager.TriggerEvent("showTutorialSwipeBrake");
        } else if (worldType == 2) {
            EventManager.TriggerEvent("showTutorialSwipeBrake");
        }

        // The reward grows with the world: worldType 3 gives (3 - 1) * 100 = 200 crystals.
        GM.instance.AddCrystals((worldType -1) * 100);
        gameObject.SetActive(false);
        // The shadow is hidden here because deactivating this object stops the Shadow coroutine
        // before its own final hide runs.
        shadow.SetActive(false);
        odblokowane = true;
        World.GetComponent<WorldControll>().tapButtonUnlocked = true;
        SaveLoad.instance.odblokowane.Add(gameObject.name, odblokowane);
        // Worlds start at type 2, so type 2 maps to particle slot 0.
        GM.instance.unlockParticles[worldType-2].SetActive(true);
        GM.instance.CheckIfActiveBuy();
        // Guards so the analytics event is sent only once from this instance.
        if(!firstUnlock) {
            firstUnlock = true;
            AnalyticsController.UnlockingLandEvent(worldType);
        }
    }


    IEnumerator updateUnlock() {
        yield return new WaitForSeconds(0.5f);
        while (!odblokowane) {
            moneyToUnlock = BigMath.BigPercentFromNumber(value,(tanszeOdblokowanie*taniejUlepsz));
            if (SaveLoad.instance.loaded) {
                // Once the save has loaded, this keeps the Tap hidden and this button shown while
                // the world stays locked.
                Tap.SetActive(odblokowane);
                gameObject.SetActive(!odblokowane);
            }
            // The check is against the discounted moneyToUnlock that the label shows.
            if (GM.instance.AllMoney >= moneyToUnlock) {
                odblokujButton.interactable = true;
                odblokujText.text = unlockLocalize;
            }
            else {

                odblokujButton.interactable = false;
                odblokujText.text = unlockLocalize + "\n"  + GM.instance.BigNumbers(moneyToUnlock,6,"$");
            }
            yield return new WaitForSeconds(1f);
        }

    }
    IEnumerator CheckActive() {
        yield return new WaitForSeconds(0.1f);
        while (!SaveLoad.instance.loaded) {
            Tap.SetActive(odblokowane);
            gameObject.SetActive(!odblokowane);
            yield return new WaitForEndOfFrame();
        }
    }
    IEnumerator Shadow() {
        while (!odblokowane) {
            yield return new WaitForSeconds(0.1f);
            if (GM.instance.activeWorld == worldType) {
                shadow.SetActive(true);
            }
            else {
                shadow.SetActive(false);
            }

        }
        shadow.SetActive(false);
        
        GC.Collect();
    }
    // Use this for initialization
    void Start () {
        // worldType must be at least 2, because the base price table is indexed from 0 by
        // worldType - 2.
        value = BigIntegerVariables.moneyUnlockVariable[worldType - 2];
        odblokujText = gameObject.GetComponentInChildren<Text>();
        odblokujButton = gameObject.GetComponent<Button>();
        unlockLocalize = ScriptLocalization.Unlock_Button;
        StartCoroutine(updateUnlock());
        StartCoroutine(Shadow());
    }
    private void OnEnable() {
        LocalizationManager.OnLocalizeEvent+= OnLocalizeUnlock;
    }
    private void OnDisable() {
        LocalizationManager.OnLocalizeEvent -= OnLocalizeUnlock;
    }
    void OnLocalizeUnlock() {
        unlockLocalize = ScriptLocalization.Unlock_Button;
    }

}
