/*
 * Runs a timed donut bonus. A coroutine started in Start waits a random 20 to 30 seconds of
 * eligible time, then picks one of eight donuts by weighted chance. It fills the popup texts and
 * parents the donut under the holder of a random active building in the current world. Once the
 * donut is taken, ActivateDonut applies its normal bonus after one second and starts a countdown,
 * or GetCrystalDonut grants a crystal instead. The flags donutOnScreen, donutOpen and
 * donutBonusActive are shared with DonutHolderScript and gate the spawn countdown, and ResetBonus
 * restores each multiplier to 1 and draws the next delay.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ScottGarland;
using System.Collections;
using System.Collections.Generic;

class DonutController : MonoBehaviour
{
    /// <summary>
    /// Indexed directly by a building's obiektId in SelectWorldAndHolder, so the slot for each
    /// building must sit at that building's id.
    /// </summary>
    public GameObject[] DonutsHolders;
	/// <summary>
	/// Must be ordered so that Donuts[id - 1] is the donut SpawnDonut picks for ids 1 to 8.
	/// </summary>
	public DonutScript[] Donuts;
    public Transform donutParent;
    public bool donutOnScreen = false;
    private float currentTime = 0;
    public int timeDelay;
    private int worldRangeMAX, worldRangeMIN;
    /// <summary>
    /// Singleton set in Awake; DonutHolderScript reaches this controller through it.
    /// </summary>
    public static DonutController instance { get; private set; }
    public bool donutOpen;
    /// <summary>
    /// Bounds of the spawn delay in seconds; CountDelayDonut makes the upper bound inclusive, so
    /// delays run from 20 to 30.
    /// </summary>
    private int minTimeAppearanceDelay = 20;
    private int maxTimeAppearanceDelay = 30;
    private int displayTime = 30;
    private int randomBuilding;
    private DonutScript donut;
    /// <summary>
    /// ResetBonus sets each of these multipliers to 1, and SetNormalBonus replaces one of them with
    /// the donut's normal bonus.
    /// </summary>
    public float higherChanceforCritTaps, moreEarningsDonut, moreEarningsFromTap;
    /// <summary>
    /// Filled by SpawnDonut only for donut 8, from the money rate at spawn time, so the payout does
    /// not follow later rate changes.
    /// </summary>
    private BigInteger instantMoney, instantMoneyBoost;
    public bool donutBonusActive;

    [Header("Donut PopUp")]
    public OknaCanvasScript DonutPopUp;
    public TextMeshProUGUI description;
    public Image icon;
    /// <summary>
    /// Scratch list of obiektId values of active buildings, emptied after each pick.
    /// </summary>
    List<int> availableBuildings = new List<int>();
    public TextMeshProUGUI normalBonus, normalBonusTime, specialBonus, specialBonusTime;
    public Animator DonutTimerPop;
    public Image timerIcon;
    public TextMeshProUGUI timer;
    public GameObject[] buildingWorld1, buildingWorld2, buildingWorld3, buildingWorld4, buildingWorld5;

    /// <summary>
    /// Localized texts indexed by donutID - 1, filled by UpdateLocalize.
    /// </summary>
    private string[] descriptions = new string[8];

    private void Awake()
    {
        // Keeps the first controller; a later copy destroys its whole GameObject.
        if (instance == null)
            instance = this;
        else     
            Destroy(gameObject);
    }

    void SelectBuildings(GameObject[] buildings)
    {
        foreach (GameObject item in buildings)
        {
            if(item.activeSelf)
                availableBuildings.Add(item.GetComponent<Obiekt_controll>().obiektId);
        }
    }

    /// <summary>
    /// Worlds 1 to 5 map to their building arrays; any other value adds nothing, so the donut is
    /// not moved and no holder is shown.
    /// </summary>
    void SelectWorldAndHolder(int world)
    {
        switch (world)
        {
            case 1:
                {
                    SelectBuildings(buildingWorld1);
                    break;
                }
            case 2:
                {
                    SelectBuildings(buildingWorld2);
                    break;
                }
            case 3:
                {
                    SelectBuildings(buildingWorld3);
                    break;
                }
            case 4:
                {
                    SelectBuildings(buildingWorld4);
                    break;
                }
            case 5:
                {
                    SelectBuildings(buildingWorld5);
                    break;
                }
        }
        if (availableBuildings.Count > 0)
        {
            // Random.Range with ints excludes the maximum, so every listed building can be chosen;
            // a count of 4 gives an index from 0 to 3.
            randomBuilding = availableBuildings[Random.Range(0, availableBuildings.Count)];
            availableBuildings.Clear();
            // Passing false keeps the donut's local position, rotation and scale under the new
            // holder rather than its world placement.
            donut.transform.SetParent(DonutsHolders[randomBuilding].transform, false);
            // Activating the holder starts DonutHolderScript's 30-second display countdown.
            DonutsHolders[randomBuilding].gameObject.SetActive(true);
        }
    }

    void DelayDonutActivation()
    {
        donutOnScreen = false;
        SetNormalBonus();
    }

    /// <summary>
    /// donutOpen is raised at once, so DonutHolderScript hides the holder at its next check, and
    /// the bonus is applied one second later by DelayDonutActivation.
    /// </summary>
    public void ActivateDonut()
    {
        donutOpen = true;
        Invoke("DelayDonutActivation", 1);
    }

    public void ShowDonutPopup()
    {
        // blockRay stays set until CloseDonutPopup or SetNormalBonus clears it.
        GM.instance.blockRay = true;
        donutOpen = true;
        DonutPopUp.Visible();
    }

    public void CloseDonutPopup()
    {
        DonutPopUp.Invisible();
        GM.instance.blockRay = false;
    }

    void CrystalPop()
    {
        GM.instance.Tapowania[GM.instance.activeWorld - 1].GetComponent<TapController>().CrystalPop();
    }

    bool getCrystal;

    /// <summary>
    /// getCrystal blocks a second run while one is in progress. The 1.9-second wait lets CrystalPop
    /// play before one crystal is added and the state is reset, which also draws the next spawn
    /// delay.
    /// </summary>
    IEnumerator GetCrystal()
    {
        getCrystal = true;
        donutOpen = true;
        CrystalPop();
        yield return new WaitForSeconds(1.9f);
        GM.instance.AddCrystals(1);
        donutOnScreen = false;
        donutOpen = false;
        ResetBonus();
        getCrystal = false;
    }

    public void GetCrystalDonut()
    {
        if (!getCrystal)
            StartCoroutine(GetCrystal());
    }

    void UpdateMoney()
    {
        // Makes every building recompute its money in use, so a changed multiplier takes effect.
        foreach (Obiekt_controll item in GM.instance.buildings)
        {
            item.UpdateMoneyInUse();
        }
    }

    public void SetNormalBonus()
    {
        float bonus = donut.donutNormalBonus;
        float bonusTime = donut.donutNormalTimeBonus;
        int donutID = donut.donutID;

        // IDs come in pairs per bonus kind, and ID 8 pays the instantMoney computed at spawn. ID 7
        // reaches none of these branches, so it only runs the shared steps below.
        if (donutID == 1 || donutID == 2)
        {
            higherChanceforCritTaps = bonus;
        }
        else if (donutID == 3 || donutID == 4)
        {
            moreEarningsDonut = bonus;
        }
        else if (donutID == 5 || donutID == 6)
        {
            moreEarningsFromTap = bonus;
        }
        else if (donutID == 8)
        {
            GM.instance.AddMoney(instantMoney);
        }

        UpdateMoney();
        DonutPopUp.Invisible();
        // Setting donutBonusActive pauses DonutShow's countdown until ResetBonus clears it at the
        // end of the timer.
        donutBonusActive = true;

        // The float duration is truncated, so 15.7 becomes 15 seconds.
        ShowBonusTimer((int)bonusTime);
        GM.instance.blockRay = false;
    }

    void ShowBonusTimer(int timer)
    {
        timerIcon.sprite = icon.sprite;
        StartCoroutine(DonutTimer(timer));
        DonutTimerPop.SetTrigger("PopUp");
        donutOpen = false;
    }

    public int currentTimeDonut;

    /// <summary>
    /// The first decrement comes before any wait, so for t = 3 the label shows 2, 1 and 0 for one
    /// second each, and the bonus ends after 3 seconds. A t of 0 or less resets at once.
    /// currentTimeDonut is public and is read on each loop pass, so an outside change alters the
    /// remaining time.
    /// </summary>
    IEnumerator DonutTimer(int t)
    {
        timer.text = t + "s";
        currentTimeDonut = t;
        while (currentTimeDonut > 0)
        {
            currentTimeDonut--;
            timer.text = currentTimeDonut + "s";
            yield return new WaitForSeconds(1);
        }
        DonutTimerPop.ResetTrigger("PopUp");
        DonutTimerPop.SetTrigger("Hide");
        ResetBonus();
    }

    public void ResetBonus()
    {
        donutBonusActive = false;
        // Draws a fresh delay, so the next donut waits 20 to 30 seconds after the bonus ends.
        CountDelayDonut();
        higherChanceforCritTaps = 1;
        moreEarningsDonut = 1;
        moreEarningsFromTap = 1;
        UpdateMoney();
    }    

    void SpawnDonut(int id)
    {
        // id selects the array slot while the description uses the donut's own donutID, so the two
        // must agree.
        donut = Donuts[id - 1];

        description.text = descriptions[donut.donutID - 1];

        if (id == 8)
        {
            // For donut 8 the normal payout is 300 times the current moneyPerSec and the boosted
            // one 1200 times, so 50 per second gives 15000 and 60000. It has no duration, so the
            // time labels are cleared.
            instantMoney = 300 * GM.instance.moneyPerSec;
            instantMoneyBoost = 1200 * GM.instance.moneyPerSec;
            normalBonus.text = GM.instance.BigNumbers(instantMoney, 6, "$");
            specialBonus.text = GM.instance.BigNumbers(instantMoneyBoost, 6, "$");
            normalBonusTime.text = string.Empty;
            specialBonusTime.text = string.Empty;
        }
        else
        {
            normalBonus.text = donut.donutNormalBonusText;
            normalBonusTime.text = donut.donutNormalTimeBonus + "s";
            specialBonus.text = donut.donutBoostedBonusText;
            specialBonusTime.text = donut.donutBoostedTimeBonus + "s";
        }

        icon.sprite = donut.icon;

        SelectWorldAndHolder(GM.instance.activeWorld);
    }

    void SelectDonut()
    {
        // Random.value lies in 0 to 1 inclusive. The cumulative thresholds give donuts 1, 2, 5 and
        // 6 18% each, donuts 3 and 4 7% each, donut 7 3% and donut 8 11%. A value of 0.40 falls
        // past 0.36 and within 0.43, so donut 3 spawns.
        float chanceForDonut = Random.value;

        if(chanceForDonut <= 0.18f)
            SpawnDonut(1);
        else if(chanceForDonut <= 0.36f)
            SpawnDonut(2);
        else if (chanceForDonut <= 0.43f)
            SpawnDonut(3);
        else if (chanceForDonut <= 0.5f)
            SpawnDonut(4);
        else if (chanceForDonut <= 0.68f)
            SpawnDonut(5);
        else if (chanceForDonut <= 0.86f)
            SpawnDonut(6);
        else if (chanceForDonut <= 0.89f)
            SpawnDonut(7);
        else if (chanceForDonut <= 1f)
            SpawnDonut(8);
    }

    public void CountDelayDonut()
    {
        // The int overload of Random.Range excludes its maximum, hence the + 1.
        timeDelay = Random.Range(minTimeAppearanceDelay, maxTimeAppearanceDelay + 1);
    }

    IEnumerator DonutShow()
    {
        CountDelayDonut();
        while (true)
        {
            // The countdown only advances while no bonus runs, no donut is shown or opened, and
            // the active world has at least one object; otherwise time already accumulated is
            // kept.
            if (!donutBonusActive && !donutOnScreen && !donutOpen && GM.instance.Worlds[GM.instance.activeWorld - 1].GetComponent<WorldControll>().objectCount > 0)
            {
                // Each pass adds 0.1 to match the 0.1-second wait, so a timeDelay of 25 takes
                // about 250 eligible passes.
                currentTime += .1f;
                if (currentTime >= timeDelay)
                {
                    donutOnScreen = true;
                    currentTime = 0;
                    SelectDonut();
                }
            }
            yield return new WaitForSeconds(.1f);
        }
    }

    private void OnEnable()
    {
        // Descriptions are rebuilt whenever the language changes, and the handler is removed on
        // disable.
        I2.Loc.LocalizationManager.OnLocalizeEvent += OnLocalizeDonut;
    }

    private void OnDisable()
    {
        I2.Loc.LocalizationManager.OnLocalizeEvent -= OnLocalizeDonut;
    }

    void OnLocalizeDonut()
    {
        UpdateLocalize();
    }

    void UpdateLocalize()
    {
        // Slots follow donutID - 1: slots 0 and 1 share a text, as do 2 and 3 and 4 and 5, and
        // slot 6 reuses the first text.
        descriptions[0] = I2.Loc.ScriptLocalization.Donut_bonus_higher_chance;
        descriptions[1] = I2.Loc.ScriptLocalization.Donut_bonus_higher_chance;
        descriptions[2] = I2.Loc.ScriptLocalization.Donut_bonus_more_earnings;
        descriptions[3] = I2.Loc.ScriptLocalization.Donut_bonus_more_earnings;
        descriptions[4] = I2.Loc.ScriptLocalization.Donut_bonus_stronger_taps;
        descriptions[5] = I2.Loc.ScriptLocalization.Donut_bonus_stronger_taps;
        descriptions[6] = I2.Loc.ScriptLocalization.Donut_bonus_higher_chance;
        descriptions[7] = I2.Loc.ScriptLocalization.Donus_bonus_instant_money;
    }

    private void Start()
    {
        // Localizing first fills the descriptions before any spawn, and ResetBonus sets the
        // multipliers to 1 before the spawn loop starts.
        UpdateLocalize();
        ResetBonus();
        StartCoroutine(DonutShow());
    }
}
