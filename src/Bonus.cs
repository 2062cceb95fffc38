/*
 * Runs one purchasable bonus. Each purchase spends crystals through GM, reports the new count to
 * BonusController and AnalyticsController, and raises the price by multiplier until ilosc
 * purchases are used up. Start caches the UI components; one second later InitializeBonus applies
 * the saved iloscUzytych. A coroutine keeps the buy button's interactable state in step with the
 * crystal balance while the bonus panel is open. The three instant-money methods pay out a number
 * of seconds of current income, at prices read from other Bonus components in
 * BonusController.instance.bonus.
 */
using UnityEngine.UI;
using UnityEngine;
using ScottGarland;
using TMPro;
using I2.Loc;
using System.Collections;

public class Bonus : MonoBehaviour
{
    public int cena;
    public float multiplier;
    public int ilosc;
    public float iloscUzytych;
    public float procent;
    public GameObject count;
    public GameObject kup;
    public GameObject opisBonus;
    public GameObject iloscBonus;
    public Animator anim;
    private Text ile_procent_text;
    private TextMeshProUGUI kup_text;
    private Text ilosc_text;
    private Button kup_button;
    public int descriptionId;
    /// <summary>
    /// Nine slots, one per descriptionId from 0 to 8, in the same order as descAnalytics.
    /// </summary>
    private string[] descriptions = new string[9];
    private string[] descAnalytics = { "Bonus_building_earnings", "Bonus_more_Tap_money", "Bonus_more_money_from_crates", "Bonus_more_crystals_from_crates", "Bonus_rare_cards_from_crates", "Bonus_more_prestige_points", "Bonus_lower_building_upgrades_prices", "Bonus_lower_unlock_world_prices", "Bonus_chance_for_crystals" };
    public TextMeshProUGUI instantMoney;


    /// <summary>
    /// Sends the event only while RemindersController's promoShow flag is set.
    /// </summary>
    public void buyPromoBonus(string eventName)
    {
        if (RemindersController.instance.promoShow)
        {
            AnalyticsController.PromoBonusEvent(eventName);
        }
    }

    /// <summary>
    /// Charges the current cena and then raises it, so cena 10 with multiplier 1.5 becomes 15. Once
    /// iloscUzytych reaches ilosc the buy button object is hidden. descriptionId indexes
    /// descAnalytics and must be between 0 and 8.
    /// </summary>
    public void Kup()                                                           //  Покупка бонуса в окне покупки бонусов
    {
        iloscUzytych += 1;
        GM.instance.SubtractCrystals(cena);
        anim.SetTrigger("Bonus1");
        BonusController.instance.Bonus_add(iloscUzytych, gameObject.name);
        if (ilosc == iloscUzytych)
        {
            kup.gameObject.SetActive(false);
        }
        else
        {
            kup_button.interactable = GM.instance.AllCrystals >= cena;
        }
        ShowBonusCount(iloscUzytych, procent);
        cena = (int)Mathf.Round(cena * multiplier);
        kup_text.text = cena.ToString();
        kup_button.interactable = GM.instance.AllCrystals >= cena;
        ShowBonusCount(iloscUzytych, procent);
        AnalyticsController.BonusBoughtEvent(descAnalytics[descriptionId], (int)iloscUzytych);
    }
    public void NatychmiastowaKasaMin()
    {
        // Prices come from entries 8, 9 and 10 of BonusController.instance.bonus, so that list
        // needs at least eleven entries, each carrying a Bonus.
        int price = BonusController.instance.bonus[8].GetComponent<Bonus>().cena;
        InstantMoney(60, price);
        AnalyticsController.BonusBoughtEvent("Instant_money_min", 0);
    }
    public void NatychmiastowaKasaMiddle()
    {
        int price = BonusController.instance.bonus[9].GetComponent<Bonus>().cena;
        InstantMoney(1200, price);
        AnalyticsController.BonusBoughtEvent("Instant_money_middle", 0);
    }
    public void NatychmiastowaKasaLarge()
    {
        int price = BonusController.instance.bonus[10].GetComponent<Bonus>().cena;
        InstantMoney(3600, price);
        AnalyticsController.BonusBoughtEvent("Instant_money_large", 0);
    }
    private void InstantMoney(int numberOfSeconds, int price)
    {
        // The payout is numberOfSeconds times GM's current money per second: 60 seconds at 1000
        // per second gives 60000. The interactable check afterwards compares against this
        // component's own cena.
        BigInteger instantMoneyNumber = (BigInteger)numberOfSeconds * GM.instance.CurrentMoneyPerSec();
        GM.instance.AddMoney(instantMoneyNumber);
        instantMoney.text = GM.instance.BigNumbers(instantMoneyNumber, 6, "$");
        instantMoney.GetComponent<Animator>().Play(0);
        GM.instance.SubtractCrystals(price);
        kup_button.interactable = GM.instance.AllCrystals >= cena;
    }
    public void ShowBonusCount(float ilosc_u, float procent)
    {
        // Bonus7 and Bonus8 show a minus sign. With 3 used at procent 5 and ilosc 10, the texts
        // read "-15%" and "3/10".
        if (name == "Bonus7" || name == "Bonus8")
        {
            ile_procent_text.text = "-" + ilosc_u * procent + "%";
        }
        else
        {
            ile_procent_text.text = ilosc_u * procent + "%";
        }
        ilosc_text.text = ilosc_u + "/" + ilosc;
    }

    private void InitializeBonus()
    {
        BonusController.instance.Bonus_add(iloscUzytych, gameObject.name);
        ShowBonusCount(iloscUzytych, procent);
        // Multiplying by multiplier to the power iloscUzytych gives the current price only while
        // cena still holds the starting price. A base of 10, multiplier 1.5 and two used gives
        // Mathf.Round(22.5) = 22, because Mathf.Round sends halves to the even number.
        cena = (int)Mathf.Round(cena * Mathf.Pow(multiplier, iloscUzytych));
        kup_text.text = cena.ToString();
        if (ilosc == iloscUzytych)
        {
            kup.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Waits one second first. If purchases remain, it polls every 0.1 s for the life of the
    /// component, updating the button only while BonusController's panel is open; once all
    /// purchases are used the inner loop stops and the outer loop just idles. If nothing is left at
    /// start, the button is hidden and the coroutine ends.
    /// </summary>
    IEnumerator CheckButtonInteractivity()
    {
        yield return new WaitForSeconds(1f);
        if (iloscUzytych < ilosc)
        {
            while (true)
            {
                while (iloscUzytych != ilosc && BonusController.instance.opened)
                {
                    kup_button.interactable = GM.instance.AllCrystals >= cena;
                    yield return new WaitForSeconds(0.1f);
                }
                yield return new WaitForSeconds(0.1f);
            }
        }
        else
        {
            kup_button.gameObject.SetActive(false);
        }
    }

    private void Start()
    {
        ile_procent_text = count.GetComponent<Text>();
        kup_text = kup.GetComponentInChildren<TextMeshProUGUI>();
        kup_text.text = cena.ToString();
        kup_button = kup.GetComponent<Button>();
        ilosc_text = iloscBonus.GetComponent<Text>();

        // Invoke finds the method by its name string, so renaming InitializeBonus without changing
        // this string stops the delayed call without any error.
        Invoke("InitializeBonus", 1);

        UpdateLocalize();
        StartCoroutine(CheckButtonInteractivity());
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the localization event from
        // reaching a disabled component.
        LocalizationManager.OnLocalizeEvent += OnLocalizeBonus;
    }

    void OnDisable()
    {
        LocalizationManager.OnLocalizeEvent -= OnLocalizeBonus;
    }

    void OnLocalizeBonus()
    {
        UpdateLocalize();
    }

    void UpdateLocalize()
    {
        descriptions[0] = ScriptLocalization.Bonus_building_earnings;
        descriptions[1] = ScriptLocalization.Bonus_more_Tap_money;
        descriptions[2] = ScriptLocalization.Bonus_more_money_from_crates;
        descriptions[3] = ScriptLocalization.Bonus_more_crystals_from_crates;
        descriptions[4] = ScriptLocalization.Bonus_rare_cards_from_crates;
        descriptions[5] = ScriptLocalization.Bonus_more_prestige_points;
        descriptions[6] = ScriptLocalization.Bonus_lower_building_upgrades_prices;
        descriptions[7] = ScriptLocalization.Bonus_lower_unlock_world_prices;
        descriptions[8] = ScriptLocalization.Bonus_chance_for_crystals;

        // -1 means no description. Any other id outside 0 to 8 leaves the text as it was.
        if (descriptionId != -1)
        {
            if (descriptionId >= 0 && descriptionId < 9)
            {
                opisBonus.GetComponent<TextMeshProUGUI>().text = procent + "% " + descriptions[descriptionId];
            }
        }
    }
}
