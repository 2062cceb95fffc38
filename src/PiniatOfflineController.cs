/*
 * Runs the offline-earnings window at startup. Initialize measures time away and checks the
 * connection. When online and away at least 30 seconds, InitializePiniaty builds one piniat icon
 * per bought piniat, fills them by hours away and shows the money earned. Earnings are capped at
 * one hour per bought piniat times the income per second captured in Initialize. The player
 * collects through Hide, or doubles the sum with a rewarded ad first. PiniatBurstAndHide then pays
 * out, bursts the icons and hands control to the daily reward or tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using ScottGarland;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PiniatOfflineController : MonoBehaviour
{
    /// <summary>
    /// Awake keeps the first controller as instance and destroys any later copy.
    /// </summary>
    public static PiniatOfflineController instance { get; private set; }
    public Canvas canvasOffline;
    public Animator blur;
    public GameObject piniatPrefab;
    public GameObject piniatList;
    /// <summary>
    /// Icons created by InitializePiniaty in bought order; CalculatePiniatFill and
    /// PiniatBurstAndHide index into this list.
    /// </summary>
    public List<GameObject> piniats;
    private Animator anim;

    /// <summary>
    /// Seconds away as whole seconds, read from OfflineTimeCalculator in Initialize.
    /// </summary>
    public int timeOffline;
    private int hours, minutes, seconds;
    public TextMeshProUGUI timeOfflineText;
    public TextMeshProUGUI moneyOfflineText;
    /// <summary>
    /// Sum shown and paid without the ad: capped seconds times lastIncomePerSec.
    /// </summary>
    private BigInteger moneyEarnedOffline;
    /// <summary>
    /// Hours counted, reduced to the fraction left for the last partly filled icon.
    /// </summary>
    public float piniatCountOffline;
    /// <summary>
    /// Number of icons filled by CalculatePiniatFill, and so how many PiniatBurstAndHide bursts.
    /// </summary>
    public int piniatActive;
    public bool piniatTaken;
    public GameObject NoInternet;
    public Button Take;
    public AudioSource piniatBurst;
    /// <summary>
    /// Income per second captured at Initialize; zero income means no window.
    /// </summary>
    BigInteger lastIncomePerSec;

    /// <summary>
    /// Set only in the rewarded-ad callback, as twice moneyEarnedOffline.
    /// </summary>
    BigInteger doubleMoneyFromAd;

    public Button ad;
    string notificationTitle, notificationMessage;
    bool adWatched = false;
    public GameObject particleAd;
    public Animator moneyAnimAd;

    /// <summary>
    /// True while earnings wait to be taken; the next Initialize then adds new time away to
    /// lastTimeOflline instead of starting over.
    /// </summary>
    public bool piniatAvailable = false;
    public int lastTimeOflline;
    /// <summary>
    /// Seconds counted toward the piniats, including untaken time carried over.
    /// </summary>
    int timeOfflinePiniat = 0;

    /// <summary>
    /// Blocks raycasts and opens the canvas, blur and pop animation; used for the earnings window
    /// and with the NoInternet panel.
    /// </summary>
    private void PopUp()
    {
        GM.instance.blockRay = true;
        canvasOffline.enabled = true;
        blur.gameObject.SetActive(true);
        blur.SetTrigger("PopUp");
        anim.SetTrigger("Pop");
    }

    public void SetUpNotification()
    {
        if (GM.instance.moneyPerSec != 0)
        {
            // One hour per bought piniat, e.g. 3 piniats schedule the notice 10800 seconds ahead;
            // skipped while income is zero.
            double time = PiniatController.instance.boughtPiniatsCount * 3600;
            NotificationController.instance.SendNotification(time, notificationTitle, notificationMessage, Color.blue);
        }
    }

    /// <summary>
    /// Take handler; Take is disabled first so a second press can't start another payout while the
    /// coroutine runs.
    /// </summary>
    public void Hide()
    {
        Take.interactable = false;
        if(!adWatched)
            StartCoroutine(PiniatBurstAndHide(moneyEarnedOffline));
        else
            StartCoroutine(PiniatBurstAndHide(doubleMoneyFromAd));
    }

    /// <summary>
    /// Pays the doubled sum at once and unblocks raycasts before the burst.
    /// </summary>
    private void RewardAdTake()
    {
        Take.interactable = false;
        GM.instance.blockRay = false;
        StartCoroutine(PiniatBurstAndHide(doubleMoneyFromAd));
    }

    private void PlayMoneyAd()
    {
        moneyAnimAd.Play(0);
    }

    /// <summary>
    /// Shows the ad prompt, waits 2 seconds, and stops if the player canceled meanwhile. The money
    /// is doubled only inside the callback passed to ShowRewardedVideoAd; that callback also
    /// disables the ad button so the bonus can't be doubled twice.
    /// </summary>
    IEnumerator LoadRewardedAd()
    {
        AdWindow.instance.adWindowFirst.SetActive(true);
        GM.instance.watchingAd = true;
        yield return new WaitForSeconds(2f);
        if (!AdWindow.instance.canceled)
        {
            AdWindow.instance.adWindowFirst.SetActive(false);
            AdWindow.instance.adWindowWaitingForAd.SetActive(true);

            AdManager.ShowRewardedVideoAd(() =>
            {
                doubleMoneyFromAd = moneyEarnedOffline * 2;
                moneyOfflineText.text = GM.instance.BigNumbers(doubleMoneyFromAd, 9, "$");
                ad.interactable = false;
                adWatched = true;
                particleAd.SetActive(true);

                AnalyticsController.AdsPiniatEvent("Watched_piniat_ad");
                // The money animation starts half a second after the particle effect is switched
                // on.
                Invoke("PlayMoneyAd", 0.5f);
            }
            );
        }
    }

    public void DoubleRewardWithAd()
    {
        AnalyticsController.AdsPiniatEvent("Clicked_on_piniat_ad");
        StartCoroutine(LoadRewardedAd());
    }

    /// <summary>
    /// Closes the window from the NoInternet panel without paying; piniatAvailable is left as it
    /// is.
    /// </summary>
    public void HideNoInternet()
    {
        GM.instance.blockRay = false;
        NoInternet.SetActive(false);
        anim.SetTrigger("Pop");
        blur.SetTrigger("Hide");
        blur.gameObject.SetActive(false);
        canvasOffline.GetComponent<OknaCanvasScript>().Invisible();
        GM.instance.blockRay = false;
    }

    /// <summary>
    /// Pays bonusMoney before any animation, then bursts the first piniatActive icons 0.2 s apart.
    /// After 0.9 s it closes the window, then opens the daily reward if due, or else the pending
    /// tutorial. Clearing piniatAvailable makes the next Initialize count time from zero.
    /// </summary>
    IEnumerator PiniatBurstAndHide(BigInteger bonusMoney)
    {
        piniatAvailable = false;
        GM.instance.AddMoney(bonusMoney);   
        for (int i = 0; piniatActive > i; i++)
        {
            piniatBurst.Play();
            piniats[i].GetComponent<PiniatOfflineScript>().piniatParticle.SetActive(true);
            piniats[i].GetComponent<PiniatOfflineScript>().icon.fillAmount = 0f;
            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(0.9f);
        anim.SetTrigger("Pop");
        blur.SetTrigger("Hide");
        blur.gameObject.SetActive(false);
        canvasOffline.GetComponent<OknaCanvasScript>().Invisible();
        Take.interactable = true;

        // The daily reward takes priority; the tutorial is checked only when no reward is due.
        if (DailyLogin.instance.PlayerDeservesAReward())
            DailyLogin.instance.PopUp();
        else if (TutorialScript.instance.IsTutorialActive() || TutorialScript.instance.otherTutorials)
            TutorialScript.instance.CheckCurrentTutorial();

        // Raycasts and the ad flag are released only after the window has closed.
        GM.instance.blockRay = false;
        GM.instance.watchingAd = false;
        InternetConnectionChecker.ForceInstantPeriodicCheck();
    }

    /// <summary>
    /// Splits timeOfflinePiniat into h:mm:ss. For example, 3725 s gives 1 hour, (3725 − 3600) / 60
    /// = 2 minutes and 5 seconds, shown as 1 : 02 : 05.
    /// </summary>
    private void CountMoneyOffline()
    {
        hours = timeOfflinePiniat / 3600;
        minutes = (timeOfflinePiniat - hours * 3600) / 60;
        seconds = timeOfflinePiniat - hours * 3600 - minutes * 60;
        timeOfflineText.text = string.Format("{0:0} : {1:00} : {2:00}", hours, minutes, seconds);

        CalculatePiniatFill(timeOfflinePiniat);
    }
    /// <summary>
    /// Caps counted time at one hour per bought piniat. Past the cap, every icon is full: 2 piniats
    /// and 10000 s pay 7200 × income. Below it, each full hour fills one icon and the remainder
    /// goes to the next: 5400 s gives 1.5, so icon 0 is full, icon 1 is at 0.5, and piniatActive is
    /// 2.
    /// </summary>
    private void CalculatePiniatFill(int secondsOffline)
    {
        BigInteger maximumTime = new BigInteger((PiniatController.instance.boughtPiniatsCount * 3600).ToString());

        if (secondsOffline > maximumTime)
        {
            moneyEarnedOffline = maximumTime * lastIncomePerSec;

            for (int i = 0; i < PiniatController.instance.boughtPiniatsCount; i++)
            {
                piniats[i].GetComponent<PiniatOfflineScript>().Fill(1f);
                piniatActive += 1;
            }
        }
        else
        {
            moneyEarnedOffline = secondsOffline * lastIncomePerSec;
            piniatCountOffline = secondsOffline / 3600f;
            int index = 0;
            // The loop stops at exactly 1, so 7200 s gives icon 1 a full 1.0 and creates no third
            // icon.
            while (piniatCountOffline > 1)
            {
                piniats[index].GetComponent<PiniatOfflineScript>().Fill(1f);
                index++;
                piniatCountOffline -= 1;
                piniatActive += 1;
            }

            piniats[index].GetComponent<PiniatOfflineScript>().Fill(piniatCountOffline);
            piniatActive += 1;
        }
        moneyOfflineText.text = GM.instance.BigNumbers(moneyEarnedOffline, 9, "$");
    }

    /// <summary>
    /// Builds one icon per bought piniat under piniatList, shrinking scale and spacing as the count
    /// grows: 8 or more at scale 1, 6–7 at 1.3 and 2–5 at 2. Then, for a returning session, it
    /// shows the earnings window if there is income, or goes straight to the daily reward or
    /// tutorial.
    /// </summary>
    private void InitializePiniaty()
    {
		for (int i = 0; i < PiniatController.instance.boughtPiniatsCount; i++) {
			GameObject obj = Instantiate (piniatPrefab, piniatList.transform);
			if (PiniatController.instance.boughtPiniatsCount >= 8) {
				piniatList.GetComponent<GridLayoutGroup> ().spacing = new Vector2 (0, 30);
				obj.transform.localScale = new Vector3 (1, 1, 1);
			} else if (PiniatController.instance.boughtPiniatsCount >= 6) {
				piniatList.GetComponent<GridLayoutGroup> ().spacing = new Vector2 (25, 60);
				obj.transform.localScale = new Vector3 (1.3f, 1.3f, 1.3f);
			} else if (PiniatController.instance.boughtPiniatsCount >= 4) {
				piniatList.GetComponent<GridLayoutGroup> ().spacing = new Vector2 (25, 150);
				obj.transform.localScale = new Vector3 (2f, 2f, 2f);
			} else if (PiniatController.instance.boughtPiniatsCount >= 2) {
				obj.transform.localScale = new Vector3 (2f, 2f, 2f);
			}
			piniats.Add (obj);
		}

		// The window appears only when the KilledApkSave flag is set or this is not the first
		// launch; the flag is cleared so it counts once.
		if (PlayerPrefs.GetString ("KilledApkSave") == "true" || !SaveGame.IsFirstLaunch ()) {
			PlayerPrefs.SetString ("KilledApkSave", "false");
			if (lastIncomePerSec != 0) {
				CountMoneyOffline ();
				PopUp ();
			} else if (lastIncomePerSec == 0) {
				// No offline window comes: the block set in Start is lifted (a daily reward sets its own).
				GM.instance.blockRay = false;
				if (DailyLogin.instance.PlayerDeservesAReward ())
					DailyLogin.instance.PopUp ();
				else if (TutorialScript.instance.IsTutorialActive ()) {
					TutorialScript.instance.CheckCurrentTutorial ();
				}
			}
		}
	}
	/// <summary>
	/// Startup entry point. It captures income and time away. After a loaded save or a prestige it
	/// skips the window; otherwise it checks the connection. Offline shows the NoInternet panel.
	/// Online with at least 30 counted seconds schedules InitializePiniaty; shorter absences go to
	/// daily login and tutorial. Reminders start on every path.
	/// </summary>
	public void Initialize()
    {
        lastIncomePerSec = 0;
        lastIncomePerSec = GM.instance.moneyPerSec;
        timeOffline = (int)OfflineTimeCalculator.GetOfflineTime().TotalSeconds;
        
        if (!piniatAvailable)
        {
            timeOfflinePiniat = timeOffline;
            lastTimeOflline = timeOffline;
        }
        else
        {
            // Untaken earnings carry over: 4000 s left before plus 2000 s now gives 6000 s.
            timeOfflinePiniat = lastTimeOflline + timeOffline;
            lastTimeOflline = timeOfflinePiniat;
        }   

        // Either flag means the world was just loaded or reset by prestige, so no reward is
        // offered; both are cleared so only this start is affected.
        if (PlayerPrefs.GetInt("LoadedGame") == 1 || PlayerPrefs.GetInt("AddedPrestige") == 1)
        {
            PlayerPrefs.SetInt("LoadedGame", 0);
            piniatTaken = true;
            GM.instance.blockRay = false;
            PlayerPrefs.SetInt("AddedPrestige", 0);
        }
        else
        {
            InternetConnectionChecker.CheckConnection(delegate (bool isOnline)
            {
                if (!isOnline)
                {
                    // Without a connection the sum is not computed, and Take stays disabled, so
                    // nothing can be collected from this window.
                    Singleton<InternetConnectionChecker>.Instance.noConnection = true;
                    if (PlayerPrefs.GetString("KilledApkSave") == "true" || !SaveGame.IsFirstLaunch())
                    {
                        PlayerPrefs.SetString("KilledApkSave", "false");
                        if (lastIncomePerSec != 0)
                        {                            
                            PopUp();
                        }
                        else if (lastIncomePerSec == 0)
                        {
                            piniatTaken = true;
                        }
                        Take.interactable = false;
                        NoInternet.SetActive(true);
                    }
                }
                else
                {
                    // DailyLogin.Initialize gets true when the piniat window will follow, and the
                    // icons are built 1.1 s later.
                    if (timeOfflinePiniat >= 30)
                    {
                        piniatAvailable = true;
                        DailyLogin.instance.Initialize(true);
                        Invoke("InitializePiniaty", 1.1f);
                    }
                    else
                    {
                        // No offline window comes: the block set in Start is lifted (a daily reward sets its own).
                        GM.instance.blockRay = false;
                        DailyLogin.instance.Initialize(false);
                        if (TutorialScript.instance.IsTutorialActive())
                        {
                            TutorialScript.instance.CheckCurrentTutorial();
                        }
                    }
                }
            }
            );
        }
        StartCoroutine(RemindersController.instance.StartReminders());
    }

    void Awake()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(gameObject);
    }

    void Start()
    {
        anim = GetComponent<Animator>();
        // Raycasts stay blocked until the startup flow opens the window or lifts the block.
        GM.instance.blockRay = true;

        OnLocalizePiniatOffline();
    }

    private void OnEnable()
    {
        LocalizationManager.OnLocalizeEvent += OnLocalizePiniatOffline;
    }

    private void OnDisable()
    {
        LocalizationManager.OnLocalizeEvent -= OnLocalizePiniatOffline;
    }

    /// <summary>
    /// Caches localized notification text for SetUpNotification; it is refreshed on each language
    /// change while the controller is enabled.
    /// </summary>
    void OnLocalizePiniatOffline()
    {
        notificationTitle = ScriptLocalization.Notification_Title_Piniat;
        notificationMessage = ScriptLocalization.Notification_Message_Piniat;
    }

}
