/*
 * Tracks a streak of consecutive daily logins, up to eight days, and pays the reward for the day
 * the player claims. Initialize waits half a second. It then either records the first launch or
 * compares the network date with the saved login date to extend or reset the streak. Next it
 * enables the claim marker on one day object and fills the money labels; one of its two paths also
 * opens the window when a reward is due. GetRewardDay grants crystals, money, a crate or a card
 * for the claimed day. It then closes the window or shows a reward panel, and Close hides
 * everything once per opening.
 */
using System;
using System.Collections.Generic;
using ScottGarland;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyLogin : MonoBehaviour
{
    private const int _MAX_SEQUENTIAL_DAILY_LOGINS = 8;

    public static DailyLogin instance { get; private set; }

    [HideInInspector]
    public int numberOfSequentialDailyLogins;
    /// <summary>
    /// Money rewards use the income copied here by the last UpdateLabels call, so the labels and
    /// the paid amounts share one value.
    /// </summary>
    BigInteger _lastBuildingsIncome;

    private double _currentTime;
    /// <summary>
    /// Set by CheckLogin when at least one whole day has passed since the saved login.
    /// </summary>
    public bool _playerDeservesAReward;
    Animator _animatorLazy;

    Animator _animator
    {
        get
        {
            if (_animatorLazy == null)
                _animatorLazy = GetComponent<Animator>();
            return _animatorLazy;
        }
    }

    public Canvas canvasDaily;
    public Image cardRewardImage;
    public TextMeshProUGUI cardsDescription;
    public Image buildingIcon;
    public Image worldIcon;

    public List<GameObject> dayLoginObjects = new List<GameObject>();

    public List<Text> opis_text = new List<Text>();

    public GameObject blur;
    public GameObject Reward;
    public GameObject particleCrystals;
    public GameObject particleMoney;
    public GameObject RewardCard;
    public GameObject RewardCrate;
    public GameObject RewardCrate2;

    /// <summary>
    /// Makes a second Close call after the first do nothing until PopUp clears this flag.
    /// </summary>
    private bool closed = false;

    /// <summary>
    /// 1e6 is cast to int, giving 1,000,000, which is added to every money reward.
    /// </summary>
    private BigInteger MIN_DAILY_MONEY =
            new BigInteger((int)1e6);

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(gameObject);
    }

    public void NagrodaKrysztal(int value)
    {
        GM.instance.AddCrystals(value);

        AnalyticsController.CrystalsGainEvent("Daily_login", value);
    }

    public void NagrodaKasa(int multiplier)
    {
        // Day 2 pays income * 240 + 1,000,000.
        GM.instance.AddMoney(_lastBuildingsIncome * new BigInteger(multiplier) + MIN_DAILY_MONEY);
    }

    /// <summary>
    /// Shows or hides the Odliczanie child of the day object at zero-based index i. If that child
    /// is missing, Find returns null and the next call throws.
    /// </summary>
    void MarkDailyReward(int i, bool state)
    {
        dayLoginObjects[i].transform.Find("Odliczanie").gameObject.SetActive(state);
    }
    public void GetRewardDay(int day)
    {
        // Marks the claimed day first. Day 0 gives index -1 and throws, and days above 8 match no
        // case.
        MarkDailyReward(day - 1, true);
        switch (day)
        {
            // Instant rewards (days 1, 2, 4 and 6) show particles and close after 1.5 s. Crate and
            // card days (3, 5, 7 and 8) show a reward panel and do not schedule Close.
            case 1:
                NagrodaKrysztal(100);
                particleCrystals.SetActive(true);
                Invoke("Close", 1.5f);
                break;
            case 2:
                NagrodaKasa(240);
                particleMoney.SetActive(true);
                Invoke("Close", 1.5f);
                break;
            case 3:
                SkrzynieController.instance.GetFreeCrate(0);
                TakeCrateReward();
                break;
            case 4:
                NagrodaKrysztal(250);
                particleCrystals.SetActive(true);
                Invoke("Close", 1.5f);
                break;
            case 5:
                // TakeCardReward reads GM.instance.lastAddCard, so it is called after the two
                // KartyController calls.
                KartyController.instance.GetCardQualityRandom(2);
                KartyController.instance.CardCounter(2);
                TakeCardReward();
                break;
            case 6:
                NagrodaKasa(720);
                particleMoney.SetActive(true);
                Invoke("Close", 1.5f);
                break;
            case 7:
                KartyController.instance.GetCardQualityRandom(3);
                KartyController.instance.CardCounter(3);
                TakeCardReward();
                break;
            case 8:
                SkrzynieController.instance.GetFreeCrate(2);
                TakeCrate2Reward();
                break;
        }

    }

    void DailyLoginIni()
    {
        if (SaveGame.IsFirstLaunch())
        {
            FirstLogin();
        }

        else
        {
            CheckLogin();
        }

        UpdateLabels();
    }

    /// <summary>
    /// Same as DailyLoginIni, plus it opens the window when CheckLogin found a reward due.
    /// </summary>
    void DailyLoginIniPiniat()
    {
        if (SaveGame.IsFirstLaunch())
        {
            FirstLogin();
        }

        else
        {
            CheckLogin();
        }

        UpdateLabels();

        if (PlayerDeservesAReward())
        {
            PopUp();
        }
    }

    public void Initialize(bool piniat)
    {
        // A true piniat schedules the path without the automatic pop-up; false schedules the one
        // with it. Both run 0.5 s later through Invoke by method name, so the strings must match
        // those method names.
        if(piniat == true)
        {
            Invoke("DailyLoginIni", 0.5f);
        }
        else
        {
            Invoke("DailyLoginIniPiniat", 0.5f);
        }
    }

    /// <summary>
    /// Starts the streak at day 1 and saves today's date. It does not set _playerDeservesAReward.
    /// </summary>
    private void FirstLogin()
    {
        numberOfSequentialDailyLogins = 1;
        SaveLastLoginDate(GetCurrentDate());
    }
    public void TestLogin()
    {
        // Uses a fixed gap of three days, so it always takes the reset branch: the first day gets
        // its claim marker and the streak returns to 1. No date is read or saved.
        int numberOfDaysPassed = 3;
        _playerDeservesAReward = numberOfDaysPassed > 0;
        if (!_playerDeservesAReward) return;

        if (numberOfDaysPassed == 1)
        {
            dayLoginObjects[numberOfSequentialDailyLogins - 1].transform.Find("Odbierz").gameObject.SetActive(true);

            IncrementNumberOfSequentialDailyLogins();
        }
        else
        { //  > 1
            dayLoginObjects[0].transform.Find("Odbierz").gameObject.SetActive(true);

            ResetNumberOfSequentialDailyLogins();
        }
    }

    private void CheckLogin()
    {
        int numberOfDaysPassed = GetDaysPassed();

        _playerDeservesAReward = numberOfDaysPassed > 0;

        if (!_playerDeservesAReward) return;

        // For a gap of exactly one day, the claim marker goes on the current streak day before the
        // count moves on. For example, a count of 3 marks index 2 and then becomes 4.
        if (numberOfDaysPassed == 1)
        {
            dayLoginObjects[numberOfSequentialDailyLogins - 1].transform.Find("Odbierz").gameObject.SetActive(true);

            IncrementNumberOfSequentialDailyLogins();
        }
        else
        { //  > 1
            // A gap of two or more days restarts at the first day object.
            dayLoginObjects[0].transform.Find("Odbierz").gameObject.SetActive(true);

            ResetNumberOfSequentialDailyLogins();
        }
        ResetMarkedDaily();
    }

    private int GetDaysPassed()
    {
        var lastLoginDate = GetLastLoginDate();
        var currentDate = GetCurrentDate();

        // A current date equal to DateTime.MinValue is treated as unavailable. The result is 0
        // days, and the saved date is left alone.
        bool isLoginDateUnavailable = currentDate == DateTime.MinValue;

        if (isLoginDateUnavailable)
        {
            return 0;
        }
        else
        {
            // Saves the date before returning, so a second call on the same day compares against
            // today and returns 0.
            SaveLastLoginDate(currentDate);
            // Whole days since the last login: 1 goes on with the streak, more resets it in CheckLogin.
            var daysPassed = (currentDate - lastLoginDate).Days;
            // A current date earlier than the saved one gives a negative span, which counts as 0.
            if (daysPassed > 0) return daysPassed;
            else return 0;
        }
    }

    private DateTime GetCurrentDate()
    {
        return NetworkTime.GetNetworkTime(true).Date;
    }

    private DateTime GetLastLoginDate()
    {
        // default(DateTime), which is DateTime.MinValue, is the fallback. If it is returned, the
        // gap is many days and CheckLogin resets the streak.
        return SaveGame.GetDateTime("lastLoginDate", default(DateTime));
    }

    private void SaveLastLoginDate(DateTime lastLoginDate)
    {
        SaveGame.SaveDateTime("lastLoginDate", lastLoginDate, false);
    }

    private void IncrementNumberOfSequentialDailyLogins()
    {
        // Counts up to 8. A consecutive login while already at 8 wraps to 1 instead of 9.
        if (numberOfSequentialDailyLogins < _MAX_SEQUENTIAL_DAILY_LOGINS)
        {
            ++numberOfSequentialDailyLogins;
        }
        else
        {
            ResetNumberOfSequentialDailyLogins();
        }
    }

    private void ResetMarkedDaily()
    {
        // For a streak count n, this shows the Odliczanie marker on indexes 0 to n-3. Count 4
        // marks indexes 0 and 1, count 3 marks only index 0, and counts 1 and 2 mark none.
        if (numberOfSequentialDailyLogins != 1)
        {
            for (int i = 1; i < numberOfSequentialDailyLogins - 1; i++)
            {
                MarkDailyReward(i - 1, true);
            }
        }
    }

    private void ResetNumberOfSequentialDailyLogins()
    {
        numberOfSequentialDailyLogins = 1;
    }

    public bool PlayerDeservesAReward()
    {
        return _playerDeservesAReward;
    }

    public void PopUp()
    {
        GM.instance.blockRay = true;
        canvasDaily.enabled = true;
        // Clears closed so the next Close runs again.
        closed = false;
        blur.SetActive(true);
        blur.GetComponent<Animator>().SetTrigger("PopUp");
        _animator.SetTrigger("PopUp");
    }

    public void TakeCardReward()
    {
        // The icon, description and world and building icons all come from
        // GM.instance.lastAddCard.
        cardRewardImage.sprite = GM.instance.cardsIcons[GM.instance.lastAddCard];
        cardsDescription.text = KartyController.instance.GetCardDescription(GM.instance.lastAddCard);
        KartyController.instance.GetCardIcons(GM.instance.lastAddCard, worldIcon, buildingIcon);
        Reward.SetActive(true);
        RewardCard.SetActive(true);
    }

    public void TakeCrateReward()
    {
        Reward.SetActive(true);
        RewardCrate.SetActive(true);
    }

    public void TakeCrate2Reward()
    {
        Reward.SetActive(true);
        RewardCrate2.SetActive(true);
    }

    public void Close()
    {
        if (!closed)
        {
            closed = true;
            particleCrystals.SetActive(false);
            particleMoney.SetActive(false);
            RewardCard.SetActive(false);
            Reward.SetActive(false);
            RewardCrate.SetActive(false);
            RewardCrate2.SetActive(false);
            GM.instance.blockRay = false;
            _animator.SetTrigger("Hide");
            blur.GetComponent<Animator>().SetTrigger("Hide");
            blur.SetActive(false);

            if(TutorialScript.instance.IsTutorialActive())
            {
                TutorialScript.instance.CheckCurrentTutorial();
            }

            canvasDaily.GetComponent<OknaCanvasScript>().Invisible();
        }
    }

    private void UpdateLabels()
    {
        _lastBuildingsIncome = GM.instance.lastOnlineBuildingsIncome;

        // Replaces the first two opis_text entries with the Opis labels of day objects 2 and 6
        // (indexes 1 and 5). The list must already hold at least two items, because assigning past
        // its count throws.
        opis_text[0] = dayLoginObjects[1].transform.Find("Opis").GetComponent<Text>();
        opis_text[1] = dayLoginObjects[5].transform.Find("Opis").GetComponent<Text>();

        // Uses the same formula as NagrodaKasa for days 2 and 6. An income of 1,000 shows
        // 1,240,000 and 1,720,000.
        opis_text[0].text = GM.instance.BigNumbers(_lastBuildingsIncome * 240 + MIN_DAILY_MONEY, 6, "$");
        opis_text[1].text = GM.instance.BigNumbers(_lastBuildingsIncome * 720 + MIN_DAILY_MONEY, 6, "$");
    }
}
