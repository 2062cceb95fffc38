/*
 * Runs a rewarded-ad income bonus. Watching a rewarded video through AdManager sets
 * bonusAdMultiplier to 2 and starts CountTimeBonus, which adds one to timeBonusLeft each second.
 * After timeForBonusAvailable seconds the ad can be watched again, and doing so resets the elapsed
 * count to zero; after timeBonus seconds the multiplier drops back to 1. Each multiplier change is
 * followed by UpdateBonusAd, which refreshes the buildings and GM's income. On start, a saved
 * running bonus resumes with offline time from PiniatOfflineController added to the elapsed count.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using System.Collections;
using I2.Loc;

class BonusAd : MonoBehaviour
{
    /// <summary>
    /// 1 normally and 2 while a bonus period runs.
    /// </summary>
    public int bonusAdMultiplier = 1;
    public static BonusAd instance;
    public Button watchAdButton;
    /// <summary>
    /// True from a reward until timeBonus seconds have elapsed. CountTimeBonus keeps looping only
    /// while it holds.
    /// </summary>
    public bool notAvailableBonus = false;
    private float currentTime = 0f;
    /// <summary>
    /// The full period is 14400 seconds, four times the 3600 seconds after which the ad is offered
    /// again.
    /// </summary>
    private int timeBonus = 14400;
    private int timeForBonusAvailable = 3600;
    /// <summary>
    /// Counts elapsed seconds upward from the last reward; it is not a countdown.
    /// </summary>
    public int timeBonusLeft;
    public TextMeshProUGUI counting;
    public TextMeshProUGUI countingTimer;
    public GameObject bonusTimer;
    public GameObject opisBonus;
    public Image ad;

    int hour;
    int minute;
    int seconds;

    /// <summary>
    /// watchingAd is set before the ad is shown. ApplyAdBonus runs only from AdManager's completion
    /// callback.
    /// </summary>
    public void BonusRewardWithAd()
    {
        AnalyticsController.AdsBonusEvent("Clicked_on_bonus_ad");
        GM.instance.watchingAd = true;

        AdManager.ShowRewardedVideoAd(() =>
        {
            AnalyticsController.AdsBonusEvent("Watched_bonus_ad");

            ApplyAdBonus();
        });
    }

    /// <summary>
    /// The first reward starts the period and the coroutine. A reward during a running period only
    /// resets the elapsed time and the UI. The running coroutine picks up the reset, so no second
    /// coroutine is started.
    /// </summary>
    void ApplyAdBonus()
    {
        if (!notAvailableBonus)
        {
            GM.instance.blockRay = false;
            ad.gameObject.SetActive(false);
            counting.gameObject.SetActive(true);
            countingTimer.gameObject.SetActive(true);
            bonusTimer.SetActive(true);
            bonusAdMultiplier = 2;
            UpdateBonusAd();

            notAvailableBonus = true;
            timeBonusLeft = 0;
            watchAdButton.interactable = false;
            StartCoroutine(CountTimeBonus());
        }
        else
        {
            timeBonusLeft = 0;
            GM.instance.blockRay = false;
            ad.gameObject.SetActive(false);
            counting.gameObject.SetActive(true);
            countingTimer.gameObject.SetActive(true);
            watchAdButton.interactable = false;
            bonusTimer.SetActive(true);
        }

        StartCoroutine(SaveOnlineState());
    }

    /// <summary>
    /// Half a second after a reward, requests an immediate check from InternetConnectionChecker.
    /// </summary>
    IEnumerator SaveOnlineState()
    {
        yield return new WaitForSeconds(0.5f);
        InternetConnectionChecker.ForceInstantPeriodicCheck();
    }

    void UpdateBonusAd()
    {
        // Updates every building in SaveLoad's list first, then has GM recompute the total income
        // per second.
        for (int i = 0; i < SaveLoad.instance.obiekts.Count; i++)                   // обновляем деньги в строениях при активации бонуса рекламой для перерасчета
        {
            Obiekt_controll controller = SaveLoad.instance.obiekts[i].GetComponent<Obiekt_controll>();
            controller.UpdateMoneyInUse();
        }
        GM.instance.BuildingsIncomePerSecond();
    }

    private void Awake()
    {
        instance = this;
    }


    /// <summary>
    /// Runs through Invoke one second after Start. If offline time pushes the elapsed count past
    /// 14400, the coroutine ends the bonus on its first tick. Both branches keep the multiplier at
    /// 2; they differ only in whether the ad button is offered.
    /// </summary>
    void InitializeBonusAd()
    {
        if (notAvailableBonus)
        {
            timeBonusLeft += PiniatOfflineController.instance.timeOffline;
            if (timeBonusLeft >= timeForBonusAvailable)
            {
                counting.gameObject.SetActive(false);
                countingTimer.gameObject.SetActive(true);
                bonusTimer.SetActive(true);
                ad.gameObject.SetActive(true);
                watchAdButton.interactable = true;
                bonusAdMultiplier = 2;
                UpdateBonusAd();
                StartCoroutine(CountTimeBonus());
            }
            else
            {
                watchAdButton.interactable = false;
                ad.gameObject.SetActive(false);
                counting.gameObject.SetActive(true);
                countingTimer.gameObject.SetActive(true);
                bonusTimer.SetActive(true);
                bonusAdMultiplier = 2;
                UpdateBonusAd();
                StartCoroutine(CountTimeBonus());
            }
        }
    }

    void Start()
    {
        Invoke("InitializeBonusAd", 1);
        UpdateLocalize();
    }

    IEnumerator CountTimeBonus()
    {
        while (notAvailableBonus)
        {
            yield return new WaitForSeconds(1f);
            // The expiry check comes first and does not advance the count. It sets the multiplier
            // back to 1 before UpdateBonusAd and clears notAvailableBonus, which ends the loop.
            if (timeBonusLeft >= timeBonus)
            {
                counting.gameObject.SetActive(false);
                countingTimer.gameObject.SetActive(false);
                bonusTimer.SetActive(false);
                ad.gameObject.SetActive(true);
                watchAdButton.interactable = true;
                bonusAdMultiplier = 1;

                UpdateBonusAd();
                notAvailableBonus = false;
            }
            else if (timeBonusLeft >= timeForBonusAvailable)
            {
                counting.gameObject.SetActive(false);
                ad.gameObject.SetActive(true);
                watchAdButton.interactable = true;
                timeBonusLeft += 1;
                // Remaining time: an elapsed count of 3601 leaves 10799 s, which is 2 h, 59 min
                // and 59 s, shown as "02:59:59".
                hour = (timeBonus - timeBonusLeft) / 3600;
                minute = (timeBonus - timeBonusLeft - hour * 3600) / 60;
                seconds = (timeBonus - timeBonusLeft - hour * 3600 - minute * 60);
                counting.text = string.Format("{0:00}:{1:00}:{2:00}", hour, minute, seconds);
                countingTimer.text = string.Format("{0:00}:{1:00}:{2:00}", hour, minute, seconds);
            }
            else
            {
                timeBonusLeft += 1;
                hour = (timeBonus - timeBonusLeft) / 3600;
                minute = (timeBonus - timeBonusLeft - hour * 3600) / 60;
                seconds = (timeBonus - timeBonusLeft - hour * 3600 - minute * 60);
                counting.text = string.Format("{0:00}:{1:00}:{2:00}", hour, minute, seconds);
                countingTimer.text = string.Format("{0:00}:{1:00}:{2:00}", hour, minute, seconds);
            }
        }
    }

    void OnEnable()
    {
        // Paired with the unsubscribe in OnDisable so a disabled component gets no localization
        // callbacks.
        LocalizationManager.OnLocalizeEvent += OnLocalizeBonusAd;
    }

    void OnDisable()
    {
        LocalizationManager.OnLocalizeEvent -= OnLocalizeBonusAd;
    }

    void OnLocalizeBonusAd()
    {
        UpdateLocalize();
    }

    void UpdateLocalize()
    {
        opisBonus.GetComponent<TextMeshProUGUI>().text = "2x " + ScriptLocalization.Bonus_Ad_More_Money;
    }
}
