using System.Collections;
using System.Collections.Generic;
using ScottGarland;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game manager of the Main scene: money and crystals, income per second, the active world and
/// swiping between worlds, shared particle pools and the start of the scene once the save has
/// loaded. It does not save or load itself: SaveLoad reads and writes its public fields.
/// </summary>
public class GM : MonoBehaviour
{
    public static GM instance;

    [Header("Money")]
    public BigInteger AllMoney = new BigInteger(0);
    /// <summary>
    /// Lifetime money: everything AddMoney and AddMoneyTap paid; spending does not lower it.
    /// </summary>
    public BigInteger zarobionaKasa = new BigInteger(0);
    public BigInteger moneyPerSec = new BigInteger(0);
    public BigInteger maxMoneyPerSec = new BigInteger(0);
    public BigInteger lastOnlineBuildingsIncome = new BigInteger(0);
    public System.DateTime lastOnlineDateTime;
    public BigInteger posiadanePrestize = new BigInteger(0);
    public Text MoneyShowText;

    [Header("Crystals")]
    public int AllCrystals;
    /// <summary>
    /// Lifetime crystals: everything AddCrystals gave.
    /// </summary>
    public int totalCrystals;
    public Text CrystalsShowText;

    /// <summary>
    /// 1 to 5; Worlds, Tapowania and taps are indexed by activeWorld - 1.
    /// </summary>
    [Header("Worlds")]
    public int activeWorld = 1;
    public GameObject[] Worlds;
    public List<GameObject> Tapowania;
    public List<TapController> taps;
    public bool swipeAble = true;
    /// <summary>
    /// True while a window is open: taps on the world and swipes are ignored.
    /// </summary>
    public bool blockRay;
    public Camera cameraMain;
    public GameObject[] unlockParticles;

    [Header("Buildings")]
    public List<Obiekt_controll> buildings;
    public GameObject[] budynki;

    [Header("Pools")]
    public GameObject[] particles;
    public int particleCount;
    public GameObject[] particlesMile, particlesMile1, particlesMile2, particlesMile3, particlesMile4;
    public List<GameObject> leafParticles = new List<GameObject>();
    public StringFast labelbuffer = new StringFast();

    [Header("Panel buttons")]
    public GameObject Achievements;
    public GameObject Bonus;
    public GameObject Crates;
    public GameObject Piniats;
    public GameObject Prestige;
    public Animator osiagniecieAnimIcon;
    public GameObject osiagniecieParticleIcon;

    [Header("Cards, crates, achievements")]
    public List<Sprite> cardsIcons = new List<Sprite>();
    public GameObject[] AktywneKarty = new GameObject[3];
    public int lastAddCard;
    public bool special;
    public int ileKart;
    public int ileSkrzynek;
    public bool openSkrzynka;
    public int iloscOsiagniec;

    [Header("Pet, options, ads")]
    public Transform TapTreatTarget;
    /// <summary>
    /// 0 off, 1 low, 2 full.
    /// </summary>
    public int soundVolume = 2;
    public bool musicActive = true;
    public bool watchingAd;

    /// <summary>
    /// A horizontal drag of at least this many pixels between touch start and end is a swipe.
    /// </summary>
    private const float MIN_SWIPE = 100f;
    private float swipeStartX;

    void Awake()
    {
        instance = this;
        particleCount = particles.Length;
        taps = new List<TapController>();
        foreach (GameObject tap in Tapowania)
        {
            taps.Add(tap.GetComponent<TapController>());
        }
    }

    void Start()
    {
        StartCoroutine(StartGame());
    }

    /// <summary>
    /// Waits one frame, so that every Start of the scene has run, and then for SaveLoad to hold
    /// the save. PiniatOfflineController.Initialize takes moneyPerSec as loaded, so the income is
    /// recomputed only after it.
    /// </summary>
    IEnumerator StartGame()
    {
        yield return null;
        while (SaveLoad.instance == null || !SaveLoad.instance.loaded)
        {
            yield return null;
        }
        MoneyChanged();
        UpdateCrystalsText();
        PiniatController.instance.Initialize();
        PiniatOfflineController.instance.Initialize();
        InternetConnectionChecker.Instance.StartPeriodicConnectionCheck();
        StartCoroutine(InternetConnectionChecker.Instance.CurrentTimeUpdate());
        StartCoroutine(CountIncome());
    }

    IEnumerator CountIncome()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            BuildingsIncomePerSecond();
        }
    }

    #region Money
    public void AddMoney(BigInteger money)
    {
        AllMoney += money;
        zarobionaKasa += money;
        MoneyChanged();
    }

    public void AddMoneyTap(BigInteger money)
    {
        AddMoney(money);
    }

    public void SubtractMoney(BigInteger money)
    {
        AllMoney -= money;
        MoneyChanged();
    }

    void MoneyChanged()
    {
        UpdateMoneyText();
        CheckIfActiveUpgrades();
        CheckIfActiveBuy();
    }

    void UpdateMoneyText()
    {
        MoneyShowText.text = BigNumbers(AllMoney);
    }

    /// <summary>
    /// Enables the upgrade buttons of the bought buildings (of every world, so a world switch
    /// needs no refresh) whose cost the money covers.
    /// </summary>
    void CheckIfActiveUpgrades()
    {
        foreach (Obiekt_controll building in buildings)
        {
            if (building.gameObject.activeSelf)
            {
                bool affordable = building.moneyForUpgradeInUse <= AllMoney;
                building.upgrade.interactable = affordable;
                building.upgradeMilestone.interactable = affordable;
            }
        }
    }

    /// <summary>
    /// Enables the buy field of each building not bought yet whose price the money covers.
    /// </summary>
    public void CheckIfActiveBuy()
    {
        foreach (Obiekt_controll building in buildings)
        {
            KupPole kup = building.unlockObject;
            if (kup.gameObject.activeInHierarchy)
            {
                kup.GetComponent<Button>().interactable = kup.kosztZakupu <= AllMoney;
            }
        }
    }
    #endregion

    #region Crystals
    public void AddCrystals(int crystals)
    {
        AllCrystals += crystals;
        totalCrystals += crystals;
        UpdateCrystalsText();
    }

    public void SubtractCrystals(int crystals)
    {
        AllCrystals -= crystals;
        UpdateCrystalsText();
    }

    void UpdateCrystalsText()
    {
        CrystalsShowText.text = AllCrystals.ToString();
    }
    #endregion

    #region Income
    /// <summary>
    /// Sum of the buildings' income per second, as of now.
    /// </summary>
    public BigInteger CurrentMoneyPerSec()
    {
        BigInteger income = new BigInteger(0);
        foreach (Obiekt_controll building in buildings)
        {
            income += building.IncomePerSecond;
        }
        return income;
    }

    public void BuildingsIncomePerSecond()
    {
        moneyPerSec = CurrentMoneyPerSec();
        if (moneyPerSec > maxMoneyPerSec)
        {
            maxMoneyPerSec = moneyPerSec;
        }
    }

    public void SaveLastOnlineBuildingsIncome()
    {
        BuildingsIncomePerSecond();
        lastOnlineBuildingsIncome = moneyPerSec;
    }

    public void SaveLastOnlineTime(System.DateTime time)
    {
        lastOnlineDateTime = time;
    }
    #endregion

    #region Text
    public string BigNumbers(BigInteger number, int minZeros = 6, string sign = "$")
    {
        return BigMath.BigNumber(number, minZeros, sign);
    }

    /// <summary>
    /// Seconds left of a building's cycle, in a format chosen by the cycle's length so that it
    /// keeps its shape while counting down: "1:05:09" for cycles of an hour or more, "4:07" for a
    /// minute or more, else "9s". A negative rest shows as 0.
    /// </summary>
    public string calcTime(float cycle, float secsLeft)
    {
        int secs = System.Math.Max(0, (int)System.Math.Ceiling(secsLeft));
        if (cycle >= 3600f)
        {
            return string.Format("{0}:{1:00}:{2:00}", secs / 3600, secs / 60 % 60, secs % 60);
        }
        if (cycle >= 60f)
        {
            return string.Format("{0}:{1:00}", secs / 60, secs % 60);
        }
        return secs + "s";
    }
    #endregion

    #region Worlds
    /// <summary>
    /// A horizontal swipe of the first touch changes the world: finger to the left shows the next
    /// world, to the right the previous one.
    /// </summary>
    void Update()
    {
        if (Input.touchCount == 0)
        {
            return;
        }
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began)
        {
            swipeStartX = touch.position.x;
        }
        else if (touch.phase == TouchPhase.Ended)
        {
            float distance = touch.position.x - swipeStartX;
            if (distance <= -MIN_SWIPE)
            {
                SwipeLeft();
            }
            else if (distance >= MIN_SWIPE)
            {
                SwipeRight();
            }
        }
    }

    public void SwipeLeft()
    {
        ChangeWorld(activeWorld + 1);
    }

    public void SwipeRight()
    {
        ChangeWorld(activeWorld - 1);
    }

    /// <summary>
    /// Locked worlds can be shown too (their lock overlay is on them). Nothing happens while
    /// swiping is not allowed or a window is open.
    /// </summary>
    public void ChangeWorld(int world)
    {
        if (!swipeAble || blockRay || world < 1 || world > Worlds.Length || world == activeWorld)
        {
            return;
        }
        activeWorld = world;
        Vector3 position = cameraMain.transform.position;
        cameraMain.transform.position = new Vector3(Worlds[world - 1].transform.position.x, position.y, position.z);
        // The pet follows to the tap spot of the shown world; a world from 2 on shows its pet
        // holder only once its tap spot is unlocked.
        PetController.instance.ChangePetsTap(world - 1);
        if (world > 1)
        {
            PetController.instance.SetHolder(world, Tapowania[world - 1].activeSelf);
        }
    }

    public void TurnOnTap()
    {
        SetTapsEnabled(true);
    }

    public void TurnOffTap()
    {
        SetTapsEnabled(false);
    }

    void SetTapsEnabled(bool state)
    {
        foreach (GameObject tap in Tapowania)
        {
            tap.GetComponent<BoxCollider2D>().enabled = state;
        }
    }
    #endregion

    /// <summary>
    /// The achievements icon: "Active" with its particle while a reward waits, "Inactive" without.
    /// </summary>
    public void OsiagniecieAnim(string trigger, bool active)
    {
        osiagniecieAnimIcon.SetTrigger(trigger);
        osiagniecieParticleIcon.SetActive(active);
    }
}
