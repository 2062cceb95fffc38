/*
 * Turns touches on the object named nameTap into money, crits, crystals, treats and pooled popups.
 * A coroutine started in Start recomputes moneyTapAmount once a second from the income of active
 * buildings in the current world and from the shared static multipliers. Update passes a
 * rate-limited first-touch hit to Tap. Tap credits money at once, and credits crystals and treats
 * two seconds later via Invoke. Popups are pooled in Start and reused by taking the first inactive
 * entry.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;
using ScottGarland;

public class TapController : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances: the total money credited by taps, with crits counted at 25 times.
    /// </summary>
    public static BigInteger ileKasa = new BigInteger(0);
    public int ID;
    public string textPerSecond;
    public string textCritPerSecond;
    public BigInteger moneyTapAmount;
    public Animator anim;
    decimal allProcent = 0;
    decimal allBuildings = 0;
    public string nameTap;
    public GameObject canv;
    public Obiekt_controll[] obiekt;

    public static int ileKlik;
    public int ileKrysztalTap = 1;
    public float wiecejZlota = 1;

    /// <summary>
    /// Static multipliers shared by all instances, each starting at 1; UpdateTapAmount multiplies
    /// mocniejszeTapowanie, wiekszeTapowaniePrestiz and wiekszeTapowaniePrestizWorld into the tap
    /// percentage.
    /// </summary>
    public static float mocniejszeTapowanie = 1;
    public static float wiekszeTapowaniePrestiz = 1;
    public static float wiekszeTapowaniePrestizWorld = 1;
    public static float wiekszeTapowaniePrestizWorld1 = 1;
    public static float wiekszeTapowaniePrestizWorld2 = 1;
    public static float wiekszeTapowaniePrestizWorld3 = 1;
    public static float wiekszeTapowaniePrestizWorld4 = 1;
    public static float wiekszeTapowaniePrestizWorld5 = 1;
    public static float wiekszeTapowaniePrestiz6 = 1;
    /// <summary>
    /// Defaults to 0, so with the strict &lt; test in Tap no crystal drops until it is raised.
    /// </summary>
    public static float szansaNaKrysztal;
    public float szansaNaKrysztalKarta = 1;

    public GameObject krysztal;
    GameObject krysztalClone;
    public Transform parent;

    public GameObject moneyFloatText;
    public GameObject moneyCritFloatText;
    public List<MoneyNormalTap> moneyFloat;
    public List<MoneyPopUpScript> moneyCritFloat;
    public int moneyFloatCount;
    public int moneyCritFloatCount;
    public List<GameObject> krysztaly;
    public List<GameObject> treats;
    public int krysztalCount;

    public GameObject audioTap;
    public GameObject audioCritTap;
    public GameObject audioKrysztalTap;
    AudioSource audioTapSource;
    AudioSource audioCritTapSource;
    AudioSource audio_krysztal;

    decimal procent;

    public bool tutorialTap;

    /// <summary>
    /// Added only when worldIncome exceeds 10; both fallback branches give exactly 1.
    /// </summary>
    public BigInteger tapMoneyPlus;

    BigInteger lastTapLabel;
    BigInteger lastCritTapLabel;

    /// <summary>
    /// Loops for the component's life, so moneyTapAmount can lag a building change by up to a
    /// second. Nothing yields between CheckWorld and UpdateTapAmount, so each instance reads the
    /// shared wiekszeTapowaniePrestizWorld value it has just written.
    /// </summary>
    IEnumerator CountProcent()
    {
        while (true)
        {
            CheckWorld();
            UpdateTapAmount();
            yield return new WaitForSeconds(1);
        }


    }

    /// <summary>
    /// ID 0–4 picks World1–World5; any other ID leaves whatever value the last instance wrote.
    /// </summary>
    public void CheckWorld()
    {
        switch (ID)
        {
            case 0:
                wiekszeTapowaniePrestizWorld = wiekszeTapowaniePrestizWorld1;
                break;
            case 1:
                wiekszeTapowaniePrestizWorld = wiekszeTapowaniePrestizWorld2;
                break;
            case 2:
                wiekszeTapowaniePrestizWorld = wiekszeTapowaniePrestizWorld3;
                break;
            case 3:
                wiekszeTapowaniePrestizWorld = wiekszeTapowaniePrestizWorld4;
                break;
            case 4:
                wiekszeTapowaniePrestizWorld = wiekszeTapowaniePrestizWorld5;
                break;
        }
    }

    /// <summary>
    /// Sums IncomePerSecond over the first 20 entries of GM.instance.buildings that are active and
    /// in GM.instance.activeWorld, so the list must hold at least 20 entries. No such building, or
    /// a sum of at most 10, gives 1. Otherwise the multipliers times 0.05 form the percentage
    /// passed with the sum to BigPercentFromNumber, and tapMoneyPlus is added. With every
    /// multiplier at 1, the percentage is 0.05.
    /// </summary>
    public void UpdateTapAmount()
    {
        worldIncome = 0;
        buildCount = 0;

        List<Obiekt_controll> buildings = GM.instance.buildings;

        for (int i = 0; i < 20; i++)
        {
            if (buildings[i].gameObject.activeSelf && buildings[i].currentWorld == GM.instance.activeWorld)
            {
                worldIncome += buildings[i].IncomePerSecond;
                buildCount++;
            }
        }
        if (buildCount == 0)
            moneyTapAmount = 1;
        else if (worldIncome <= 10)
            moneyTapAmount = 1;
        else
        {
            moneyTapAmount = BigMath.BigPercentFromNumber(worldIncome, (float)((PetController.instance.petMoreTapMoney) * (DonutController.instance.moreEarningsFromTap) * (DonutController.instance.moreEarningsDonut) * wiecejZlota * mocniejszeTapowanie * wiekszeTapowaniePrestiz * wiekszeTapowaniePrestizWorld * 0.05)) + tapMoneyPlus;
        }
    }
    /// <summary>
    /// Copies are created under this transform, hidden, then parked under parent; MoneyFloat moves
    /// one back under this transform when it shows it.
    /// </summary>
    void InitializeMoneyFloat()
    {
        moneyFloat = new List<MoneyNormalTap>();

        for (int i = 0; i < moneyFloatCount; i++)
        {
            MoneyNormalTap money = Instantiate(moneyFloatText.GetComponent<MoneyNormalTap>(), this.transform);
            money.gameObject.SetActive(false);
            money.transform.SetParent(this.parent);
            moneyFloat.Add(money);
        }
    }

    void InitializeCritMoneyFloat()
    {
        moneyCritFloat = new List<MoneyPopUpScript>();

        for (int i = 0; i < moneyCritFloatCount; i++)
        {
            MoneyPopUpScript money = Instantiate(moneyCritFloatText.GetComponent<MoneyPopUpScript>(), this.transform);
            money.gameObject.SetActive(false);
            money.transform.SetParent(this.parent);
            moneyCritFloat.Add(money);
        }
    }

    void InitializeKrysztal()
    {
        krysztaly = new List<GameObject>();

        for (int i = 0; i < moneyCritFloatCount; i++)
        {

            GameObject krysztalObj = Instantiate(krysztal, this.transform);
            krysztalObj.SetActive(false);
            krysztalObj.transform.SetParent(this.parent);
            krysztaly.Add(krysztalObj);
        }
    }

    /// <summary>
    /// Five copies, matching the five entries TreatPop scans.
    /// </summary>
    void InitializeTreat()
    {
        treats = new List<GameObject>();

        for (int i = 0; i < 5; i++)
        {

            GameObject treat = Instantiate(treatPrefab, this.transform);
            treat.SetActive(false);
            treat.transform.SetParent(this.parent);
            treats.Add(treat);
        }
    }

    /// <summary>
    /// Uses the first inactive popup of the chosen pool; if all are active, the label is dropped. A
    /// crit with no free crit popup shows nothing, because the second branch requires !crit.
    /// </summary>
    void MoneyFloat(string text, bool crit)
    {
        if (crit)
        {
            for (int i = 0; i < moneyCritFloatCount; i++)
            {

                if (moneyCritFloat[i].gameObject.activeInHierarchy == false)
                {
                    moneyCritFloat[i].moneyText.SetText(text);
                    moneyCritFloat[i].transform.SetParent(this.transform);
                    moneyCritFloat[i].gameObject.SetActive(true);

                    return;
                }
            }
        }
        if (!crit)
        {
            for (int i = 0; i < moneyFloatCount; i++)
            {

                if (moneyFloat[i].gameObject.activeInHierarchy == false)
                {
                    moneyFloat[i].moneyText.SetText(text);
                    moneyFloat[i].transform.SetParent(this.transform);
                    moneyFloat[i].gameObject.SetActive(true);


                    return;
                }
            }
        }
    }

    void KrysztalPop()
    {
        for (int i = 0; i < krysztalCount; i++)
        {

            if (krysztaly[i].activeInHierarchy == false)
            {
                krysztaly[i].SetActive(true);
                return;
            }
        }
    }

    void TreatPop()
    {
        for (int i = 0; i < 5; i++)
        {

            if (treats[i].activeInHierarchy == false)
            {

                treats[i].SetActive(true);
                return;
            }
        }
    }
    void LeafPop()
    {
        // count holds the list count and j walks it; the first inactive leaf particle is reset to
        // particleHolder and shown.
        for (int count = GM.instance.leafParticles.Count, j = 0; j < count; j++)
        {

            if (GM.instance.leafParticles[j].activeInHierarchy == false)
            {
                // Position and rotation are reset because the list lives on GM.instance and a leaf
                // keeps its last placement.
                GM.instance.leafParticles[j].transform.position = particleHolder.position;
                GM.instance.leafParticles[j].transform.rotation = Quaternion.identity;
                GM.instance.leafParticles[j].SetActive(true);
                return;
            }
        }
    }

    public void TreatPopUp()
    {
        TreatPop();
    }

    /// <summary>
    /// The sound plays even when no crystal object is free.
    /// </summary>
    public void CrystalPop()
    {
        audio_krysztal.Play();
        KrysztalPop();
    }

    /// <summary>
    /// Adds 1 + ileKrysztalTap crystals, which is 2 with the default of 1. Tap calls it by name
    /// through Invoke, so renaming it breaks the delayed call.
    /// </summary>
    void DodajKrysztal()
    {
        GM.instance.AddCrystals(1 + ileKrysztalTap);
        AnalyticsController.CrystalsGainEvent("Tap", 1 + ileKrysztalTap);
    }

    void AddTreat()
    {
        PetController.instance.AddTreats(1);
    }

    public void InitializeCountProcent()
    {
        StartCoroutine(CountProcent());
    }

    /// <summary>
    /// labelbuffer is cleared after reading so the next label starts empty.
    /// </summary>
    void PopMoney(BigInteger money)
    {
        GM.instance.labelbuffer.Append("+ " + GM.instance.BigNumbers(money, 6, "$"));
        MoneyFloat(GM.instance.labelbuffer.ToString(), false);
        GM.instance.labelbuffer.Clear();
    }

    /// <summary>
    /// Takes the base amount and multiplies it by 25 itself, so a moneyTapAmount of 40 labels 1000,
    /// the same sum Tap credits.
    /// </summary>
    void PopMoneyCrit(BigInteger money)
    {
        GM.instance.labelbuffer.Append("+ " + GM.instance.BigNumbers(money * 25, 6, "$"));
        MoneyFloat(GM.instance.labelbuffer.ToString(), true);
        GM.instance.labelbuffer.Clear();
    }
    /// <summary>
    /// The pools must exist before the first Tap, since MoneyFloat, KrysztalPop and TreatPop index
    /// them directly.
    /// </summary>
    void Start()
    {
        audio_krysztal = audioKrysztalTap.GetComponent<AudioSource>();
        audioTapSource = audioTap.GetComponent<AudioSource>();
        audioCritTapSource = audioCritTap.GetComponent<AudioSource>();
        InitializeTreat();
        InitializeMoneyFloat();
        InitializeCritMoneyFloat();
        InitializeKrysztal();
        // The multipliers are left as the bonuses, prestige upgrades and cards set them: a locked
        // world's tap spot starts only at its unlock.
        InitializeCountProcent();
    }

    bool TapStop;

    /// <summary>
    /// Set by every Tap and cleared by any instance's Update when its one-second timer wraps, so it
    /// stays true for up to about a second after a tap.
    /// </summary>
    public static bool taping;

    /// <summary>
    /// Three independent Random.value draws mean one tap can yield a crystal, a treat and a crit
    /// together. Setting tapTime starts the cooldown that Update checks.
    /// </summary>
    public void Tap()
    {
        taping = true;
        tapTime = 1;
        LeafPop();
        PetController.instance.currentTaps++;
        anim.SetTrigger("Tap");
        if (TutorialScript.instance.tutorialID == "1")
        {
            EventManager.TriggerEvent("StopTutorial1");
        }

        if (UnityEngine.Random.value < (szansaNaKrysztal * szansaNaKrysztalKarta * PetController.instance.petCrystalChance))
        {
            CrystalPop();
            Invoke("DodajKrysztal", 2);
        }

        if (UnityEngine.Random.value < (PetController.instance.petTreatChance))
        {
            TreatPopUp();
            Invoke("AddTreat", 2f);
        }

        // The chance is 0.02 × higherChanceforCritTaps, which is 2% at 1 and 4% at 2; a crit
        // credits 25 × moneyTapAmount.
        if (UnityEngine.Random.value <= ((0.02f) * DonutController.instance.higherChanceforCritTaps))
        {
            audioCritTapSource.Play();
            ileKlik += 1;
            GM.instance.AddMoneyTap(moneyTapAmount * 25);
            ileKasa += moneyTapAmount * 25;
            PopMoneyCrit(moneyTapAmount);
        }

        else
        {
            audioTapSource.Play();
            ileKlik += 1;
            GM.instance.AddMoneyTap(moneyTapAmount);
            ileKasa += moneyTapAmount;
            PopMoney(moneyTapAmount);
        }
    }

    public int tapTaps;

    IEnumerator Reset()
    {
        yield return new WaitForSeconds(1);
        tapTaps = 0;
        TapStop = false;
    }

    /// <summary>
    /// Tap sets it to 1 and Update subtracts 15 per second, so another touch is accepted after
    /// about 1/15 s.
    /// </summary>
    float tapTime = 0f;

    public GameObject treatPrefab;
    /// <summary>
    /// Per-instance count, separate from PetController.instance.currentTaps.
    /// </summary>
    int currentTaps;

    public Transform particleHolder;

    BigInteger worldIncome;

    int buildCount;

    RaycastHit2D hit;

    private float updateTimer = 0;
    /// <summary>
    /// Only touch 0 in its Began phase counts, and only while tutorialTap and GM.instance.blockRay
    /// are both false.
    /// </summary>
    void Update()
    {
        if (tapTime >= 0)
        {
            tapTime -= Time.deltaTime * 15;
        }
        updateTimer += Time.deltaTime;
        if (updateTimer >= 1)
        {
            taping = false;
            updateTimer = 0;
        }
        if (!tutorialTap && !GM.instance.blockRay)
        {
            if (tapTime <= 0 && Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    // A zero-length ray tests the single point under the touch.
                    hit = Physics2D.Raycast(GM.instance.cameraMain.ScreenToWorldPoint(Input.GetTouch(0).position), Vector2.zero);

                    // If it hits something...
                    if (hit.collider != null && hit.transform.gameObject.name == nameTap && hit.collider.gameObject.name != "Cards")
                    {
                        // Every 100th accepted touch sends WorldTapEvent with ID and restarts the
                        // count.
                        currentTaps++;
                        if (currentTaps >= 100)
                        {
                            AnalyticsController.WorldTapEvent(ID);
                            currentTaps = 0;
                        }
                        Tap();
                    }
                }
            }
        }
    }
}
