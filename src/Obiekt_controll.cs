/*
 * Runs one income building: a coroutine advances a money bar every 0.1 s, and each time a cycle of
 * timeDisplayedInBuldings seconds completes it adds moneyInUse to GM's money. Upgrade spends the
 * discounted cost, raises the level and the base income, and when (lvl + 1) is a multiple of 25 it
 * turns the next tap into a milestone. A milestone costs more, quarters the cycle time and ends
 * the running cycle without a payout. CheckWorldAndType copies static per-world and per-type
 * bonuses into instance fields, UpdateMoneyInUse and UpdateMoneyForUpgradeInUse multiply them into
 * income and cost, and both must be re-run after any bonus changes. Holding the button for over
 * 0.75 s starts repeated upgrades.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Obiekt_controll : MonoBehaviour
{
    /// <summary>
    /// World number from 1 to 5; it picks the static bonuses CheckWorldAndType copies and the
    /// milestone particle pool. Payout sound and pop-up play only while GM's active world equals
    /// it.
    /// </summary>
    public int currentWorld;

    /// <summary>
    /// Factor in the income product of UpdateMoneyInUse; Start resets it to 1 so it has no effect
    /// until changed.
    /// </summary>
    public float wiecejZlota = 1f;
    /// <summary>
    /// Factor in the cycle-time product of UpdateTimeInUse; a value below 1 shortens the cycle.
    /// </summary>
    public float fasterEarningsFromCardsBonus = 1f;
    /// <summary>
    /// Static factor shared by every building in the cycle-time product.
    /// </summary>
    public static float fasterEarningsFromPrestigeBonus;
    /// <summary>
    /// Copy of the static per-world value for currentWorld, set by CheckWorldAndType.
    /// </summary>
    public float fasterEarningsFromPrestigeBonusWorld;
    public static float fasterEarningsFromPrestigeBonusWorld1;
    public static float fasterEarningsFromPrestigeBonusWorld2;
    public static float fasterEarningsFromPrestigeBonusWorld3;
    public static float fasterEarningsFromPrestigeBonusWorld4;
    public static float fasterEarningsFromPrestigeBonusWorld5;

    /// <summary>
    /// Copy of the static value for obiektType B to E, set by CheckWorldAndType; any other type
    /// leaves it unchanged.
    /// </summary>
    public float fasterEarningsFromPrestigeBonusBuilding;
    public static float fasterEarningsFromPrestigeBonusBuildingB;
    public static float fasterEarningsFromPrestigeBonusBuildingC;
    public static float fasterEarningsFromPrestigeBonusBuildingD;
    public static float fasterEarningsFromPrestigeBonusBuildingE;

    /// <summary>
    /// Factor in the normal upgrade cost product; Start sets it to 1.
    /// </summary>
    public float taniejUlepsz;
    /// <summary>
    /// Applied together with milestoneMultiplier to every milestone cost.
    /// </summary>
    public float taniejUlepszMilestone;

    /// <summary>
    /// Static factors shared by all buildings in the income product.
    /// </summary>
    public static float moneyAmountBonus;
    public static float moneyAmountPrestiz;

    public static float moneyAmountPrestiz4;
    /// <summary>
    /// Static factors shared by all buildings in the upgrade cost product.
    /// </summary>
    public static float tanszeUlepszenia;
    public static float tanszeUlepszeniaPrestiz;


    /// <summary>
    /// Static per-world income factors; CheckWorldAndType copies the one for currentWorld into
    /// moreEarningsInCurrentWorld.
    /// </summary>
    public static float wiecejZarobkuKraina1;
    public static float wiecejZarobkuKraina2;
    public static float wiecejZarobkuKraina3;
    public static float wiecejZarobkuKraina4;
    public static float wiecejZarobkuKraina5;
    private float moreEarningsInCurrentWorld;

    /// <summary>
    /// Static per-type income factors; CheckWorldAndType copies the one for obiektType into
    /// wiecejZarobkuBudynek.
    /// </summary>
    public static double wiecejZarobkuBudynekB;
    public static double wiecejZarobkuBudynekC;
    public static double wiecejZarobkuBudynekD;
    public static double wiecejZarobkuBudynekE;
    private double wiecejZarobkuBudynek;

    /// <summary>
    /// Per-world and per-type cost factors, copied from the statics below by CheckWorldAndType.
    /// </summary>
    public double tanszeUlepszeniaPrestizWorld;
    public static double tanszeUlepszeniaPrestizWorld1;
    public static double tanszeUlepszeniaPrestizWorld2;
    public static double tanszeUlepszeniaPrestizWorld3;
    public static double tanszeUlepszeniaPrestizWorld4;
    public static double tanszeUlepszeniaPrestizWorld5;
    public double tanszeUlepszeniaPrestizBuilding;
    public static double tanszeUlepszeniaPrestizBuildingB;
    public static double tanszeUlepszeniaPrestizBuildingC;
    public static double tanszeUlepszeniaPrestizBuildingD;
    public static double tanszeUlepszeniaPrestizBuildingE;


    public GameObject moneyAnims;
    public Animator moneys;
    private TextMeshProUGUI moneysText;
    public GameObject moneyPlaceHolder;

    public GameObject DynamicWorld;
    public Animator budynek;
    /// <summary>
    /// Set on the first enable at level 1 so the countdown is filled with the full time only once.
    /// </summary>
    public bool buildingActive = false;

    /// <summary>
    /// Base income before bonuses; each level adds moneyEarnMutliplier and passes the sum to
    /// SetMoneyAmount.
    /// </summary>
    public ScottGarland.BigInteger moneyToEarn;
    public ScottGarland.BigInteger moneyToUpgrade;
    public double moneyAmountMultiplier;
    public double upgradeMoneyMultiplier;
    public KupPole unlockObject;
    public Transform Bar_money;
    public Transform Bar_Lvl;
    public GameObject Sek;
    public Button upgrade;
    public Button upgradeMilestone;
    public Text poziom_text;
    public TextMeshProUGUI kasa_text;
    /// <summary>
    /// Index into GM.instance.budynki; that object is activated in OnEnable.
    /// </summary>
    public int obiektId;
    public string obiektType;
    public GameObject filledBar;
    public GameObject audioUpgrade;
    public GameObject audioMilestoneUpgrade;
    public Transform particleHolder;

    /// <summary>
    /// Values saved when a milestone becomes due; MileStoneUpgrade rebuilds the next normal cost
    /// from upgradeBeforeMilestone.
    /// </summary>
    public ScottGarland.BigInteger moneyBeforeMilestone;
    public ScottGarland.BigInteger upgradeBeforeMilestone;

    private GameObject moneyClone;

    /// <summary>
    /// Cycle length in seconds used by the bar, countdown and payout. UpdateTimeInUse keeps it at 1
    /// or more even when timeForMilestone is smaller.
    /// </summary>
    public float timeDisplayedInBuldings;
    /// <summary>
    /// Unclamped cycle time; MoneyAmountTime reads it to scale the payout when it is below one
    /// second.
    /// </summary>
    private float timeForMilestone;
    private float oldTanszeUlepszenia;
    private float oldTaniejUlepsz;
    private float oldTanszeUlepszeniaPrestiz;
    /// <summary>
    /// True while the next tap is a milestone; it picks the tap animation and sound.
    /// </summary>
    public bool milestone;
    public int milestoneUpgradesCount = 0;
    /// <summary>
    /// Cost factor for the next milestone: 16.95 from BoughtBuilding, 28.235 after the first
    /// milestone, then 28.235 more after each later one through level 99.
    /// </summary>
    public float milestoneMultiplier;
    private float oldWiecejZlota;
    private float oldMoneyAmountBonus;
    private float oldMoneyAmountPrestiz;
    private float oldMoneyAmountPrestiz4;
    private double oldWiecejZarobkuPrestiz;

    private double oldWiecejZarobkuBudynek;
    private float oldZwiekszonaSzybkosc;
    private float oldZwiekszonaSzybkoscPrestiz;
    private float oldZwiekszonaSzybkoscPrestiz4;

    /// <summary>
    /// moneyAmount is base income, moneyInUse the payout with bonuses, moneyForUpgrade the base
    /// cost and moneyForUpgradeInUse the discounted cost checked against GM.instance.AllMoney.
    /// </summary>
    public ScottGarland.BigInteger moneyUpgrade;
    public ScottGarland.BigInteger moneyAmount;
    public ScottGarland.BigInteger moneyInUse;
    public ScottGarland.BigInteger moneyForUpgrade;
    public ScottGarland.BigInteger moneyForUpgradeInUse;
    public ScottGarland.BigInteger bigMoneyAmount;
    public ScottGarland.BigInteger bigMoneyInUse;
    public int lvl;
    /// <summary>
    /// Base cycle length; BoughtBuilding copies it into currentTimeAfterMilestone and CountMoneyBar
    /// starts from it.
    /// </summary>
    public float time;
    /// <summary>
    /// Seconds elapsed in the current cycle, advanced in 0.1 s steps.
    /// </summary>
    public float currentTime;
    private float currentTime_sec;
    /// <summary>
    /// Whole seconds left in the cycle, shown in the Sek text.
    /// </summary>
    public float currentSecs;
    /// <summary>
    /// Cycle time before the bonus factors; each milestone multiplies it by 0.25.
    /// </summary>
    public float currentTimeAfterMilestone;
    /// <summary>
    /// Static count of upgrades and milestones bought across all buildings.
    /// </summary>
    public static int IleUlepszen;

    private GameObject[] karty;
    private Text sek_text;
    private Image bar_Lvl_Image;
    private Text upgrade_Milestone_text;
    private Text upgrade_text;
    private Image bar_money_Image;
    private AudioSource sound;
    private string myString;

    /// <summary>
    /// Money bar fill from 0 to 1.
    /// </summary>
    public float fillAmount;
    /// <summary>
    /// Level bar step per upgrade; 0.04 fills the bar over the 25 levels between milestones.
    /// </summary>
    public float fillLvl;
    /// <summary>
    /// Hold state shared by PressButton, Update, FastUpgrade and StopPressing.
    /// </summary>
    private bool pressing;
    private float pressTime;
    private bool startPressing;
    private bool fastUpgradWorking;

    /// <summary>
    /// Amount added to base income per level, taken from unlockObject.moneyEarn.
    /// </summary>
    public ScottGarland.BigInteger moneyEarnMutliplier;
    /// <summary>
    /// Cost growth factor applied on each normal level.
    /// </summary>
    public float upgradeMultiplier;
    public ScottGarland.BigInteger timeMoneyMultiplierMilestone;

    public TapController tapButtonFirstWorld;

    private Animator animLvlUpText;
    public Animator animLvlUpPanel;
    private int tutorialUpgradeCounter;

    private float lastTime;
    /// <summary>
    /// Last timeForMilestone seen by UpdateTimeInUse; 0 means none seen yet.
    /// </summary>
    public float oldTime;
    /// <summary>
    /// Drop in cycle time on the last UpdateTimeInUse call, used by DecreaseCurrentTimeCounting.
    /// </summary>
    private float secondsDeacresed;
    /// <summary>
    /// Level bar fill accumulated since the last milestone.
    /// </summary>
    public float barAmount;
    /// <summary>
    /// Makes UpdateMoneyForUpgradeInUse look up the button texts only once.
    /// </summary>
    private bool done;
    private ScottGarland.BigInteger moneyForUpgradeInUseValue;
    private ScottGarland.BigInteger milestoneMoney;
    private ScottGarland.BigInteger moneyInUseValue;
    private Obiekt_controll obiektControll;
    /// <summary>
    /// Stays false until 1 s after enable, so IncomePerSecond reports 0 in that time.
    /// </summary>
    private bool initializedIncome;

    /// <summary>
    /// Set by MileStoneUpgrade so the cycle it ends pays nothing; CountMoneyBar clears it.
    /// </summary>
    private bool milestoneUpgrade = false;

    /// <summary>
    /// Static hold count across all buildings; the hold analytics event fires once, at the fourth
    /// finished hold.
    /// </summary>
    public static int numberOfHolds;
    public static bool holdsDone;
    
    /// <summary>
    /// Equals the moneyInUse formula divided by the whole seconds of the cycle: a payout of 100
    /// every 4.7 s gives 100 / 4 = 25.
    /// </summary>
    public ScottGarland.BigInteger IncomePerSecond
    {
        get
        {
            // Reports 0 while the building is inactive or in the first second after enable.
            if (gameObject.activeSelf && initializedIncome)
            {
                return BigMath.BigPercentFromNumber(moneyAmount, (float)(DonutController.instance.moreEarningsDonut * wiecejZlota * moneyAmountBonus
                * moneyAmountPrestiz * moreEarningsInCurrentWorld * wiecejZarobkuBudynek * BonusAd.instance.bonusAdMultiplier)) * MoneyAmountTime() / new ScottGarland.BigInteger((int)timeDisplayedInBuldings);
            }
            return 0;
        }
    }

    /// <summary>
    /// Income with the prestige percentage applied to the base before the bonuses; the ad
    /// multiplier is applied after, and the sub-second MoneyAmountTime factor is not used.
    /// </summary>
    public ScottGarland.BigInteger CurrentMoneyAmount
    {
        get
        {
            if (gameObject.activeSelf)
                return BigMath.BigPercentFromNumber(moneyAmount * PrestizController.instance.prestigeProcent, (float)(DonutController.instance.moreEarningsDonut * wiecejZlota * moneyAmountBonus
                * moneyAmountPrestiz * moreEarningsInCurrentWorld * wiecejZarobkuBudynek)) * BonusAd.instance.bonusAdMultiplier;
            return 0;
        }
    }

    /// <summary>
    /// Setting income through here keeps moneyInUse and its label in step with the new base.
    /// </summary>
    public void SetMoneyAmount(ScottGarland.BigInteger value)
    {
        moneyAmount = value;
        UpdateMoneyInUse();
    }

    public void SetBigMoneyAmount(ScottGarland.BigInteger value)
    {
        bigMoneyAmount = value;
    }

    /// <summary>
    /// Setting the cost through here re-applies every discount to moneyForUpgradeInUse and
    /// refreshes both button labels.
    /// </summary>
    public void SetMoneyForUpgrade(ScottGarland.BigInteger value)
    {
        moneyForUpgrade = value;
        UpdateMoneyForUpgradeInUse();
    }

    /// <summary>
    /// Rebuilds the cycle time from the bonus factors and records how much it dropped. Example:
    /// oldTime 20 and a new product of 5 give secondsDeacresed 15.
    /// </summary>
    public void UpdateTimeInUse()
    {
        timeForMilestone = currentTimeAfterMilestone * fasterEarningsFromCardsBonus * fasterEarningsFromPrestigeBonus * fasterEarningsFromPrestigeBonusBuilding * fasterEarningsFromPrestigeBonusWorld;
        timeDisplayedInBuldings = timeForMilestone;
        // On the first call there is no earlier time to compare with, so no drop is recorded.
        if(oldTime == 0)
        {
            secondsDeacresed = 0;
            oldTime = timeForMilestone;
        }
        else
        {
            secondsDeacresed = oldTime - timeForMilestone;
            oldTime = timeForMilestone;
        }
        
        // The bar cannot usefully run faster than one second, so the displayed time stops at 1 and
        // filledBar is shown instead; MoneyAmountTime scales the payout for the shorter real time.
        if (timeDisplayedInBuldings <= 1f)
        {
            timeDisplayedInBuldings = 1f;
            filledBar.SetActive(true);
        }
        else
        {
            filledBar.SetActive(false);
        }
    }

    void AnimateLvlUpText()
    {
        animLvlUpText.SetTrigger("Upgrade");
        if (animLvlUpPanel != null)
        {
            animLvlUpPanel.Play(0);
        }
    }

    /// <summary>
    /// Like UpdateTimeInUse, but records no drop and leaves oldTime unchanged, so a later
    /// DecreaseCurrentTimeCounting subtracts nothing.
    /// </summary>
    public void UpdateTimeInUseObiekt()
    {
        timeForMilestone = currentTimeAfterMilestone * fasterEarningsFromCardsBonus * fasterEarningsFromPrestigeBonus * fasterEarningsFromPrestigeBonusBuilding * fasterEarningsFromPrestigeBonusWorld;
        timeDisplayedInBuldings = timeForMilestone;
        secondsDeacresed = 0;
        if (timeDisplayedInBuldings <= 1f)
        {
            timeDisplayedInBuldings = 1f;
            filledBar.SetActive(true);
        }
        else
        {
            filledBar.SetActive(false);
        }
    }

    /// <summary>
    /// When the cycle gets longer, the extra seconds are added to the countdown and the bar fill is
    /// recomputed. Example: lastTime 10, new 12, currentSecs 4 gives 6 and fill 1 - 6/12 = 0.5. The
    /// first call only records lastTime.
    /// </summary>
    public void CheckTimeChange()
    {
        if (timeDisplayedInBuldings > lastTime && lastTime != 0)
        {
            currentSecs += timeDisplayedInBuldings - lastTime;
            fillAmount = 1 - (currentSecs / timeDisplayedInBuldings);
        }
        lastTime = timeDisplayedInBuldings;
    }

    /// <summary>
    /// Call after UpdateTimeInUse. Example: currentSecs 18 and a 15 s drop leave 3.
    /// </summary>
    public void DecreaseCurrentTimeCounting()
    {
        currentSecs -= secondsDeacresed;
    }

    /// <summary>
    /// Endless 0.1 s tick loop started once in Start: it fills the bar, pays at the end of each
    /// cycle and counts down whole seconds.
    /// </summary>
    public IEnumerator CountMoneyBar()
    {
        timeDisplayedInBuldings = time;
        sek_text.text = GM.instance.calcTime(time, currentSecs);
        while (true)
        {
            currentTime += 0.1f;
            currentTime_sec += 0.1f;
            // Example: a 5 s cycle adds 0.02 per tick, so 50 ticks fill the bar.
            fillAmount += 0.1f / timeDisplayedInBuldings;
            bar_money_Image.fillAmount = fillAmount;
            // Cycle complete: every counter is reset before paying, so the next cycle starts from
            // zero.
            if (currentTime >= timeDisplayedInBuldings)
            {
                currentTime_sec = 0f;
                currentSecs = timeDisplayedInBuldings;
                sek_text.text = GM.instance.calcTime(timeDisplayedInBuldings, currentSecs);
                bar_money_Image.fillAmount = 0f;
                currentTime = 0f;
                fillAmount = 0f;
                // A milestone tap forces the cycle to end; this branch skips the payout for it.
                if (milestoneUpgrade == false)
                {
                    // Money is always added, but sound and pop-up play only when the building's
                    // world is on screen.
                    GM.instance.AddMoney(moneyInUse);
                    if (GM.instance.activeWorld == currentWorld)
                    {
                        sound.Play();
                        MoneyPopUp(GM.instance.BigNumbers(moneyInUse, 6, "$"));
                    }
                }
                milestoneUpgrade = false;
            }
            // Once per accumulated second the countdown drops by one; at zero it wraps to the full
            // cycle time.
            if (currentTime_sec >= 1f)
            {
                currentTime_sec = 0f;
                if (currentSecs == 0)
                {
                    currentSecs = timeDisplayedInBuldings;
                }
                else
                {
                    currentSecs -= 1;
                }
                sek_text.text = GM.instance.calcTime(timeDisplayedInBuldings, currentSecs);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void InitializeMoneys()
    {
        moneys.transform.position = moneyPlaceHolder.transform.position;
    }

    /// <summary>
    /// Milestone levels are those where lvl + 1 is a multiple of 25, such as 24, 49, 74 and 99;
    /// this also swaps which upgrade button is shown.
    /// </summary>
    private bool CheckMileStone(int level)
    {
        if ((level + 1) % 25 == 0)
        {
            upgrade.gameObject.SetActive(false);
            upgradeMilestone.gameObject.SetActive(true);
            return true;
        }
        else
        {
            upgradeMilestone.gameObject.SetActive(false);
            upgrade.gameObject.SetActive(true);
            return false;
        }
    }

    /// <summary>
    /// Uses the first inactive particle in GM's shared pool; if all are active, nothing is shown.
    /// </summary>
    public void ParticleBurst()
    {
        for (int i = 0; i < GM.instance.particleCount; i++)
        {
            if (!GM.instance.particles[i].activeInHierarchy)
            {
                GM.instance.particles[i].transform.position = particleHolder.position;
                GM.instance.particles[i].transform.rotation = Quaternion.identity;
                GM.instance.particles[i].SetActive(true);
                break;
            }
        }
    }
    
    /// <summary>
    /// Same pooling as ParticleBurst, but from the milestone pool of currentWorld, checking only
    /// its first four entries; a world outside 1 to 5 shows nothing.
    /// </summary>
    public void ParticleMileBurst()
    {
        if (currentWorld == 1)
        {
            for (int i = 0; i < 4; i++)
            {
                if (!GM.instance.particlesMile[i].activeInHierarchy)
                {
                    GM.instance.particlesMile[i].transform.position = particleHolder.position;
                    GM.instance.particlesMile[i].transform.rotation = Quaternion.identity;
                    GM.instance.particlesMile[i].SetActive(true);
                    break;
                }
            }
        }
        else if (currentWorld == 2)
        {
            for (int i = 0; i < 4; i++)
            {
                if (!GM.instance.particlesMile1[i].activeInHierarchy)
                {
                    GM.instance.particlesMile1[i].transform.position = particleHolder.position;
                    GM.instance.particlesMile1[i].transform.rotation = Quaternion.identity;
                    GM.instance.particlesMile1[i].SetActive(true);
                    break;
                }
            }
        }
        else if (currentWorld == 3)
        {
            for (int i = 0; i < 4; i++)
            {
                if (!GM.instance.particlesMile2[i].activeInHierarchy)
                {
                    GM.instance.particlesMile2[i].transform.position = particleHolder.position;
                    GM.instance.particlesMile2[i].transform.rotation = Quaternion.identity;
                    GM.instance.particlesMile2[i].SetActive(true);
                    break;
                }
            }
        }
        else if (currentWorld == 4)
        {
            for (int i = 0; i < 4; i++)
            {
                if (!GM.instance.particlesMile3[i].activeInHierarchy)
                {
                    GM.instance.particlesMile3[i].transform.position = particleHolder.position;
                    GM.instance.particlesMile3[i].transform.rotation = Quaternion.identity;
                    GM.instance.particlesMile3[i].SetActive(true);
                    break;
                }
            }
        }
        else if (currentWorld == 5)
        {
            for (int i = 0; i < 4; i++)
            {
                if (!GM.instance.particlesMile4[i].activeInHierarchy)
                {
                    GM.instance.particlesMile4[i].transform.position = particleHolder.position;
                    GM.instance.particlesMile4[i].transform.rotation = Quaternion.identity;
                    GM.instance.particlesMile4[i].SetActive(true);
                    break;
                }
            }
        }
    }

    public void MoneyPopUp(string amount)
    {
        moneysText.SetText(amount);
        moneys.SetTrigger("Pop");
    }

    /// <summary>
    /// Copies the static bonuses for this building's world and type into instance fields. Must run
    /// before the income, cost and time products are rebuilt, or they use the previous values.
    /// </summary>
    public void CheckWorldAndType()
    {
        switch (currentWorld)
        {
            case 1:
                fasterEarningsFromPrestigeBonusWorld = fasterEarningsFromPrestigeBonusWorld1;
                moreEarningsInCurrentWorld = wiecejZarobkuKraina1;
                tanszeUlepszeniaPrestizWorld = tanszeUlepszeniaPrestizWorld1;
                break;
            case 2:
                fasterEarningsFromPrestigeBonusWorld = fasterEarningsFromPrestigeBonusWorld2;
                moreEarningsInCurrentWorld = wiecejZarobkuKraina2;
                tanszeUlepszeniaPrestizWorld = tanszeUlepszeniaPrestizWorld2;
                break;
            case 3:
                fasterEarningsFromPrestigeBonusWorld = fasterEarningsFromPrestigeBonusWorld3;
                moreEarningsInCurrentWorld = wiecejZarobkuKraina3;
                tanszeUlepszeniaPrestizWorld = tanszeUlepszeniaPrestizWorld3;
                break;
            case 4:
                fasterEarningsFromPrestigeBonusWorld = fasterEarningsFromPrestigeBonusWorld4;
                moreEarningsInCurrentWorld = wiecejZarobkuKraina4;
                tanszeUlepszeniaPrestizWorld = tanszeUlepszeniaPrestizWorld4;
                break;
            case 5:
                fasterEarningsFromPrestigeBonusWorld = fasterEarningsFromPrestigeBonusWorld5;
                moreEarningsInCurrentWorld = wiecejZarobkuKraina5;
                tanszeUlepszeniaPrestizWorld = tanszeUlepszeniaPrestizWorld5;
                break;
        }

        switch(obiektType)
        {
            case "B":
                fasterEarningsFromPrestigeBonusBuilding = fasterEarningsFromPrestigeBonusBuildingB;
                tanszeUlepszeniaPrestizBuilding = tanszeUlepszeniaPrestizBuildingB;
                wiecejZarobkuBudynek = wiecejZarobkuBudynekB;
                break;
            case "C":
                fasterEarningsFromPrestigeBonusBuilding = fasterEarningsFromPrestigeBonusBuildingC;
                tanszeUlepszeniaPrestizBuilding = tanszeUlepszeniaPrestizBuildingC;
                wiecejZarobkuBudynek = wiecejZarobkuBudynekC;
                break;
            case "D":
                fasterEarningsFromPrestigeBonusBuilding = fasterEarningsFromPrestigeBonusBuildingD;
                tanszeUlepszeniaPrestizBuilding = tanszeUlepszeniaPrestizBuildingD;
                wiecejZarobkuBudynek = wiecejZarobkuBudynekD;
                break;
            case "E":
                fasterEarningsFromPrestigeBonusBuilding = fasterEarningsFromPrestigeBonusBuildingE;
                tanszeUlepszeniaPrestizBuilding = tanszeUlepszeniaPrestizBuildingE;
                wiecejZarobkuBudynek = wiecejZarobkuBudynekE;
                break;
        }
    }
    /// <summary>
    /// Income grows linearly: with moneyEarn 5, base income is 5, 10, 15 and 20 after three levels.
    /// </summary>
    private void ChangeMoneyAmount()
    {
        if (timeForMilestone < 1)
        {

            moneyToEarn = moneyToEarn + moneyEarnMutliplier;
            SetMoneyAmount(moneyToEarn);
        }
        else
        {
            moneyToEarn = moneyToEarn + moneyEarnMutliplier;
            SetMoneyAmount(moneyToEarn);
        }
    }

    /// <summary>
    /// For a cycle shorter than one second, returns a whole-number factor derived from
    /// timeForMilestone by BigMath to scale the payout; otherwise 1.
    /// </summary>
    public ScottGarland.BigInteger MoneyAmountTime()
    {
        if (timeForMilestone < 1f && timeForMilestone > 0f)
        {
            return BigMath.BigTimeMultiplyToInt(timeForMilestone);
        }
        return 1;
    }

    /// <summary>
    /// Adds one step of base income for the milestone level, the same way ChangeMoneyAmount does.
    /// </summary>
    private void ChangeMoneyAmountMilestone()
    {
        if (timeForMilestone < 1)
        {

            moneyToEarn = moneyToEarn + moneyEarnMutliplier;
            SetMoneyAmount(moneyToEarn);
        }
        else
        {
            moneyToEarn = moneyToEarn + moneyEarnMutliplier;
            SetMoneyAmount(moneyToEarn);
        }
    }

    /// <summary>
    /// Only for the object named Obiekt1: it runs before lvl is raised, so leaving levels 10, 20
    /// and so on up to 50 adds one to the tap income.
    /// </summary>
    private void Check10lvlUpgrade()
    {
        if(name == "Obiekt1")
        {
            if(lvl%10 == 0)
            {
                if(lvl<=50)
                {
                    tapButtonFirstWorld.tapMoneyPlus+=1;
                    tapButtonFirstWorld.UpdateTapAmount();
                }
            }
        }
    }

    /// <summary>
    /// Finishes a paid milestone. The next normal cost is rebuilt from the saved pre-milestone base
    /// scaled by upgradeMultiplier squared, two normal steps at once.
    /// </summary>
    private void MileStoneUpgrade()
    {
        milestoneUpgrade = true;
        GM.instance.SubtractMoney(moneyForUpgradeInUse);
        IleUlepszen += 1;
        moneyForUpgrade = upgradeBeforeMilestone;
        // SetMoneyForUpgrade re-applies the discounts before the label below reads
        // moneyForUpgradeInUse.
        SetMoneyForUpgrade(BigMath.BigPercentFromNumber(moneyForUpgrade, upgradeMultiplier * upgradeMultiplier));
        upgrade_text.text = GM.instance.BigNumbers(moneyForUpgradeInUse, 6, "$");
        barAmount = 0f;
        lvl += 1;
        milestoneUpgradesCount += 1;
        upgradeMilestone.gameObject.SetActive(false);
        upgrade.gameObject.SetActive(true);
        // Pushing currentTime to the cycle end makes the next CountMoneyBar tick close the cycle;
        // milestoneUpgrade keeps that cycle from paying.
        currentTime = timeDisplayedInBuldings;
        AnalyticsController.MilestoneEvent();
    }

    /// <summary>
    /// Sets the buttons once, 3 s after being started.
    /// </summary>
    private IEnumerator CheckUpgradeButtonInteractable()
    {
        yield return new WaitForSeconds(3f);
        // A button is usable when its cost is at most AllMoney.
        if (moneyForUpgradeInUse > GM.instance.AllMoney)
        {
            upgrade.interactable = false;
            upgradeMilestone.interactable = false;
        }
        else
        {
            upgrade.interactable = true;
            upgradeMilestone.interactable = true;
        }
    }

    /// <summary>
    /// Updates the buttons of GM.instance.buildings in the index range [from, to).
    /// </summary>
    private void CheckUpgradeInteractable(int from, int to)
    {
        for (int i = from; i < to; i++)
        {
            obiektControll = GM.instance.buildings[i];
            if (obiektControll.moneyForUpgradeInUse > GM.instance.AllMoney)
            {
                obiektControll.upgrade.interactable = false;
                obiektControll.upgradeMilestone.interactable = false;
            }
            else
            {
                obiektControll.upgrade.interactable = true;
                obiektControll.upgradeMilestone.interactable = true;
            }
        }
    }


    /// <summary>
    /// Refreshes only the active world's buildings: world 1 uses indices 0 to 3, world 2 uses 4 to
    /// 6, world 3 uses 7 to 10, world 4 uses 11 to 14 and world 5 uses 15 to 19.
    /// </summary>
    public void CheckIfActiveUpgrades()
    {
        switch(GM.instance.activeWorld)
        {
            case 1:
                CheckUpgradeInteractable(0, 4);
                break;
            case 2:
                CheckUpgradeInteractable(4, 7);
                break;
            case 3:
                CheckUpgradeInteractable(7, 11);
                break;
            case 4:
                CheckUpgradeInteractable(11, 15);
                break;
            case 5:
                CheckUpgradeInteractable(15, 20);
                break;
        }
    }

    /// <summary>
    /// Starts timing a hold; Update decides when it becomes a repeat upgrade.
    /// </summary>
    public void PressButton()
    {
        if (!fastUpgradWorking)
        {
            pressTime = 0f;
            pressing = true;
        }
    }

    private void StopHoldTutorial()
    {
        TutorialScript.instance.Hold = false;
        TutorialScript.instance.waitForTutorialEnd = false;
    }
    
    /// <summary>
    /// Ends a hold. The tutorial hold flags are cleared 1 s later through Invoke.
    /// </summary>
    public void StopPressing()
    {
        pressing = false;
        startPressing = false;
        fastUpgradWorking = false;
        Invoke("StopHoldTutorial", 1);
        StopCoroutine(FastUpgrade());
    }

    /// <summary>
    /// Upgrades every 0.1 s while the hold lasts.
    /// </summary>
    private IEnumerator FastUpgrade()
    {
        fastUpgradWorking = true;
        // StopPressing clears fastUpgradWorking too, so a loop released and pressed again before its
        // next tick ends instead of running beside the new press's loop.
        while (pressing && fastUpgradWorking)
        {
            // Strictly more money than the cost is needed here, while Upgrade itself accepts an
            // equal amount.
            if(GM.instance.AllMoney > moneyForUpgradeInUse)
            {
                Upgrade();
            }
            else
            {
                fastUpgradWorking = false;
                yield break;
            }
            yield return new WaitForSeconds(0.1f);
        }
        
        // Only a hold that ends by release is counted; running out of money exits through yield
        // break first.
        numberOfHolds += 1;
        if(numberOfHolds >= 4 && !holdsDone)
        {
            holdsDone = true;
            AnalyticsController.HoldEvent();
        }
    }

    /// <summary>
    /// After 0.75 s of holding, marks the tutorial hold and starts FastUpgrade once; startPressing
    /// keeps later frames from starting it again.
    /// </summary>
    void Update()
    {
        if (pressing)
        {
            pressTime += Time.deltaTime;
            if (pressTime > 0.75f && startPressing == false)
            {
                TutorialScript.instance.Hold = true;
                if (TutorialScript.instance.tutorialUpgrade)
                {
                    TutorialScript.instance.tutorialUpgradeCounter = false;
                    EventManager.TriggerEvent("holdUpgradeTutorialStop");
                }

                startPressing = true;
                if (fastUpgradWorking == false)
                {
                    StartCoroutine(FastUpgrade());
                }
                else
                {
                    StopCoroutine(FastUpgrade());
                }
            }
        }
    }

    /// <summary>
    /// Sets the cost factor for the next milestone. Called at the milestone level before lvl rises:
    /// 24 sets 28.235, 49 gives 56.47, 74 gives 84.705 and 99 gives 112.94. Later milestones keep
    /// 112.94.
    /// </summary>
    public void ChangeMilestoneMultiplier()
    {
        if(lvl == 24)
        {
            milestoneMultiplier = 28.235f;
        }
        else
        {
            if (lvl <= 99)
            {
                milestoneMultiplier += 28.235f;
            }
        }
    }

    /// <summary>
    /// Handles one tap or one FastUpgrade step.
    /// </summary>
    public void Upgrade()
    {
        // With the tutorial counter on and no hold, the third tap ends that tutorial step: the
        // counter goes 0, 1, 2 and on 2 it fires the stop event.
        if (TutorialScript.instance.tutorialUpgradeCounter)
        {
            if (TutorialScript.instance.Hold == false)
            {
                if (tutorialUpgradeCounter > 1)
                {
                    TutorialScript.instance.tutorialUpgradeCounter = false;
                    EventManager.TriggerEvent("holdUpgradeTutorialStop");
                    Invoke("StopHoldTutorial", 1);
                }
                tutorialUpgradeCounter += 1;
            }
        }
        if (TutorialScript.instance.tutorial)
        {
            if(TutorialScript.instance.tutorialID == "3")
            {
                EventManager.TriggerEvent("showTutorial3b");
            }
        }
        // Animation and sound play even when the upgrade is not affordable.
        if (milestone == false)
        {
            budynek.SetTrigger("Tap");
            audioUpgrade.GetComponent<AudioSource>().Play();
        }
        else
        {
            budynek.SetTrigger("TapMile");
            audioMilestoneUpgrade.GetComponent<AudioSource>().Play();
        }
        // Normal level: the checks use the current lvl, so at lvl 23 this branch runs and then
        // finds 24 to be a milestone.
        if (CheckMileStone(lvl) == false)
        {
            ParticleBurst();
            if (moneyForUpgradeInUse <= GM.instance.AllMoney)
            {
                // The level bar grows by fillLvl only when the upgrade is paid.
                barAmount += fillLvl;
                GM.instance.SubtractMoney(moneyForUpgradeInUse);
                IleUlepszen += 1;
                Check10lvlUpgrade();
                lvl += 1;
                // The new level is a milestone: the base cost is saved, and the milestone price is
                // the base scaled by milestoneMultiplier and taniejUlepszMilestone.
                if (CheckMileStone(lvl) == true)
                {
                    ChangeMoneyAmount();
                    moneyBeforeMilestone = moneyAmount;
                    milestone = true;
                    upgradeBeforeMilestone = moneyForUpgrade;
                    SetMoneyForUpgrade(BigMath.BigPercentFromNumber(moneyForUpgrade, milestoneMultiplier * taniejUlepszMilestone));
                    upgrade_Milestone_text.text = GM.instance.BigNumbers(moneyForUpgradeInUse, 6, "$");
                    UpdateForSuperUpgrade();

                }
                else
                {
                    ChangeMoneyAmount();

                    milestone = false;
                    // Next normal cost is the current base scaled by upgradeMultiplier.
                    SetMoneyForUpgrade(BigMath.BigPercentFromNumber(moneyForUpgrade, upgradeMultiplier));
                    upgrade_text.text = GM.instance.BigNumbers(moneyForUpgradeInUse, 6, "$");
                    
                }
            }
        }
        else
        {
            // Milestone tap: the multiplier for the next milestone is set first, so the quartered
            // time and new costs rely on this order.
            ParticleMileBurst();
            // As above, a tap with too little money changes no level or cost.
            if (moneyForUpgradeInUse <= GM.instance.AllMoney)
            {
                ChangeMilestoneMultiplier();
                // Example: a 60 s cycle becomes 15 s; UpdateTimeInUse then applies the bonus
                // factors.
                currentTimeAfterMilestone = currentTimeAfterMilestone * 0.25f;
                UpdateTimeInUse();
                ChangeMoneyAmountMilestone();
                // Resets the bar step; MileStoneUpgrade also clears barAmount, so the level bar
                // restarts from 0.04.
                fillLvl = 0.04f;
                MileStoneUpgrade();
                milestone = false;
            }
        }
        poziom_text.text = lvl + " lvl";
        // Shows the bar one step ahead of the accumulated amount.
        bar_Lvl_Image.fillAmount = barAmount + fillLvl;
        // Affordability can change after any purchase, so every button in the world is rechecked.
        CheckIfActiveUpgrades();
    }

    /// <summary>
    /// Sets the button mode, the cost label and the level bar from the loaded level, then checks
    /// affordability after a delay.
    /// </summary>
    void InitializeBuilding()
    {
        CheckMileStone(lvl);
        moneyForUpgradeInUse = moneyForUpgrade;
        upgrade_text.text = GM.instance.BigNumbers(moneyForUpgradeInUse, 6, "$");
        upgrade_text.text = GM.instance.BigNumbers(moneyForUpgrade, 6, "$");
        bar_Lvl_Image.fillAmount = barAmount;
        StartCoroutine(CheckUpgradeButtonInteractable());
    }

    /// <summary>
    /// Shows the base income and checks affordability after a delay.
    /// </summary>
    void InitializeBuildingValue()
    {
        kasa_text.text = GM.instance.BigNumbers(moneyAmount, 6, "$");
        StartCoroutine(CheckUpgradeButtonInteractable());
    }

    private IEnumerator UpdateCards()
    {
        yield return new WaitForSeconds(1f);
        KartyController.instance.UpdateCards();
    }

    /// <summary>
    /// Runs after OnEnable, so the cached components and neutral bonuses are set here before the
    /// tick loop starts.
    /// </summary>
    void Start()
    {
        moneysText = moneys.GetComponentInChildren<TextMeshProUGUI>();
        animLvlUpText = poziom_text.GetComponent<Animator>();
        fillLvl = 0.04f;
        InitializeMoneys();
        wiecejZlota = 1f;
        taniejUlepsz = 1f;
        taniejUlepszMilestone = 1f;
        fasterEarningsFromCardsBonus = 1f;
        // Neutral until CheckWorldAndType overwrites it from the static per-world value.
        moreEarningsInCurrentWorld = 1;
        moneyAmountPrestiz = 1f;
        filledBar.SetActive(false);
        poziom_text.text = lvl + " lvl";
        sek_text = Sek.GetComponent<Text>();
        bar_Lvl_Image = Bar_Lvl.GetComponent<Image>();
        bar_Lvl_Image.fillAmount = fillLvl;
        upgrade_Milestone_text = upgradeMilestone.GetComponentInChildren<Text>();
        upgrade_text = upgrade.GetComponentInChildren<Text>();
        bar_money_Image = Bar_money.GetComponent<Image>();
        sound = GetComponent<AudioSource>();
        CheckWorldAndType();
        StartCoroutine(CountMoneyBar());
        InitializeBuilding();
        StartCoroutine(UpdateCards());

    }

    /// <summary>
    /// Sets the starting economy from unlockObject: income equals moneyEarn, and the first cost is
    /// the purchase cost scaled by upgradeMultiplier.
    /// </summary>
    public void BoughtBuilding()
    {
        currentTimeAfterMilestone = time;
        timeMoneyMultiplierMilestone = 1;
        milestoneMultiplier = 16.95f;
        upgradeMultiplier = unlockObject.upgradeMultiplier;
        moneyEarnMutliplier = unlockObject.moneyEarn;
        moneyToEarn = unlockObject.moneyEarn;
        SetMoneyAmount(unlockObject.moneyEarn);
        SetMoneyForUpgrade(BigMath.BigPercentFromNumber(unlockObject.kosztZakupu, upgradeMultiplier));
        // Activation is last so that OnEnable sees the values set above.
        gameObject.SetActive(true);
    }

    private void UpdatePrestige()
    {
        StartCoroutine(PrestizController.instance.UpdatePrestiz());
    }

    /// <summary>
    /// Keeps IncomePerSecond at 0 for the first second after enable.
    /// </summary>
    private IEnumerator InitializeIncomePerSec()
    {
        yield return new WaitForSeconds(1f);
        initializedIncome = true;
    }

    /// <summary>
    /// Refreshes income and cost, starts the prestige update and activates the matching building
    /// object.
    /// </summary>
    void OnEnable()
    {
        UpdateMoneyInUse();
        UpdateMoneyForUpgradeInUse();
        UpdatePrestige();
        StartCoroutine(InitializeIncomePerSec());
        GM.instance.budynki[obiektId].SetActive(true);
        // A fresh level 1 building, or a game with no save file, starts its countdown at the full
        // cycle time.
        if (lvl == 1 && !buildingActive)
        {
            currentSecs = time;
            buildingActive = true;
        }
        if (SaveLoad.instance.SaveGameFileExists() == false)
        {
            currentSecs = time;
        }
    }

    /// <summary>
    /// Payout is the base income scaled by every income factor and the ad multiplier, times the
    /// sub-second MoneyAmountTime factor.
    /// </summary>
    public void UpdateMoneyInUse()
    {
        moneyInUseValue = BigMath.BigPercentFromNumber(moneyAmount, (float)(DonutController.instance.moreEarningsDonut * wiecejZlota * moneyAmountBonus
                    * moneyAmountPrestiz * moreEarningsInCurrentWorld * wiecejZarobkuBudynek * BonusAd.instance.bonusAdMultiplier)) * MoneyAmountTime();
        moneyInUse = moneyInUseValue;
        kasa_text.text = GM.instance.BigNumbers(moneyInUseValue, 6, "$");
    }

    /// <summary>
    /// The cost shown on the normal button is the base scaled by every cost factor. The milestone
    /// button shows the saved base scaled only by the milestone factors.
    /// </summary>
    public void UpdateMoneyForUpgradeInUse()
    {
        // OnEnable runs before Start, so the button texts may not be cached yet on the first call.
        if (done == false)
        {
            upgrade_text = upgrade.GetComponentInChildren<Text>();
            upgrade_Milestone_text = upgradeMilestone.GetComponentInChildren<Text>();
            done = true;
        }
        moneyForUpgradeInUseValue = BigMath.BigPercentFromNumber(moneyForUpgrade, tanszeUlepszenia * taniejUlepsz * tanszeUlepszeniaPrestiz * (float)tanszeUlepszeniaPrestizWorld * (float)tanszeUlepszeniaPrestizBuilding);
        moneyForUpgradeInUse = moneyForUpgradeInUseValue;
        milestoneMoney = BigMath.BigPercentFromNumber(upgradeBeforeMilestone, milestoneMultiplier * taniejUlepszMilestone);
        upgrade_text.text = GM.instance.BigNumbers(moneyForUpgradeInUse, 6, "$");
        upgrade_Milestone_text.text = GM.instance.BigNumbers(milestoneMoney, 6, "$");
    }

    /// <summary>
    /// When the next level is a milestone, rebuilds its cost from the saved base, applying
    /// milestoneMultiplier and then taniejUlepszMilestone in two steps.
    /// </summary>
    public void UpdateForSuperUpgrade()
    {
        if ((lvl + 1) % 25 == 0)
        {
            SetMoneyForUpgrade(BigMath.BigPercentFromNumber(BigMath.BigPercentFromNumber(upgradeBeforeMilestone, milestoneMultiplier), taniejUlepszMilestone));
            upgrade_Milestone_text.text = GM.instance.BigNumbers(moneyForUpgradeInUse, 6, "$");
        }
    }

    /// <summary>
    /// Same rebuild as UpdateForSuperUpgrade; SetMoneyForUpgrade then recomputes
    /// moneyForUpgradeInUse, overwriting the value computed just before it.
    /// </summary>
    public void UpdateForSuperUpgradeCard()
    {
        if ((lvl + 1) % 25 == 0)
        {
            moneyForUpgradeInUseValue = BigMath.BigPercentFromNumber(upgradeBeforeMilestone, tanszeUlepszenia * taniejUlepsz * tanszeUlepszeniaPrestiz * (float)tanszeUlepszeniaPrestizWorld * (float)tanszeUlepszeniaPrestizBuilding);

            SetMoneyForUpgrade(BigMath.BigPercentFromNumber(BigMath.BigPercentFromNumber(upgradeBeforeMilestone, milestoneMultiplier), taniejUlepszMilestone));
            upgrade_Milestone_text.text = GM.instance.BigNumbers(moneyForUpgradeInUse, 6, "$");
        }
    }
}
