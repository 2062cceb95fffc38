/*
 * A crate purchase with two price tiers: each Nagroda method spends crystals, stores
 * "NagrodaZabrana" in PlayerPrefs, rolls one reward, writes it into the reward pop-up and counts
 * one more crate in GM. Update enables each buy button only while crystals cover its price.
 */
using UnityEngine;
using UnityEngine.UI;

public class Skrzynka : MonoBehaviour
{
    public Text NagrodaText1;
    public GameObject NagrodaPopUp;
    public Button Skrzynka1;
    public Button Skrzynka2;

    public int ileZlota1;
    public int ileZlota2;
    public int ileKryszalow;

    public int ileZlota1Drozsza;
    public int ileZlota2Drozsza;
    public int ileKryszalowDrozsza;

    /// <summary>
    /// Static multipliers shared by all instances. Amounts are multiplied and then rounded, so 150
    /// gold with 1.5 gives 225.
    /// </summary>
    public static float wiecejZlota = 1;
    public static float wiecejKrysztalow = 1;

    public int cena1 = 10;
    public int cena2 = 10;

    public void Nagroda1()
    {
        GM.instance.SubtractCrystals(cena1);
        PlayerPrefs.SetString("NagrodaZabrana", "tak");
        // Random.value lies in 0 to 1: below 0.45 gives the first gold amount (about 45%), below
        // 0.75 the second (30%), below 0.9 crystals (15%), and the rest a card (10%).
        float los = Random.value;

        if (los < 0.45f)
        {
            int zloto = (int) Mathf.Round(ileZlota1 * wiecejZlota);
            NagrodaText1.text = "Otrzymałeś: \n" + zloto + " $";
            GM.instance.AddMoney(zloto);
        }
        else if (los < 0.75f)
        {
            int zloto = (int) Mathf.Round(ileZlota2 * wiecejZlota);
            NagrodaText1.text = "Otrzymałeś: \n" + zloto + " $";
            GM.instance.AddMoney(zloto);
        }
        else if (los < 0.9f)
        {
            int krysztaly = (int) Mathf.Round(ileKryszalow * wiecejKrysztalow);
            NagrodaText1.text = "Otrzymałeś: \n" + krysztaly + " AD";
            GM.instance.AddCrystals(krysztaly);
        }
        else
        {
            // The integer Random.Range excludes its maximum, so idKarty is 1 to 28. The card whose
            // id matches is added, stored in idKartOtrzymanych and named in the text; if none
            // matches, nothing is added and the text keeps its previous value.
            int idKarty = Random.Range(1, 29);
            KartaContainer karty = KartaContainer.Load("Karty");
            foreach (Card karta in karty.cards_)
            {
                if (karta.id == idKarty)
                {
                    KartyController.instance.AddKarta(idKarty);
                    NagrodaText1.text = "Otrzymałeś: \nKARTE\n" + karta.name + "Quality: " + karta.quality;
                    SaveLoad.instance.idKartOtrzymanych.Add(karta.id);
                }
            }
        }

        NagrodaPopUp.SetActive(true);
        GM.instance.ileSkrzynek++;
    }

    /// <summary>
    /// Works the same as Nagroda1, but it charges cena2 and uses the Drozsza amounts.
    /// </summary>
    public void Nagroda2()
    {
        GM.instance.SubtractCrystals(cena2);
        PlayerPrefs.SetString("NagrodaZabrana", "tak");
        float los = Random.value;

        if (los < 0.45f)
        {
            int zloto = (int) Mathf.Round(ileZlota1Drozsza * wiecejZlota);
            NagrodaText1.text = "Otrzymałeś: \n" + zloto + " $";
            GM.instance.AddMoney(zloto);
        }
        else if (los < 0.75f)
        {
            int zloto = (int) Mathf.Round(ileZlota2Drozsza * wiecejZlota);
            NagrodaText1.text = "Otrzymałeś: \n" + zloto + " $";
            GM.instance.AddMoney(zloto);
        }
        else if (los < 0.9f)
        {
            int krysztaly = (int) Mathf.Round(ileKryszalowDrozsza * wiecejKrysztalow);
            NagrodaText1.text = "Otrzymałeś: \n" + krysztaly + " AD";
            GM.instance.AddCrystals(krysztaly);
        }
        else
        {
            int idKarty = Random.Range(1, 29);
            KartaContainer karty = KartaContainer.Load("Karty");
            foreach (Card karta in karty.cards_)
            {
                if (karta.id == idKarty)
                {
                    KartyController.instance.AddKarta(idKarty);
                    NagrodaText1.text = "Otrzymałeś: \nKARTE\n" + karta.name + "Quality: " + karta.quality;
                    SaveLoad.instance.idKartOtrzymanych.Add(karta.id);
                }
            }
        }

        NagrodaPopUp.SetActive(true);
        GM.instance.ileSkrzynek++;
    }

    public void ZamknijPopUp()
    {
        NagrodaPopUp.SetActive(false);
    }

    void Update()
    {
        int krysztaly = GM.instance.AllCrystals;
        // Checked every frame, and a price equal to the crystal count is treated as affordable.
        Skrzynka1.interactable = cena1 <= krysztaly;
        Skrzynka2.interactable = cena2 <= krysztaly;
    }
}
