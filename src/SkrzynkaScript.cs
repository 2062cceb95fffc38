/*
 * One crate type: it holds how many are owned, the price and the reward ranges, and it buys with
 * crystals. When a crate is opened it rolls money, possibly crystals and possibly a card, and
 * shows each in the reward panel. Start writes the chances and ranges into labels and starts
 * CheckCount, which refreshes the count and price labels every second. After SkrzynieController's
 * pop-up sets popUp, CheckCount also rechecks the buy button once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ScottGarland;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class SkrzynkaScript : MonoBehaviour
{
    public static SkrzynkaScript instance { get; private set; }

    /// <summary>
    /// Owned, unopened crates: raised by purchases and free claims, lowered by SkrzynkaTap after an
    /// opening.
    /// </summary>
    public int count;
    public int crateCount;
    public int openedCrateCount;
    private int oldCount;
    public int price;
    
    public TextMeshProUGUI moneyRewardText;
    public TextMeshProUGUI crystalsRewardText;
    public GameObject crystalsReward;
    public GameObject cardReward;
    public Image cardRewardImage; 
    public TextMeshProUGUI opisKarty;

    /// <summary>
    /// Range in minutes of income; both bounds are inclusive when rolled.
    /// </summary>
    public int money_MIN_min;
    public int money_MAX_min;

    /// <summary>
    /// Chances are probabilities from 0 to 1; labels show them times 100, so 0.25 appears as "25%".
    /// </summary>
    public float krysztal_chance;
    public int krysztal_min;
    public int krysztal_max;

    public float karta_chance;
    public int karta_gwazdki_min;
    public int karta_gwazdki_max;
    
    public Text count_text;
    public TextMeshProUGUI count2_text;
    public Text chance_money_text;
    public Text range_money_text;

    public Text chance_krysztal_text;
    public Text range_krysztal_text;

    public Text chance_karta_text;
    public Text range_karta_text;

    public Text price_text;

    public Button kup;

    private bool loaded;
    public bool active;
    public bool popUp;

    public Image worldIcon;
    public Image buildingIcon;

    private SkrzynkaTap skrzyneczka;
    
    public Animator buyAnim;

    /// <summary>
    /// Crystals are not checked here; affordability is enforced by keeping kup non-interactable. id
    /// indexes crateNames, so it must be 0 to 2.
    /// </summary>
    public void KupSkrzynke(int id)
    {
        count++;
        crateCount++;
        GM.instance.SubtractCrystals(price);
        count_text.text = count + " x";
        count2_text.text = "x" + count;
        SkrzynieController.instance.CheckBuyInteractable();
        buyAnim.Play(0);

        AnalyticsController.CrateBuyEvent(SkrzynieController.instance.crateNames[id], crateCount);
    }

    public void OpenSkrzynka(int id)
    {
        AnalyticsController.CrateOpenEvent(SkrzynieController.instance.crateNames[id], openedCrateCount);
        // Opening during the tutorial gives fixed rewards: 1000 money, 15 crystals and card 0.
        if (TutorialScript.instance.tutorial)
        {
            
            GM.instance.AddMoney(1000);
            moneyRewardText.text = GM.instance.BigNumbers(1000, 6, "$");

            //Krysztaly
            var krysztal = 15;
            GM.instance.AddCrystals(krysztal);
            crystalsReward.SetActive(true);
            crystalsRewardText.text = krysztal.ToString();

            //Karta
            KartyController.instance.GetCard(0);

            cardReward.SetActive(true);
            cardRewardImage.sprite = GM.instance.cardsIcons[GM.instance.lastAddCard];
            opisKarty.text = KartyController.instance.GetCardDescription(GM.instance.lastAddCard);

            KartyController.instance.GetCardIcons(GM.instance.lastAddCard, worldIcon, buildingIcon);
            
            if (TutorialScript.instance.tutorial)
            {
                EventManager.TriggerEvent("brakeTutorial5Stop");
            }
        }
        else
        {
            //Coins
            var ileCoins = Random.Range(money_MIN_min, money_MAX_min + 1);
            // ileCoins is rolled with both bounds included; with zero income the reward is a flat
            // 200.
            if (GM.instance.moneyPerSec == 0)
            {
                GM.instance.AddMoney(200);
                moneyRewardText.text = GM.instance.BigNumbers(200, 6, "$");
            }
            else
            {
                // Base is ileCoins minutes of income, so 5 per second over 3 minutes is 900, then
                // passed with moreGold through BigPercentFromNumber.
                var wynik = BigMath.BigPercentFromNumber(GM.instance.moneyPerSec * (ileCoins * 60), BonusController.instance.moreGold);

                GM.instance.AddMoney(wynik);
                moneyRewardText.text =
                    GM.instance.BigNumbers(wynik, 6, "$");
            }
            
            //Krysztaly
            float crystalRoll = Random.value;
            // The amount is rolled even when the chance check fails.
            var ileCrystals = Random.Range(krysztal_min, krysztal_max + 1);
            if (crystalRoll <= krysztal_chance)
            {
                // Scaled by moreCrystals and truncated: 7 crystals at 1.5 gives 10, not 11.
                GM.instance.AddCrystals((int) (ileCrystals * BonusController.instance.moreCrystals));
                crystalsReward.SetActive(true);
                crystalsRewardText.text = ((int) (ileCrystals * BonusController.instance.moreCrystals)).ToString();
                AnalyticsController.CrystalsGainEvent("Chest", (int) (ileCrystals * BonusController.instance.moreCrystals));
            }
            else
            {
                crystalsReward.SetActive(false);
            }
            
            //Karta
            float cardRoll = Random.value;
            
            if(cardRoll <= karta_chance)
            {
                // Tiers are tested from quality 4 down and the first threshold at or above the
                // roll wins: with cardChance4 0.05 and cardChance3 0.2, a roll of 0.1 gives
                // quality 3. Qualities 4 and 3 also set GM.special.
                float qualityRoll = Random.value;
                
                if (qualityRoll <= BonusController.instance.cardChance4)
                {
                    KartyController.instance.GetCardQualityRandom(4);
                    GM.instance.special = true;
                    KartyController.instance.CardCounter(4);
                }
                else if (qualityRoll <= BonusController.instance.cardChance3)
                {
                    KartyController.instance.GetCardQualityRandom(3);
                    GM.instance.special = true;
                    
                    KartyController.instance.CardCounter(3);
                }
                else if (qualityRoll <= BonusController.instance.cardChance2)
                {
                    KartyController.instance.GetCardQualityRandom(2);
                    KartyController.instance.CardCounter(2);
                }
                else
                {
                    KartyController.instance.GetCardQualityRandom(1);
                    KartyController.instance.CardCounter(1);
                }
                
                cardReward.SetActive(true);
                // The panel's icon, description and world and building icons are all read from
                // GM.instance.lastAddCard.
                cardRewardImage.sprite = GM.instance.cardsIcons[GM.instance.lastAddCard];
                opisKarty.text = KartyController.instance.GetCardDescription(GM.instance.lastAddCard);
                
                KartyController.instance.GetCardIcons(GM.instance.lastAddCard, worldIcon, buildingIcon);
            }
            else
            {
                cardReward.SetActive(false);
            }
            
                    
        }
        // Counted for every opening, tutorial or not.
        GM.instance.ileSkrzynek++;
    }
    
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(CheckCount());
        chance_money_text.text = "100%";
        chance_krysztal_text.text = krysztal_chance * 100 + "%";
        chance_karta_text.text = karta_chance * 100 + "%";
        

        range_money_text.text = money_MIN_min + " - " + money_MAX_min + " m";
        range_krysztal_text.text = krysztal_min + " - " + krysztal_max;
        range_karta_text.text = karta_gwazdki_min + " - " + karta_gwazdki_max;
    }

    /// <summary>
    /// Loops for the object's lifetime, refreshing the labels every second.
    /// </summary>
    private IEnumerator CheckCount()
    {
        while (true)
        {
            count_text.text = count + " x";
            count2_text.text = "x" + count;
            price_text.text = price.ToString();
            yield return new WaitForSeconds(1f);
            CheckPopUp();
        }
    }
    

    /// <summary>
    /// popUp is cleared after one check, so the button is rechecked once each time the pop-up
    /// opens.
    /// </summary>
    private void CheckPopUp()
    {
        if (popUp)
        {
            kup.interactable = GM.instance.AllCrystals >= price;
            popUp = false;
        }
    }
}
