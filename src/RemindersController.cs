/*
 * Runs three timed pop-ups, two bonus reminders and a crystal promotion, as coroutines that tick
 * every 0.1 s once StartReminders is run. Each loop adds to its own counter only while its
 * reminder is not active, not paused and not waiting. After a one-time game-seconds threshold is
 * passed, the loop shows its pop-up when the counter reaches its interval. Showing one reminder
 * sets the pause flags of the others, and hiding it clears them, starts a cooldown measured
 * against ReminderTimeCount and zeroes all three counters. Offline time comes from lastTime, which
 * Update refreshes every 30 s, and is added to ReminderTimeCount and to a running promotion's
 * elapsed seconds.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;

internal class RemindersController : MonoBehaviour
{
    public static RemindersController instance { get; private set; }

    /// <summary>
    /// Game seconds (SaveLoad.instance.gameSeconds) that must pass before this reminder's interval
    /// counting takes effect; after that the pop-up appears each time the counter reaches
    /// BonusMoreErningsTime.
    /// </summary>
    private float BonusMoreErningsFirstTime = 300f;

    private float BonusMoreErningsTime = 120f;

    /// <summary>
    /// Cooldown added to ReminderTimeCount on hide; for example, hiding at a count of 1000 keeps
    /// the reminder waiting until the count reaches 87400.
    /// </summary>
    private double BonusMoreErningsDelay = 86400.0;

    private float CheapUpgradesFirstTime = 1620f;

    private float CheapUpgradesTime = 180f;

    private double CheapUpgradesDelay = 172800.0;

    private float PromoCrystalsFirstTime = 172800f;

    private float PromoCrystalsTime = 60f;

    private double PromoCrystalsDelay = 259200.0;

    /// <summary>
    /// Promotion length in seconds; TimePromoCrystals ends the promotion once timePromoLeft reaches
    /// this value.
    /// </summary>
    private int PromoCrystalsLength = 14400;

    /// <summary>
    /// Wall-clock checkpoint written every 30 s by Update; while it holds the default value,
    /// CheckOfflineTime counts no offline time.
    /// </summary>
    public DateTime lastTime;

    /// <summary>
    /// Running seconds count that every cooldown is compared against; StartReminders adds the
    /// measured offline seconds to it.
    /// </summary>
    public double ReminderTimeCount;

    private float currentTime;

    private double timePassed;

    public bool promoShow;

    public bool BonusMoreErningsFirst;

    public double BonusMoreErningsWaitingTime;

    public bool BonusMoreErningsActive;

    private bool BonusMoreErningsActiveShow;

    public Animator BonusMoreEarningsPopUp;

    public Canvas BonusCanvas;

    public Bonus bonusMoreEarnings;

    /// <summary>
    /// Grows by 0.1 per 0.1 s tick, so it roughly tracks seconds of unpaused waiting;
    /// ResetCounterReminders zeroes it.
    /// </summary>
    public float currentTimeMoreEarnings;

    public bool pauseMoreErningns;

    public bool moreEarningsWait;

    private GameObject BonusMoreEarningsPopUpChild;

    public bool CheapUpgradesFirst;

    public double CheapUpgradesWaitingTime;

    public bool CheapUpgradesActive;

    private bool CheapUpgradesActiveShow;

    public Animator CheapUpgradesPopUp;

    public Bonus cheapUpgradesBonus;

    public bool pauseCheapUpgrades;

    public float currentTimeCheapUpgrades;

    public bool cheapUpgradesWait;

    private GameObject CheapUpgradesPopUpChild;

    public bool PromoCrystalsFirst;

    public double PromoCrystalsWaitingTime;

    public bool PromoCrystalsActive;

    private bool PromoCrystalsActiveShow;

    public Animator PromoCrystalsPopUp;

    public Bonus PromoCrystalsBonus;

    public bool pausePromoCrystals;

    public float currentTimePromoCrystals;

    /// <summary>
    /// Holds elapsed seconds of the running promotion; the remaining time shown is
    /// PromoCrystalsLength minus this value.
    /// </summary>
    public double timePromoLeft;

    public TextMeshProUGUI time;

    public TextMeshProUGUI timeShow;

    public GameObject CrystalTap;

    public Canvas BuyCrystalsCanvas;

    public bool promoWait;

    private GameObject PromoCrystalsPopUpChild;

    /// <summary>
    /// One buffer reused for every countdown string.
    /// </summary>
    private StringFast timeTextBuffer = new StringFast(64);

    private void Start()
    {
        // Each pop-up Animator needs at least one child; the cached child is toggled together with
        // the PopUp and Hide triggers.
        BonusMoreEarningsPopUpChild = BonusMoreEarningsPopUp.transform.GetChild(0).gameObject;
        CheapUpgradesPopUpChild = CheapUpgradesPopUp.transform.GetChild(0).gameObject;
        PromoCrystalsPopUpChild = PromoCrystalsPopUp.transform.GetChild(0).gameObject;
    }

    private void Awake()
    {
        // The first instance to wake becomes the shared instance, and any later copy destroys its
        // whole GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void ShowBonusMoreEarnings()
    {
        // Starts the auto-hide timer and pauses the other two reminders, so only one of the three
        // counts while this pop-up is up.
        StartCoroutine(TimeMoreEarnings());
        pauseCheapUpgrades = true;
        pausePromoCrystals = true;
        BonusMoreEarningsPopUp.SetTrigger("PopUp");
        BonusMoreEarningsPopUpChild.SetActive(true);
    }

    public void HideBonusMoreEarnings(bool offTime = true)
    {
        // The cooldown starts from the current ReminderTimeCount, and setting moreEarningsWait
        // also ends the TimeMoreEarnings loop after its current one-second wait.
        BonusMoreErningsWaitingTime = ReminderTimeCount + BonusMoreErningsDelay;
        moreEarningsWait = true;
        pauseCheapUpgrades = false;
        pausePromoCrystals = false;
        BonusMoreErningsActive = false;
        BonusMoreEarningsPopUp.SetTrigger("Hide");
        BonusMoreEarningsPopUpChild.SetActive(false);
        // Callers other than the auto-timeout use the default true, which opens BonusController
        // focused on this bonus at index 1; the timeout passes false and only hides.
        if (offTime)
        {
            promoShow = true;
            BonusController.instance.PopUp();
            BonusCanvas.enabled = true;
            BonusController.instance.PulseBonus(bonusMoreEarnings);
            BonusController.instance.CenterOnBonus(1);
        }
        // Zeroing every counter makes all three reminders restart their intervals from zero after
        // any hide.
        ResetCounterReminders();
    }

    private void ShowBonusCheapUpgrades()
    {
        StartCoroutine(TimeCheapUpgrades());
        pauseMoreErningns = true;
        pausePromoCrystals = true;
        CheapUpgradesPopUp.SetTrigger("PopUp");
        CheapUpgradesPopUpChild.SetActive(true);
    }

    public void HideCheapUpgrades(bool offTime = true)
    {
        // Same flow as HideBonusMoreEarnings, with the 172800 s cooldown and bonus index 2.
        CheapUpgradesWaitingTime = ReminderTimeCount + CheapUpgradesDelay;
        cheapUpgradesWait = true;
        pauseMoreErningns = false;
        pausePromoCrystals = false;
        CheapUpgradesActive = false;
        CheapUpgradesPopUp.SetTrigger("Hide");
        CheapUpgradesPopUpChild.SetActive(false);
        if (offTime)
        {
            promoShow = true;
            BonusController.instance.PopUp();
            BonusCanvas.enabled = true;
            BonusController.instance.PulseBonus(cheapUpgradesBonus);
            BonusController.instance.CenterOnBonus(2);
        }
        ResetCounterReminders();
    }

    private void ShowBonusPromoCrystals()
    {
        PromoCrystalsPopUp.SetTrigger("PopUp");
        PromoCrystalsPopUpChild.SetActive(true);
        // The flag keeps a second countdown coroutine from starting when ShowPromo reopens a
        // promotion that is already running.
        if (!PromoCrystalsActiveShow)
        {
            PromoCrystalsActiveShow = true;
            pauseMoreErningns = true;
            pauseCheapUpgrades = true;
            StartCoroutine(TimePromoCrystals());
        }
    }

    public void HideAndPop()
    {
        // Only the pop-up is hidden, so the countdown keeps running; CrystalTap is switched on
        // here, and ShowPromo switches it off again when it reopens the pop-up.
        PromoCrystalsPopUp.SetTrigger("Hide");
        PromoCrystalsPopUpChild.SetActive(false);
        CrystalTap.SetActive(true);
        BuyCrystalsCanvas.enabled = true;
        MonetyControll.Instance.PopUp();
    }

    public void ShowPromo()
    {
        CrystalTap.SetActive(false);
        ShowBonusPromoCrystals();
    }

    private IEnumerator TimePromoCrystals()
    {
        time.gameObject.SetActive(true);
        // Runs while PromoCrystalsActive stays true; both pause flags are set again every second
        // because hiding either bonus pop-up clears them.
        while (PromoCrystalsActive)
        {
            pauseCheapUpgrades = true;
            pauseMoreErningns = true;
            yield return new WaitForSeconds(1f);
            // The check comes after the one-second wait, so an elapsed count already at or past
            // the length, for example after adding offline time, ends the promotion on the first
            // tick.
            if (timePromoLeft >= PromoCrystalsLength)
            {
                PromoCrystalsActive = false;
                // To end the promotion, the code starts the 259200 s cooldown, hides the timer and
                // pop-up, releases the other reminders and resets the elapsed count for the next
                // run.
                PromoCrystalsWaitingTime = ReminderTimeCount + PromoCrystalsDelay;
                time.gameObject.SetActive(false);
                CrystalTap.SetActive(false);
                PromoCrystalsPopUpChild.SetActive(false);
                PromoCrystalsPopUp.SetTrigger("Hide");
                pauseMoreErningns = false;
                pauseCheapUpgrades = false;
                PromoCrystalsActiveShow = false;
                promoWait = true;
                timePromoLeft = 0.0;
                ResetCounterReminders();
            }
            else
            {
                timePromoLeft += 1.0;
                // Example: an elapsed count of 3725 leaves 10675 s, which gives hour 2, minute 57
                // and seconds 55, shown as 02:57:55.
                int hour = (int)(PromoCrystalsLength - timePromoLeft) / 3600;
                int minute = (int)(PromoCrystalsLength - timePromoLeft - hour * 3600.0) / 60;
                int seconds = (int)(PromoCrystalsLength - timePromoLeft - hour * 3600.0 - minute * 60.0);
                timeTextBuffer.Clear();
                timeTextBuffer.Append($"{hour:00}:{minute:00}:{seconds:00}");
                time.text = timeTextBuffer.ToString();
                timeShow.text = timeTextBuffer.ToString();
            }
        }
    }

    private IEnumerator TimeMoreEarnings()
    {
        // Hides the pop-up after 120 one-second ticks, or sooner once
        // CheckIfReminderbonusMoreEarnings reports no uses left.
        int timeUp = 0;
        while (!moreEarningsWait)
        {
            yield return new WaitForSeconds(1f);
            timeUp++;
            if (timeUp >= 120 || !CheckIfReminderbonusMoreEarnings())
            {
                HideBonusMoreEarnings(offTime: false);
            }
        }
    }

    private IEnumerator TimeCheapUpgrades()
    {
        int timeUp = 0;
        while (!cheapUpgradesWait)
        {
            yield return new WaitForSeconds(1f);
            timeUp++;
            if (timeUp >= 120 || !CheckIfReminderCheapUpgrades())
            {
                HideCheapUpgrades(offTime: false);
            }
        }
    }

    private void ResetCounterReminders()
    {
        currentTimeMoreEarnings = 0f;
        currentTimeCheapUpgrades = 0f;
        currentTimePromoCrystals = 0f;
    }

    private IEnumerator BonusMoreEarnings()
    {
        // After the first second, a reminder whose active flag is already set and that is not
        // waiting is shown again.
        yield return new WaitForSeconds(1f);
        if (BonusMoreErningsActive && !moreEarningsWait)
        {
            ShowBonusMoreEarnings();
        }
        currentTimeMoreEarnings = 0f;
        // The loop ends for good once the bonus has no uses left; StartReminders also never starts
        // it in that case.
        while (CheckIfReminderbonusMoreEarnings())
        {
            if (!BonusMoreErningsActive && !pauseMoreErningns && !moreEarningsWait)
            {
                // One tick adds 0.1, so an interval of 120 needs about 1200 ticks, roughly 120 s
                // of unpaused time.
                currentTimeMoreEarnings += 0.1f;
                // One-time gate: once gameSeconds reaches 300, the first flag is set and the
                // counter restarts at zero, so the first pop-up comes about 120 s later.
                if (SaveLoad.instance.gameSeconds >= BonusMoreErningsFirstTime && !BonusMoreErningsFirst)
                {
                    BonusMoreErningsFirst = true;
                    moreEarningsWait = false;
                    currentTimeMoreEarnings = 0f;
                }
                else if (currentTimeMoreEarnings >= BonusMoreErningsTime && BonusMoreErningsFirst)
                {
                    BonusMoreErningsActive = true;
                    ShowBonusMoreEarnings();
                }
            }
            else if (ReminderTimeCount >= BonusMoreErningsWaitingTime && moreEarningsWait)
            {
                moreEarningsWait = false;
                BonusMoreErningsActive = false;
                currentTimeMoreEarnings = 0f;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator CheapUpgrades()
    {
        // Same loop as BonusMoreEarnings, with a 1620 game-second gate, a 180 s interval and
        // CheckIfReminderCheapUpgrades as the exit test.
        yield return new WaitForSeconds(1f);
        if (CheapUpgradesActive && !cheapUpgradesWait)
        {
            ShowBonusCheapUpgrades();
        }
        currentTimeCheapUpgrades = 0f;
        while (CheckIfReminderCheapUpgrades())
        {
            if (!CheapUpgradesActive && !pauseCheapUpgrades && !cheapUpgradesWait)
            {
                currentTimeCheapUpgrades += 0.1f;
                if (SaveLoad.instance.gameSeconds >= CheapUpgradesFirstTime && !CheapUpgradesFirst)
                {
                    CheapUpgradesFirst = true;
                    cheapUpgradesWait = false;
                    currentTimeCheapUpgrades = 0f;
                }
                else if (currentTimeCheapUpgrades >= CheapUpgradesTime && CheapUpgradesFirst)
                {
                    CheapUpgradesActive = true;
                    ShowBonusCheapUpgrades();
                }
            }
            else if (ReminderTimeCount >= CheapUpgradesWaitingTime && cheapUpgradesWait)
            {
                cheapUpgradesWait = false;
                CheapUpgradesActive = false;
                currentTimeCheapUpgrades = 0f;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator PromoCrystals()
    {
        yield return new WaitForSeconds(1f);
        InitializePromo();
        currentTimePromoCrystals = 0f;
        // Unlike the two bonus loops, this one has no exit condition; the first promotion needs
        // 172800 game seconds, and later ones need 60 counted seconds after the cooldown.
        while (true)
        {
            if (!PromoCrystalsActive && !pausePromoCrystals && !promoWait)
            {
                currentTimePromoCrystals += 0.1f;
                if (SaveLoad.instance.gameSeconds >= PromoCrystalsFirstTime && !PromoCrystalsFirst)
                {
                    PromoCrystalsFirst = true;
                    currentTimePromoCrystals = 0f;
                }
                else if (currentTimePromoCrystals >= PromoCrystalsTime && PromoCrystalsFirst)
                {
                    PromoCrystalsActive = true;
                    ShowBonusPromoCrystals();
                }
            }
            else if (ReminderTimeCount >= PromoCrystalsWaitingTime && promoWait)
            {
                PromoCrystalsActive = false;
                promoWait = false;
                currentTimePromoCrystals = 0f;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void CheckOfflineTime()
    {
        // Measures the gap since the checkpoint and moves the checkpoint to now, so a later call
        // does not count the same gap again.
        if (lastTime != default(DateTime))
        {
            TimeSpan span = DateTime.Now - lastTime;
            lastTime = DateTime.Now;
            timePassed = span.TotalSeconds;
        }
        else
        {
            timePassed = 0.0;
        }
    }

    private void InitializePromo()
    {
        // If a promotion is already active, offline seconds are added to its elapsed count; for
        // example, 1000 elapsed plus 5000 offline leaves 8400 s. PromoCrystalsActiveShow is set
        // before ShowBonusPromoCrystals, so that call does not start a second countdown.
        if (PromoCrystalsActive)
        {
            PromoCrystalsActiveShow = true;
            timePromoLeft += timePassed;
            StartCoroutine(TimePromoCrystals());
            ShowBonusPromoCrystals();
        }
    }

    public bool CheckIfReminderbonusMoreEarnings()
    {
        // Returns true while iloscUzytych is below ilosc; equal or greater stops the reminder.
        if (bonusMoreEarnings.iloscUzytych >= bonusMoreEarnings.ilosc)
        {
            return false;
        }
        return true;
    }

    public bool CheckIfReminderCheapUpgrades()
    {
        if (cheapUpgradesBonus.iloscUzytych >= cheapUpgradesBonus.ilosc)
        {
            return false;
        }
        return true;
    }

    public IEnumerator StartReminders()
    {
        // A caller must run this with StartCoroutine. The gap is measured before the 1.5 s wait,
        // so the wait is not counted. The bonus loops start only while uses remain, and the
        // promotion loop always starts.
        CheckOfflineTime();
        yield return new WaitForSeconds(1.5f);
        ReminderTimeCount += timePassed;
        if (bonusMoreEarnings.iloscUzytych < bonusMoreEarnings.ilosc)
        {
            StartCoroutine(BonusMoreEarnings());
        }
        if (cheapUpgradesBonus.iloscUzytych < cheapUpgradesBonus.ilosc)
        {
            StartCoroutine(CheapUpgrades());
        }
        StartCoroutine(PromoCrystals());
    }

    private void Update()
    {
        // Accumulates frame time and writes a checkpoint every 30 s, so lastTime can trail the
        // real time by up to about 30 s.
        currentTime += Time.deltaTime;
        if (currentTime >= 30f)
        {
            lastTime = DateTime.Now;
            currentTime = 0f;
        }
    }
}
