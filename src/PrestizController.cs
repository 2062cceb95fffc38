/*
 * Runs the prestige screen: it converts lifetime earned money into prestige points along an
 * arithmetic cost curve, shows progress toward the next point, performs the prestige reset, sells
 * prestige upgrades, and pushes their bonuses into static multipliers on Obiekt_controll and
 * TapController. Start pairs each upgrade GameObject with its Prestiz component and applies the
 * bonuses once. OnGUI watches the money label and switches the prestige icon to its active state
 * once enough money is earned. PopUp calls CountPrestige, which fills the texts and stores the
 * points to award; DodajPrestiz or DodajPrestizZaAD then bank those stored values and start a
 * timed reload through SaveLoad. KupPrestiz spends points and reruns the bonus coroutine, which
 * ends by asking each object in SaveLoad's list and each tap controller to refresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ScottGarland;
using UnityEngine.EventSystems;
using TMPro;

/// <summary>
/// Scene singleton. Other scripts reach it through instance, and it reads and writes shared state
/// on GM.instance and SaveLoad.instance.
/// </summary>
public class PrestizController : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run. Later copies destroy their own GameObject.
    /// </summary>
    public static PrestizController instance { get; private set; }

    public GameObject prestize;


    /// <summary>
    /// Upgrade GameObjects in inspector order. The position of each entry is the switch case in
    /// UpdatePrestiz that decides which bonus it drives.
    /// </summary>
    public List<GameObject> prestiz = new List<GameObject>();
    /// <summary>
    /// Filled in Start from prestiz, one Prestiz component per entry, so index i here and index i
    /// in prestiz refer to the same upgrade.
    /// </summary>
    public List<Prestiz> ilosc_uzyc_prestiz = new List<Prestiz>();


    /// <summary>
    /// Its Animator is cached into anim in Start, so PopUp and Hide must not run before Start.
    /// </summary>
    public GameObject PrestizPopUp;
    Animator anim;
    public GameObject Uwaga;
    public TextMeshProUGUI Posiadasz;


    public TextMeshProUGUI ReceivePrestige;
    public TextMeshProUGUI ReceivePrestigeWarning;
    public TextMeshProUGUI PrestigeProcent;

    //UPGRADES
    public static double ilePrestizy = 0;
    /// <summary>
    /// Passed to BigMath.BigPercentFromNumber together with the base points to get the points
    /// actually awarded.
    /// </summary>
    public static float wiecejPrestizu;
    public static float wiecejPrestizuPrestiz;
    //AnimatorFooter
    public Animator prestigeMoneyAnim;
    //blur
    public GameObject blur;
    /// <summary>
    /// True while the popup is open. PopUp sets it and Hide clears it.
    /// </summary>
    public bool active = false;
    public BigInteger moneyPrestige;

    public string myString;

    /// <summary>
    /// Lifetime money minus the amount recorded at the last prestige, recomputed in OnGUI.
    /// DodajPrestiz copies it into moneyUsedForPrestige.
    /// </summary>
    private BigInteger tmpMoneyPrestige;

    public BigInteger oldMoneyPrestige;

    /// <summary>
    /// Snapshot of GM.instance.zarobionaKasa, refreshed in OnGUI and in CountPrestige before each
    /// calculation.
    /// </summary>
    private BigInteger prestigeMoneyAll;
    private int prestigeCount;
    private bool prestizActive = false;
    //ANIMATION
    public BigInteger procentPrestige;
    public TextMeshProUGUI procentPrestigeText;
    public bool addedPrestige = false;
    public bool firstPrestige = true;
    /// <summary>
    /// Cost of the first prestige point. Point n costs MONEY_FOR_FIRST_POINT + (n-1)*STEP, so with
    /// the defaults point 1 costs 1e9 and point 10 costs 2.35e9.
    /// </summary>
    public BigInteger MONEY_FOR_FIRST_POINT = 1000000000;
    public BigInteger STEP = 150000000; // 150000000

    //Prestige visuals
    public TextMeshProUGUI percentFill;
    public Image amountFill;
    public GameObject getWindow;
    public GameObject percentWindow;

    public BigInteger prestigeProcent;
    public BigInteger moneyUsedForPrestige;
    private BigInteger tmpMoneyForPrestige;
    /// <summary>
    /// Lifetime money at the moment of the last prestige. It is the zero point of the progress bar
    /// shown after the first prestige.
    /// </summary>
    public BigInteger moneyWhilePrestige;
    public bool prestigeWithCrystals = false;
    /// <summary>
    /// Crystal cost of the alternative prestige. It gates the PrestizAD button and is subtracted in
    /// DodajPrestizZaAD.
    /// </summary>
    private int prestigeCrystalsPrice = 100;

    /// <summary>
    /// Running total of awarded points, including the wiecejPrestizu bonus. Start adds 1 to it on
    /// first launch.
    /// </summary>
    public BigInteger maxPrestigePoints;
    /// <summary>
    /// Running total of base points already cashed in, without the bonus. The next threshold is
    /// computed for this count plus one, so money already converted is not counted twice.
    /// </summary>
    public BigInteger prestigePointsEarned;
    /// <summary>
    /// Base points for the pending prestige, computed in CountPrestige and added to
    /// prestigePointsEarned on prestige.
    /// </summary>
    public BigInteger pointsEarned;
    /// <summary>
    /// Points the pending prestige will actually grant, which is pointsEarned after the
    /// wiecejPrestizu bonus. These are added to the spendable and permanent totals.
    /// </summary>
    private BigInteger pointsToEarn;
    public bool sorting = false;

    public bool afterPrestige = false;

    public Animator prestigeFade;

    public Animator prestizAnimIcon;
    [SerializeField]
    private GameObject particleAnimIcon;

    public GameObject ParticleAnimIcon
    {
        get { return particleAnimIcon; }
        set { particleAnimIcon = value; }
    }

    /// <summary>
    /// Opens the prestige popup. It blocks raycasts and swipes, recalculates the award before
    /// anything is shown, returns the header icon to its inactive animation with particles off,
    /// then refreshes, sorts and reapplies the upgrade list.
    /// </summary>
    public void PopUp()
    {
        GM.instance.blockRay = true;

        active = true;
        CountPrestige();

        blur.SetActive(true);
        blur.GetComponent<Animator>().SetTrigger("PopUp"); //other

        GM.instance.swipeAble = false;
        anim.SetTrigger("PopUp"); //other

        SetAnimPrestiz("Inactive", false);

        // Refreshes the upgrade entries and restarts the bonus coroutine, so the bonuses reflect
        // any purchases made since the last call.
        UpdatePrestigeComponents();
    }

    /// <summary>
    /// Lets each upgrade entry refresh itself, reorders the entries by price, and starts
    /// UpdatePrestiz. The bonuses are therefore applied 0.4 s later, not on this frame.
    /// </summary>
    void UpdatePrestigeComponents()
    {
        foreach (Prestiz prestiz in ilosc_uzyc_prestiz)
        {
            prestiz.UpdateComponent();
        }

        SortPrestigeElements();

        StartCoroutine(UpdatePrestiz());
    }

    /// <summary>
    /// Orders the upgrade entries by current price, cheapest first, then moves every entry whose
    /// kupPrestiz object is inactive to the end in list order. The sibling index comes directly
    /// from the rank in the sorted price list.
    /// </summary>
    void SortPrestigeElements()
    {
        List<long> prices = new List<long>();
        foreach (Prestiz prestiz in ilosc_uzyc_prestiz)
        {
            long price = GetPriceLong(prestiz.price);
            prices.Add(price);
        }

        // Entries with equal prices share a rank, because IndexOf returns the first match. For
        // prices 5, 5, 8 both cheap entries target index 0, and their final order follows list
        // order.
        prices.Sort();

        // Each SetSiblingIndex call shifts the other children, so one pass can leave earlier
        // entries out of place. A second pass repeats the placement using the positions left by
        // the first.
        for (int rounds = 0; rounds < 2; rounds++)
        {
            foreach (Prestiz prestiz in ilosc_uzyc_prestiz)
            {
                long price = GetPriceLong(prestiz.price);

                int newIndex = prices.IndexOf(price);
                prestiz.transform.SetSiblingIndex(newIndex);
            }
        }
        // Runs after the price order is set, so entries with an inactive kupPrestiz end up last
        // while still following list order among themselves.
        foreach (Prestiz prestiz in ilosc_uzyc_prestiz)
        {
            if (!prestiz.kupPrestiz.activeSelf)
            {
                prestiz.transform.SetAsLastSibling();
            }

        }

    }

    /// <summary>
    /// Converts a BigInteger price to a long for sorting. A negative result is replaced by
    /// long.MaxValue, so that entry sorts as the most expensive.
    /// </summary>
    long GetPriceLong(BigInteger price)
    {
        long convertedPrice = BigInteger.ToInt64(price);

        if (convertedPrice < 0)
        {
            convertedPrice = long.MaxValue;
        }

        return convertedPrice;
    }

    /// <summary>
    /// Reverses PopUp by re-enabling raycasts and swipes, running the hide animations and disabling
    /// the blur. It also reapplies the upgrades and sets the prestige button on GM to interactable.
    /// </summary>
    public void Hide()
    {
        GM.instance.blockRay = false;

        anim.SetTrigger("Hide");

        GM.instance.swipeAble = true;

        blur.GetComponent<Animator>().SetTrigger("Hide");

        blur.SetActive(false);

        active = false;

        UpdatePrestigeComponents();

        GM.instance.Prestige.GetComponent<ButtonInactiveHide>().SetInteractable();
    }
    void Deactivate()
    {
        PrestizPopUp.SetActive(false);
    }
    /// <summary>
    /// Opens the Uwaga confirmation dialog. Uwaga must have a direct child named PrestizAD with a
    /// Button, otherwise the Find or GetComponent chain has nothing to work with.
    /// </summary>
    public void Prestiz()
    {
        Uwaga.SetActive(true);
        Button prize = Uwaga.gameObject.transform.Find("PrestizAD").GetComponent<Button>();

        // The crystal option is enabled only when the player holds at least prestigeCrystalsPrice
        // (100) crystals. For example, 99 crystals leaves it disabled.
        prize.interactable = GM.instance.AllCrystals >= prestigeCrystalsPrice;
    }
    public void PrestizAnuluj()
    {
        Uwaga.SetActive(false);
    }

    /// <summary>
    /// For each object in SaveLoad's list, asks its Obiekt_controll to recompute upgrade costs and
    /// super-upgrade state after the discount multipliers change.
    /// </summary>
    void CheckForUpgrade()
    {
        for (int i = 0; i < SaveLoad.instance.obiekts.Count; i++)
        {
            Obiekt_controll obj = SaveLoad.instance.obiekts[i].GetComponent<Obiekt_controll>();

            obj.UpdateMoneyForUpgradeInUse();
            obj.UpdateForSuperUpgrade();
        }
    }
    /// <summary>
    /// For each object, refreshes world and type first and then earnings, so the per-world and
    /// per-building earnings multipliers are read for the right category.
    /// </summary>
    void CheckForMoney()
    {
        for (int i = 0; i < SaveLoad.instance.obiekts.Count; i++)
        {
            Obiekt_controll obj = SaveLoad.instance.obiekts[i].GetComponent<Obiekt_controll>();
            obj.CheckWorldAndType();
            obj.UpdateMoneyInUse();
        }
    }
    /// <summary>
    /// Same pattern for timers. Each object rechecks its category, recomputes its time, then
    /// adjusts its running countdown to the new value.
    /// </summary>
    void CheckForTimeUpdate()
    {
        for (int i = 0; i < SaveLoad.instance.obiekts.Count; i++)
        {
            Obiekt_controll obj = SaveLoad.instance.obiekts[i].GetComponent<Obiekt_controll>();
            obj.CheckWorldAndType();
            obj.UpdateTimeInUse();
            obj.DecreaseCurrentTimeCounting();
        }

    }
    /// <summary>
    /// Asks every tap object in GM.instance.Tapowania to recompute its tap amount using the tap
    /// multipliers.
    /// </summary>
    void UpdateTap()
    {
        foreach (GameObject Tap in GM.instance.Tapowania)
        {
            Tap.GetComponent<TapController>().UpdateTapAmount();
        }
    }
    /// <summary>
    /// Integer square root. The starting guess is the first half of n's decimal digits, which puts
    /// it roughly within the right order of magnitude for large n, and BigGuess then refines it.
    /// </summary>
    public static BigInteger BigSqrt(BigInteger n)
    {
        string str = n.ToString();
        return BigGuess(n, new BigInteger(str.Substring(0, str.Length >> 1)), 0);
    }

    /// <summary>
    /// Newton's method for sqrt(n). Each call moves to (g + n/g)/2 and stops once the previous
    /// guess is within 1 of the current one. For n = 1000000 the guesses go 100, 5050, 2624, 1502,
    /// 1083, 1003, 1000, 1000.
    /// </summary>
    public static BigInteger BigGuess(BigInteger n, BigInteger g, BigInteger last)
    {
        if (last >= g - 1 && last <= g + 1)
        {
            return g;
        }

        // Recursive call, so each refinement step adds a stack frame. The caller passes last = 0
        // as the first previous guess.
        return BigGuess(n, (g + n / g) >> 1, g);
    }

    /// <summary>
    /// Cost of the nextPoint-th point in the arithmetic progression. For example, point 11 costs
    /// 1e9 + 10*1.5e8 = 2.5e9.
    /// </summary>
    BigInteger GetMoneyForNextPoint(BigInteger nextPoint)
    {
        return MONEY_FOR_FIRST_POINT + (nextPoint - 1) * STEP;
    }

    /// <summary>
    /// Sum of the first N point costs as the average of the first and last cost times N. For 10
    /// points this is (1e9 + 2.35e9)/2*10 = 1.675e10.
    /// </summary>
    public BigInteger GetTotalMoneyNeededForNPoints(BigInteger points)
    {
        return ((MONEY_FOR_FIRST_POINT + GetMoneyForNextPoint(points))/2)*points;
    }

    /// <summary>
    /// Inverse of GetTotalMoneyNeededForNPoints. It solves S*N^2 + (2M - S)*N - 2*money = 0 for N
    /// and floors the result. For money = 1.675e10: sqrt(1.85e9^2 + 8*1.5e8*1.675e10) = 4.85e9, and
    /// (4.85e9 - 1.85e9)/3e8 = 10.
    /// </summary>
    BigInteger GetPointsEarnedForMoneyAmount(BigInteger money)
    {
        return BigMath.BigFloor((BigSqrt(
            (MONEY_FOR_FIRST_POINT * 2 - STEP) * (MONEY_FOR_FIRST_POINT * 2 - STEP) + 8 * STEP * money)
            -
            (MONEY_FOR_FIRST_POINT * 2 - STEP)) / (2 * STEP));
    }

    /// <summary>
    /// Fills the popup and stores pointsEarned and pointsToEarn for the prestige methods. The
    /// stored values are those of the most recent call, which PopUp makes each time the popup
    /// opens.
    /// </summary>
    public void CountPrestige()
    {
        prestigeMoneyAll = GM.instance.zarobionaKasa;

        Posiadasz.text = GM.instance.BigNumbers(GM.instance.posiadanePrestize);
        // Before the first prestige, the player must reach the money for 10 points (1.675e10 with
        // the defaults) before anything can be collected.
        if (firstPrestige)
        {
            tmpMoneyForPrestige = GetTotalMoneyNeededForNPoints(10);

            pointsEarned = GetPointsEarnedForMoneyAmount(prestigeMoneyAll);
            // Points are computed here even below the threshold. Only the texts are zeroed in that
            // case, so the stored pointsToEarn keeps the computed value.
            pointsToEarn = BigMath.BigPercentFromNumber(pointsEarned, wiecejPrestizu);

            if (prestigeMoneyAll < tmpMoneyForPrestige)
            {
                percentWindow.SetActive(true);
                getWindow.SetActive(false);

                // Progress as a fraction of the 10-point threshold. It sets fillAmount directly
                // and is multiplied by 100 for the label. For example, 8.375e9 of 1.675e10 gives
                // 0.5 and "50%".
                float percentageMoney = BigMath.BigFloatPercent(prestigeMoneyAll, tmpMoneyForPrestige);

                percentFill.text = Mathf.Floor(percentageMoney * 100) + "%";

                amountFill.fillAmount = percentageMoney;

                ReceivePrestige.text = "0";
                ReceivePrestigeWarning.text = "0";
            }
            else
            {
                percentWindow.SetActive(false);
                getWindow.SetActive(true);

                amountFill.fillAmount = 0;

                ReceivePrestige.text = GM.instance.BigNumbers(pointsToEarn);
                ReceivePrestigeWarning.text = GM.instance.BigNumbers(pointsToEarn);
            }
        }
        else
        {
            // After a prestige, the next threshold is the total needed for one more base point
            // than already cashed in. With 10 cashed in, that is (1e9 + 2.5e9)/2*11 = 1.925e10 of
            // lifetime money.
            tmpMoneyForPrestige = GetTotalMoneyNeededForNPoints(prestigePointsEarned + 1);

            if (prestigeMoneyAll < tmpMoneyForPrestige)
            {
                percentWindow.SetActive(true);
                getWindow.SetActive(false);

                // Progress is measured from the money held at the last prestige rather than from
                // zero, so the bar restarts empty after each prestige.
                float percentageMoney = BigMath.BigFloatPercent(prestigeMoneyAll - moneyWhilePrestige, tmpMoneyForPrestige - moneyWhilePrestige);

                percentFill.text = Mathf.Floor(percentageMoney * 100) + "%";

                amountFill.fillAmount = percentageMoney;

                ReceivePrestige.text = "0";
                ReceivePrestigeWarning.text = "0";
            }
            else
            {
                // Only the points above those already cashed in count. For example, lifetime money
                // worth 14 points with 10 cashed in gives 4 base points before the bonus.
                pointsEarned = GetPointsEarnedForMoneyAmount(prestigeMoneyAll) - prestigePointsEarned;
                pointsToEarn = BigMath.BigPercentFromNumber(pointsEarned, wiecejPrestizu);

                percentWindow.SetActive(false);
                getWindow.SetActive(true);

                amountFill.fillAmount = 0;

                ReceivePrestige.text = GM.instance.BigNumbers(pointsToEarn);
                ReceivePrestigeWarning.text = GM.instance.BigNumbers(pointsToEarn);
            }
        }
    }

    /// <summary>
    /// Closes the popup, starts the fade, and after 2 s sets the AddedPrestige flag in PlayerPrefs
    /// before handing the reset to SaveLoad.instance.Prestige.
    /// </summary>
    IEnumerator ReloadNormal()
    {
        Hide();
        prestigeFade.Play("PrestigeFadeInAnim");
        yield return new WaitForSeconds(2);
        PlayerPrefs.SetInt("AddedPrestige", 1);
        SaveLoad.instance.Prestige();
    }

    /// <summary>
    /// Crystal variant of the reload. After the same 2 s fade it saves locally with false and
    /// reloads through SaveLoad, without calling SaveLoad.instance.Prestige.
    /// </summary>
    IEnumerator ReloadAD()
    {
        Hide();
        prestigeFade.Play("PrestigeFadeInAnim");
        yield return new WaitForSeconds(2);
        PlayerPrefs.SetInt("AddedPrestige", 1);
        SaveLoad.instance.SaveGameLocally(false);
        SaveLoad.instance.Reload();

    }

    /// <summary>
    /// Performs the standard prestige using the values from the last CountPrestige. All counters
    /// are updated before the reload coroutine starts, so they are already set when SaveLoad runs 2
    /// s later.
    /// </summary>
    public void DodajPrestiz()
    {
        afterPrestige = true;
        ilePrestizy++;
        // Records the money earned since the previous prestige, and the current lifetime money as
        // the new progress zero point.
        moneyUsedForPrestige = tmpMoneyPrestige;
        moneyWhilePrestige = prestigeMoneyAll;
        // The bonus-adjusted points become both spendable and permanent, while the base points
        // move the next threshold.
        GM.instance.posiadanePrestize += pointsToEarn;
        maxPrestigePoints += pointsToEarn; // Permanent prestige points earned
        prestigePointsEarned += pointsEarned; // Prestige points earned for reseting
        GM.instance.swipeAble = true;
        firstPrestige = false;
        prestigeWithCrystals = false;
        addedPrestige = true;
        AnalyticsController.PrestigeEvent(ilePrestizy);
        // AnalyticsController receives the incremented prestige count.
        StartCoroutine(ReloadNormal());
    }
    /// <summary>
    /// Same bookkeeping as DodajPrestiz, but it also charges the crystal price, sets
    /// prestigeWithCrystals and leaves addedPrestige unchanged. It then starts the ReloadAD path.
    /// </summary>
    public void DodajPrestizZaAD()
    {
        afterPrestige = true;
        GM.instance.SubtractCrystals(prestigeCrystalsPrice);
        ilePrestizy++;
        moneyUsedForPrestige = tmpMoneyPrestige;
        moneyWhilePrestige = prestigeMoneyAll;
        GM.instance.posiadanePrestize += pointsToEarn;
        maxPrestigePoints += pointsToEarn; // Permanent prestige points earned
        prestigePointsEarned += pointsEarned; // Prestige points earned for reseting
        GM.instance.swipeAble = true;
        firstPrestige = false;
        prestigeWithCrystals = true;
        AnalyticsController.PrestigeEvent(ilePrestizy);
        StartCoroutine(ReloadAD());
    }

    /// <summary>
    /// Buys one level of upgrade i. It counts the use, subtracts the current price from the
    /// spendable points, raises the price, updates the balance text and animation, and reapplies
    /// all bonuses.
    /// </summary>
    public void KupPrestiz(int i)
    {
        ilosc_uzyc_prestiz[i].iloscUzyc++;
        GM.instance.posiadanePrestize -= ilosc_uzyc_prestiz[i].price;

        // The multiplier is truncated to hundredths so the math stays in integers. A multiplier of
        // 1.255 becomes 125.
        BigInteger multp = new BigInteger((int)(ilosc_uzyc_prestiz[i].multiplier * 100));

        // Integer division truncates the new price. Price 10 with multiplier 1.5 becomes
        // 10*150/100 = 15, and price 3 with 1.25 becomes 375/100 = 3.
        ilosc_uzyc_prestiz[i].price = ilosc_uzyc_prestiz[i].price * multp / 100;
        Posiadasz.text = GM.instance.BigNumbers(GM.instance.posiadanePrestize, 9, null);
        prestigeMoneyAnim.Play(0);

        UpdatePrestigeComponents();
    }

    /// <summary>
    /// Turns each upgrade's use count into the static multiplier it drives, then has objects and
    /// taps recompute. Indices 0–9 give 0.98^n, 10 gives 1 + 0.75n, 11–19 give 1 + 0.5n, 20–25 give
    /// 1 + 0.2n, and 26–35 give 0.9^n.
    /// </summary>
    public IEnumerator UpdatePrestiz()
    {
        // The 0.4 s wait happens on every call, from Start, PopUp, Hide and each purchase.
        yield return new WaitForSeconds(0.4f);
        // The loop runs over prestiz.Count but indexes ilosc_uzyc_prestiz, which Start builds with
        // the same length. Indices above 35 match no case.
        for (int i = 0; i < prestiz.Count; i++)
        {

            switch (i)
            {

                // Each level multiplies by 0.98. For example, 3 levels give 0.98^3 ≈ 0.941. The
                // zero branch gives 1, the same value as 0.98^0.
                case 0: //PLUS UPGRADE TO UPGRADE PRICE
                    if (ilosc_uzyc_prestiz[0].iloscUzyc == 0)
                    {
                        Obiekt_controll.tanszeUlepszeniaPrestiz = 1;
                    }
                    else
                    {
                        Obiekt_controll.tanszeUlepszeniaPrestiz = Mathf.Pow(0.98f, ilosc_uzyc_prestiz[0].iloscUzyc);
                    }
                    break;
                case 1://World 1 Upgrade Price 
                    if (ilosc_uzyc_prestiz[1].iloscUzyc == 0)
                    {
                        Obiekt_controll.tanszeUlepszeniaPrestizWorld1 = 1;
                    }
                    else
                    {
                        Obiekt_controll.tanszeUlepszeniaPrestizWorld1 = Mathf.Pow(0.98f, ilosc_uzyc_prestiz[1].iloscUzyc);
                    }
                    break;
                case 2://World 2 Upgrade Price
                    if (ilosc_uzyc_prestiz[2].iloscUzyc == 0)
                    {
                        Obiekt_controll.tanszeUlepszeniaPrestizWorld2 = 1;
                    }
                    else
                    {
                        Obiekt_controll.tanszeUlepszeniaPrestizWorld2 = Mathf.Pow(0.98f, ilosc_uzyc_prestiz[2].iloscUzyc);
                    }
                    break;
                case 3: //World 3 Upgrade Price
                    if (ilosc_uzyc_prestiz[3].iloscUzyc == 0)
                    {
                        Obiekt_controll.tanszeUlepszeniaPrestizWorld3 = 1;
                    }
                    else
                    {
                        Obiekt_controll.tanszeUlepszeniaPrestizWorld3 = Mathf.Pow(0.98f, ilosc_uzyc_prestiz[3].iloscUzyc);
                    }
                    break;
                case 4://World 4 Upgrade Price
                    if (ilosc_uzyc_prestiz[4].iloscUzyc == 0)
                    {
                        Obiekt_controll.tanszeUlepszeniaPrestizWorld4 = 1;
                    }
                    else
                    {
                        Obiekt_controll.tanszeUlepszeniaPrestizWorld4 = Mathf.Pow(0.98f, ilosc_uzyc_prestiz[4].iloscUzyc);
                    }
                    break;
                case 5: //World 5 Upgrade Price
                    if (ilosc_uzyc_prestiz[5].iloscUzyc == 0)
                    {
                        Obiekt_controll.tanszeUlepszeniaPrestizWorld5 = 1;
                    }
                    else
                    {
                        Obiekt_controll.tanszeUlepszeniaPrestizWorld5 = Mathf.Pow(0.98f, ilosc_uzyc_prestiz[5].iloscUzyc);
                    }
                    break;
                case 6:
                    if (ilosc_uzyc_prestiz[6].iloscUzyc == 0)
                    {
                        Obiekt_controll.tanszeUlepszeniaPrestizBuildingB = 1;
                    }
                    else
                    {
                        Obiekt_controll.tanszeUlepszeniaPrestizBuildingB = Mathf.Pow(0.98f, ilosc_uzyc_prestiz[6].iloscUzyc);
                    }
                    break;
                case 7:
                    if (ilosc_uzyc_prestiz[7].iloscUzyc == 0)
                    {
                        Obiekt_controll.tanszeUlepszeniaPrestizBuildingC = 1;
                    }
                    else
                    {
                        Obiekt_controll.tanszeUlepszeniaPrestizBuildingC = Mathf.Pow(0.98f, ilosc_uzyc_prestiz[7].iloscUzyc);
                    }
                    break;
                case 8:
                    if (ilosc_uzyc_prestiz[8].iloscUzyc == 0)
                    {
                        Obiekt_controll.tanszeUlepszeniaPrestizBuildingD = 1;
                    }
                    else
                    {
                        Obiekt_controll.tanszeUlepszeniaPrestizBuildingD = Mathf.Pow(0.98f, ilosc_uzyc_prestiz[8].iloscUzyc);
                    }
                    break;
                case 9:
                    if (ilosc_uzyc_prestiz[9].iloscUzyc == 0)
                    {
                        Obiekt_controll.tanszeUlepszeniaPrestizBuildingE = 1;
                    }
                    else
                    {
                        Obiekt_controll.tanszeUlepszeniaPrestizBuildingE = Mathf.Pow(0.98f, ilosc_uzyc_prestiz[9].iloscUzyc);
                    }
                    break;
                // Linear bonus of 0.75 per level. For example, 2 levels give 1 + 0.75*2 = 2.5.
                case 10://Upgrade Amount Up
                    if (ilosc_uzyc_prestiz[10].iloscUzyc == 0)
                    {
                        Obiekt_controll.moneyAmountPrestiz = 1;
                    }
                    else
                    {
                        Obiekt_controll.moneyAmountPrestiz = 1 + (0.75f) * ilosc_uzyc_prestiz[10].iloscUzyc;
                    }
                    break;
                // Cases 11–19 add 0.5 per level to the earnings multiplier of one world or
                // building. For example, 4 levels give 3.0.
                case 11:
                    if (ilosc_uzyc_prestiz[11].iloscUzyc == 0)
                    {
                        Obiekt_controll.wiecejZarobkuKraina1 = 1;
                    }
                    else
                    {
                        Obiekt_controll.wiecejZarobkuKraina1 = 1 + (0.5f) * ilosc_uzyc_prestiz[11].iloscUzyc;
                    }
                    break;
                case 12:
                    if (ilosc_uzyc_prestiz[12].iloscUzyc == 0)
                    {
                        Obiekt_controll.wiecejZarobkuKraina2 = 1;
                    }
                    else
                    {
                        Obiekt_controll.wiecejZarobkuKraina2 = 1 + (0.5f) * ilosc_uzyc_prestiz[12].iloscUzyc;
                    }
                    break;
                case 13:
                    if (ilosc_uzyc_prestiz[13].iloscUzyc == 0)
                    {
                        Obiekt_controll.wiecejZarobkuKraina3 = 1;
                    }
                    else
                    {
                        Obiekt_controll.wiecejZarobkuKraina3 = 1 + (0.5f) * ilosc_uzyc_prestiz[13].iloscUzyc;
                    }
                    break;
                case 14:
                    if (ilosc_uzyc_prestiz[14].iloscUzyc == 0)
                    {
                        Obiekt_controll.wiecejZarobkuKraina4 = 1;
                    }
                    else
                    {
                        Obiekt_controll.wiecejZarobkuKraina4 = 1 + (0.5f) * ilosc_uzyc_prestiz[14].iloscUzyc;
                    }
                    break;
                case 15:
                    if (ilosc_uzyc_prestiz[15].iloscUzyc == 0)
                    {
                        Obiekt_controll.wiecejZarobkuKraina5 = 1;
                    }
                    else
                    {
                        Obiekt_controll.wiecejZarobkuKraina5 = 1 + (0.5f) * ilosc_uzyc_prestiz[15].iloscUzyc;
                    }
                    break;
                case 16:
                    if (ilosc_uzyc_prestiz[16].iloscUzyc == 0)
                    {
                        Obiekt_controll.wiecejZarobkuBudynekB = 1;
                    }
                    else
                    {
                        Obiekt_controll.wiecejZarobkuBudynekB = 1 + (0.5f) * ilosc_uzyc_prestiz[16].iloscUzyc;
                    }
                    break;
                case 17:
                    if (ilosc_uzyc_prestiz[17].iloscUzyc == 0)
                    {
                        Obiekt_controll.wiecejZarobkuBudynekC = 1;
                    }
                    else
                    {
                        Obiekt_controll.wiecejZarobkuBudynekC = 1 + (0.5f) * ilosc_uzyc_prestiz[17].iloscUzyc;
                    }
                    break;
                case 18:
                    if (ilosc_uzyc_prestiz[18].iloscUzyc == 0)
                    {
                        Obiekt_controll.wiecejZarobkuBudynekD = 1;
                    }
                    else
                    {
                        Obiekt_controll.wiecejZarobkuBudynekD = 1 + (0.5f) * ilosc_uzyc_prestiz[18].iloscUzyc;
                    }
                    break;
                case 19:
                    if (ilosc_uzyc_prestiz[19].iloscUzyc == 0)
                    {
                        Obiekt_controll.wiecejZarobkuBudynekE = 1;
                    }
                    else
                    {
                        Obiekt_controll.wiecejZarobkuBudynekE = 1 + (0.5f) * ilosc_uzyc_prestiz[19].iloscUzyc;
                    }
                    break;
                // Cases 20–25 add 0.2 per level to the TapController multipliers. For example, 5
                // levels give 2.0.
                case 20:
                    if (ilosc_uzyc_prestiz[20].iloscUzyc == 0)
                    {
                        TapController.wiekszeTapowaniePrestiz = 1;
                    }
                    else
                    {
                        TapController.wiekszeTapowaniePrestiz = 1 + (0.2f) * ilosc_uzyc_prestiz[20].iloscUzyc;
                    }
                    break;
                case 21:
                    if (ilosc_uzyc_prestiz[21].iloscUzyc == 0)
                    {
                        TapController.wiekszeTapowaniePrestizWorld1 = 1;
                    }
                    else
                    {
                        TapController.wiekszeTapowaniePrestizWorld1 = 1 + (0.2f) * ilosc_uzyc_prestiz[21].iloscUzyc;
                    }
                    break;
                case 22:
                    if (ilosc_uzyc_prestiz[22].iloscUzyc == 0)
                    {
                        TapController.wiekszeTapowaniePrestizWorld2 = 1;
                    }
                    else
                    {
                        TapController.wiekszeTapowaniePrestizWorld2 = 1 + (0.2f) * ilosc_uzyc_prestiz[22].iloscUzyc;
                    }
                    break;
                case 23:
                    if (ilosc_uzyc_prestiz[23].iloscUzyc == 0)
                    {
                        TapController.wiekszeTapowaniePrestizWorld3 = 1;
                    }
                    else
                    {
                        TapController.wiekszeTapowaniePrestizWorld3 = 1 + (0.2f) * ilosc_uzyc_prestiz[23].iloscUzyc;
                    }
                    break;
                case 24:
                    if (ilosc_uzyc_prestiz[24].iloscUzyc == 0)
                    {
                        TapController.wiekszeTapowaniePrestizWorld4 = 1;
                    }
                    else
                    {
                        TapController.wiekszeTapowaniePrestizWorld4 = 1 + (0.2f) * ilosc_uzyc_prestiz[24].iloscUzyc;
                    }
                    break;
                case 25:
                    if (ilosc_uzyc_prestiz[25].iloscUzyc == 0)
                    {
                        TapController.wiekszeTapowaniePrestizWorld5 = 1;
                    }
                    else
                    {
                        TapController.wiekszeTapowaniePrestizWorld5 = 1 + (0.2f) * ilosc_uzyc_prestiz[25].iloscUzyc;
                    }
                    break;
                // Cases 26–35 multiply by 0.9 per level. For example, 2 levels give 0.81.
                case 26://Upgrade Timer Faster
                    if (ilosc_uzyc_prestiz[26].iloscUzyc == 0)
                    {
                        Obiekt_controll.fasterEarningsFromPrestigeBonus = 1;
                    }
                    else
                    {
                        Obiekt_controll.fasterEarningsFromPrestigeBonus = Mathf.Pow(0.9f, ilosc_uzyc_prestiz[26].iloscUzyc);
                    }
                    break;
                case 27://World 1
                    if (ilosc_uzyc_prestiz[27].iloscUzyc == 0)
                    {
                        Obiekt_controll.fasterEarningsFromPrestigeBonusWorld1 = 1;
                    }
                    else
                    {
                        Obiekt_controll.fasterEarningsFromPrestigeBonusWorld1 = Mathf.Pow(0.9f, ilosc_uzyc_prestiz[27].iloscUzyc);
                    }
                    break;
                case 28://World 2
                    if (ilosc_uzyc_prestiz[28].iloscUzyc == 0)
                    {
                        Obiekt_controll.fasterEarningsFromPrestigeBonusWorld2 = 1;
                    }
                    else
                    {
                        Obiekt_controll.fasterEarningsFromPrestigeBonusWorld2 = Mathf.Pow(0.9f, ilosc_uzyc_prestiz[28].iloscUzyc);
                    }
                    break;
                case 29://World 3
                    if (ilosc_uzyc_prestiz[29].iloscUzyc == 0)
                    {
                        Obiekt_controll.fasterEarningsFromPrestigeBonusWorld3 = 1;
                    }
                    else
                    {
                        Obiekt_controll.fasterEarningsFromPrestigeBonusWorld3 = Mathf.Pow(0.9f, ilosc_uzyc_prestiz[29].iloscUzyc);
                    }
                    break;
                case 30://World 4
                    if (ilosc_uzyc_prestiz[30].iloscUzyc == 0)
                    {
                        Obiekt_controll.fasterEarningsFromPrestigeBonusWorld4 = 1;
                    }
                    else
                    {
                        Obiekt_controll.fasterEarningsFromPrestigeBonusWorld4 = Mathf.Pow(0.9f, ilosc_uzyc_prestiz[30].iloscUzyc);
                    }
                    break;
                case 31://World 5
                    if (ilosc_uzyc_prestiz[31].iloscUzyc == 0)
                    {
                        Obiekt_controll.fasterEarningsFromPrestigeBonusWorld5 = 1;
                    }
                    else
                    {
                        Obiekt_controll.fasterEarningsFromPrestigeBonusWorld5 = Mathf.Pow(0.9f, ilosc_uzyc_prestiz[31].iloscUzyc);
                    }
                    break;
                case 32:
                    if (ilosc_uzyc_prestiz[32].iloscUzyc == 0)
                    {
                        Obiekt_controll.fasterEarningsFromPrestigeBonusBuildingB = 1;
                    }
                    else
                    {
                        Obiekt_controll.fasterEarningsFromPrestigeBonusBuildingB = Mathf.Pow(0.9f, ilosc_uzyc_prestiz[32].iloscUzyc);
                    }
                    break;
                case 33:
                    if (ilosc_uzyc_prestiz[33].iloscUzyc == 0)
                    {
                        Obiekt_controll.fasterEarningsFromPrestigeBonusBuildingC = 1;
                    }
                    else
                    {
                        Obiekt_controll.fasterEarningsFromPrestigeBonusBuildingC = Mathf.Pow(0.9f, ilosc_uzyc_prestiz[33].iloscUzyc);
                    }
                    break;
                case 34:
                    if (ilosc_uzyc_prestiz[34].iloscUzyc == 0)
                    {
                        Obiekt_controll.fasterEarningsFromPrestigeBonusBuildingD = 1;
                    }
                    else
                    {
                        Obiekt_controll.fasterEarningsFromPrestigeBonusBuildingD = Mathf.Pow(0.9f, ilosc_uzyc_prestiz[34].iloscUzyc);
                    }
                    break;
                case 35:
                    if (ilosc_uzyc_prestiz[35].iloscUzyc == 0)
                    {
                        Obiekt_controll.fasterEarningsFromPrestigeBonusBuildingE = 1;
                    }
                    else
                    {
                        Obiekt_controll.fasterEarningsFromPrestigeBonusBuildingE = Mathf.Pow(0.9f, ilosc_uzyc_prestiz[35].iloscUzyc);
                    }
                    break;
            }

        }
        // Runs only after every multiplier above is set, so each refresh sees the complete new set
        // of bonuses.
        CheckForTimeUpdate();
        UpdateTap();
        CheckForMoney();
        CheckForUpgrade();
    }

    /// <summary>
    /// Keeps the first instance. Any later duplicate destroys its whole GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null) instance = this;
        else if (instance != null)
        {
            Destroy(gameObject);
        }
    }
    void Start()
    {
        // On first launch the player gets 1 prestige point, and it is counted in both the
        // spendable and permanent totals.
        if (SaveGame.IsFirstLaunch())
        {
            firstPrestige = true;
            maxPrestigePoints += 1;
            GM.instance.posiadanePrestize += 1;
        }

        anim = PrestizPopUp.GetComponent<Animator>();
        // Builds the index-aligned component list that KupPrestiz and UpdatePrestiz index by
        // position. Since the list is initialized empty, a second call would append duplicates.
        for (int i = 0; i < prestiz.Count; i++)
        {
            ilosc_uzyc_prestiz.Add(prestiz[i].GetComponent<Prestiz>());
        }

        // Applies the saved upgrade levels at startup, 0.4 s after Start.
        StartCoroutine(UpdatePrestiz());

    }

    /// <summary>
    /// Sends a trigger to the prestige icon's Animator and shows or hides its particle object.
    /// </summary>
    void SetAnimPrestiz(string trigger, bool activeState)
    {
        prestizAnimIcon.SetTrigger(trigger);
        particleAnimIcon.SetActive(activeState);
    }

    /// <summary>
    /// OnGUI can run several times per frame, so the money label's text is used as a cheap change
    /// check and the big-number math runs only when the text changes.
    /// </summary>
    void OnGUI()
    {
        string tmpMyString = GM.instance.MoneyShowText.text;
        if (myString != tmpMyString)
        {
            myString = tmpMyString;
            prestigeMoneyAll = GM.instance.zarobionaKasa;

            // Money earned since the last prestige. Before the first prestige moneyWhilePrestige
            // has not been set by the code shown here, so this follows the lifetime total.
            tmpMoneyPrestige = prestigeMoneyAll - moneyWhilePrestige;

            // The icon only moves to Active here. It returns to Inactive only when PopUp opens the
            // popup.
            if (firstPrestige)
            {
                // First prestige unlocks at 10 base points, the same threshold CountPrestige uses.
                if (GetPointsEarnedForMoneyAmount(prestigeMoneyAll) >= 10)
                {
                    prestizActive = true;
                    SetAnimPrestiz("Active", true);
                }
            }
            else if (GM.instance.zarobionaKasa >= GetTotalMoneyNeededForNPoints(prestigePointsEarned + 1))
            {
                // Later prestiges unlock once lifetime money reaches the total for one more point
                // than already cashed in.
                prestizActive = true;
                SetAnimPrestiz("Active", true);
            }
        }
    }

    class Constants
    {

    }
}

/// <summary>
/// ScrollRect whose drag handlers are emptied and never call the base versions, so pointer drags do
/// not move the content.
/// </summary>
class PreventScrollDrag : ScrollRect
{
    public override void OnBeginDrag(PointerEventData eventData)
    {

    }

    public override void OnDrag(PointerEventData eventData)
    {

    }

    public override void OnEndDrag(PointerEventData eventData)
    {

    }
}
