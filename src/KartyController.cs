using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton of the cards: gives cards from the data file Resources/Karty.xml, keeps the card objects of
/// the cards panel list and of the three slots, and pushes the slotted cards' bonuses (the arrays that
/// each SlotController fills) into the buildings and the tap spots.
/// </summary>
public class KartyController : MonoBehaviour
{
    public static KartyController instance;

    private const string CARD_CHEAP_MILESTONE_UPGRADES = "Tańsze ulepszenie milestone";
    private const string LOCALIZE_TERM = "Card_Description_";

    /// <summary>
    /// A card of the list: Image, BoxCollider2D, KartaDane, TouchDrag (CanvasGroup and DragHandler for
    /// the drag slots).
    /// </summary>
    public GameObject kartaPrefab;
    /// <summary>
    /// Parent of the card objects: the content of the cards panel's list.
    /// </summary>
    public Transform kartyLista;
    public List<GameObject> karty = new List<GameObject>();

    public GameObject[] Slots;
    /// <summary>
    /// The card object in each slot (hidden from the list while there); null for an empty slot.
    /// </summary>
    public GameObject[] cardsInSlots = new GameObject[3];
    /// <summary>
    /// The ids of the slotted cards as saved; -1 for an empty slot.
    /// </summary>
    public int cardIdInSlot1 = -1;
    public int cardIdInSlot2 = -1;
    public int cardIdInSlot3 = -1;
    public GameObject selectedCard;
    public int selectedSlot = -1;
    public bool opened = false;

    public Sprite[] worldIcons;
    public Sprite[] buildingIcons;
    public Sprite[] buildingMilestoneIcons;
    /// <summary>
    /// obiektType to the index of its icon in buildingIcons and buildingMilestoneIcons; "A" is the tap.
    /// </summary>
    public Dictionary<string, int> buildings = new Dictionary<string, int>();

    private KartaContainer dane;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        dane = KartaContainer.Load("Karty");
        // No card is picked when the scene starts.
        selectedCard = null;
        selectedSlot = -1;
        buildings["A"] = 0;
        buildings["B"] = 1;
        buildings["C"] = 2;
        buildings["D"] = 3;
        buildings["E"] = 4;
    }

    void Start()
    {
        StartCoroutine(WczytajKarty());
        StartCoroutine(OdswiezKarty());
    }

    private Card ZnajdzKarte(int id)
    {
        foreach (Card karta in dane.cards_)
        {
            if (karta.id == id)
            {
                return karta;
            }
        }
        return null;
    }

    /// <summary>
    /// Once SaveLoad has loaded, makes the card objects of the saved cards (those not made yet) and puts
    /// the saved slot cards back in their slots.
    /// </summary>
    IEnumerator WczytajKarty()
    {
        while (!SaveLoad.instance.loaded)
        {
            yield return null;
        }
        List<int> zrobione = new List<int>();
        foreach (GameObject karta in karty)
        {
            zrobione.Add(karta.GetComponent<KartaDane>().id);
        }
        foreach (int id in SaveLoad.instance.idKartOtrzymanych)
        {
            if (!zrobione.Remove(id))
            {
                AddKarta(id);
            }
        }
        int[] idWSlotach = { cardIdInSlot1, cardIdInSlot2, cardIdInSlot3 };
        for (int slot = 0; slot < idWSlotach.Length; slot++)
        {
            if (idWSlotach[slot] < 0 || cardsInSlots[slot] != null)
            {
                continue;
            }
            foreach (GameObject karta in karty)
            {
                if (karta.activeSelf && karta.GetComponent<KartaDane>().id == idWSlotach[slot])
                {
                    cardsInSlots[slot] = karta;
                    karta.SetActive(false);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// A slot changes its card by a tap at any time, so the bonuses are pushed once a second.
    /// </summary>
    IEnumerator OdswiezKarty()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            UpdateCards();
        }
    }

    /// <summary>
    /// Makes the card object of card id in the cards panel list; the caller records the card as
    /// received.
    /// </summary>
    public void AddKarta(int id)
    {
        Card dana = ZnajdzKarte(id);
        GameObject karta = Instantiate(kartaPrefab, kartyLista);
        karta.name = "Karta" + id;
        KartaDane kartaDane = karta.GetComponent<KartaDane>();
        kartaDane.id = dana.id;
        kartaDane.name_ = dana.name;
        kartaDane.multiplier = dana.multiplier;
        kartaDane.world = dana.world;
        kartaDane.obiektType = dana.objectType;
        kartaDane.localizeTerm = LOCALIZE_TERM + dana.id;
        kartaDane.description = KartaDane.Opis(dana.description, dana.name, dana.multiplier);
        karta.GetComponent<Image>().sprite = GM.instance.cardsIcons[id];
        karty.Add(karta);
    }

    /// <summary>
    /// The player receives card id: its object in the list, its id in the saved list, and lastAddCard
    /// for the reward windows. An id with no card in the data gives nothing.
    /// </summary>
    public void GetCard(int id)
    {
        if (ZnajdzKarte(id) == null)
        {
            return;
        }
        AddKarta(id);
        SaveLoad.instance.idKartOtrzymanych.Add(id);
        GM.instance.lastAddCard = id;
    }

    /// <summary>
    /// Gives a random card of that quality (1 common - 4 rarest).
    /// </summary>
    public void GetCardQualityRandom(int quality)
    {
        List<Card> pula = new List<Card>();
        foreach (Card karta in dane.cards_)
        {
            if (karta.quality == quality)
            {
                pula.Add(karta);
            }
        }
        if (pula.Count > 0)
        {
            GetCard(pula[Random.Range(0, pula.Count)].id);
        }
    }

    /// <summary>
    /// Counts a card given by a crate or a daily reward (GM.ileKart feeds the cards achievement).
    /// </summary>
    public void CardCounter(int quality)
    {
        GM.instance.ileKart++;
    }

    public string GetCardDescription(int id)
    {
        Card dana = ZnajdzKarte(id);
        string opis = KartaDane.Przetlumacz(LOCALIZE_TERM + id, dana.description);
        return KartaDane.Opis(opis, dana.name, dana.multiplier);
    }

    /// <summary>
    /// As SlotController's icons: the world icon is hidden for a card of all worlds, the building icon
    /// for a card of all buildings.
    /// </summary>
    public void GetCardIcons(int id, Image world, Image building)
    {
        Card dana = ZnajdzKarte(id);
        if (dana.world == 0)
        {
            world.enabled = false;
        }
        else
        {
            world.enabled = true;
            world.sprite = worldIcons[dana.world - 1];
        }

        if (dana.objectType == "0")
        {
            building.enabled = false;
        }
        else
        {
            building.enabled = true;
            if (dana.name == CARD_CHEAP_MILESTONE_UPGRADES)
            {
                building.sprite = buildingMilestoneIcons[buildings[dana.objectType]];
            }
            else
            {
                building.sprite = buildingIcons[buildings[dana.objectType]];
            }
        }
    }

    /// <summary>
    /// Each slot writes its card's bonus into its own arrays (SlotController.StartUpdateCard, 0 or 1
    /// where it has none); the three slots' values are multiplied into each building's wiecejZlota,
    /// fasterEarningsFromCardsBonus, taniejUlepsz, taniejUlepszMilestone and each tap spot's
    /// wiecejZlota and szansaNaKrysztalKarta; crystals per tap add up. A building or tap whose values
    /// change is recomputed, so a card taken out restores it.
    /// </summary>
    public void UpdateCards()
    {
        List<SlotController> sloty = new List<SlotController>();
        foreach (GameObject slot in Slots)
        {
            SlotController slotController = slot.GetComponent<SlotController>();
            slotController.StartUpdateCard();
            sloty.Add(slotController);
        }
        // While no card is in the three slots the buildings and taps are left to the drag slots (Slots.cs).
        if (System.Array.TrueForAll(cardsInSlots, karta => karta == null))
        {
            return;
        }

        for (int i = 0; i < GM.instance.buildings.Count; i++)
        {
            float zloto = 1f, szybkosc = 1f, ulepszenie = 1f, milestone = 1f;
            foreach (SlotController slot in sloty)
            {
                zloto *= Czynnik(slot.moreMoneyMultiplier[i]);
                szybkosc *= Czynnik(slot.fasterUpgradeMultiplier[i]);
                ulepszenie *= Czynnik(slot.cheapUpgradesMultiplier[i]);
                milestone *= Czynnik(slot.cheapSuperUpgradesMultiplier[i]);
            }
            Obiekt_controll budynek = GM.instance.buildings[i];
            bool zmianaZlota = budynek.wiecejZlota != zloto;
            bool zmianaSzybkosci = budynek.fasterEarningsFromCardsBonus != szybkosc;
            bool zmianaUlepszen = budynek.taniejUlepsz != ulepszenie || budynek.taniejUlepszMilestone != milestone;
            budynek.wiecejZlota = zloto;
            budynek.fasterEarningsFromCardsBonus = szybkosc;
            budynek.taniejUlepsz = ulepszenie;
            budynek.taniejUlepszMilestone = milestone;
            // A building not bought yet takes the values when it starts.
            if (!budynek.gameObject.activeInHierarchy)
            {
                continue;
            }
            if (zmianaSzybkosci)
            {
                budynek.UpdateTimeInUse();
                budynek.DecreaseCurrentTimeCounting();
            }
            // A cycle shorter than a second pays more per cycle: the payout follows the time.
            if (zmianaZlota || zmianaSzybkosci)
            {
                budynek.UpdateMoneyInUse();
            }
            if (zmianaUlepszen)
            {
                budynek.UpdateMoneyForUpgradeInUse();
                budynek.UpdateForSuperUpgradeCard();
            }
        }

        for (int i = 0; i < GM.instance.Tapowania.Count; i++)
        {
            TapController tap = GM.instance.Tapowania[i].GetComponent<TapController>();
            float zloto = 1f, szansa = 1f;
            int krysztaly = 1;
            foreach (SlotController slot in sloty)
            {
                zloto *= Czynnik(slot.moreTapMoneyMultiplier[i]);
                szansa *= Czynnik(slot.higherChanceCrystalMultiplier[i]);
                krysztaly += (int)slot.moreCrystalsMultiplier[i];
            }
            tap.wiecejZlota = zloto;
            tap.szansaNaKrysztalKarta = szansa;
            tap.ileKrysztalTap = krysztaly;
        }
    }

    /// <summary>
    /// 0 in a slot's array means no card there.
    /// </summary>
    private float Czynnik(float wartosc)
    {
        return wartosc == 0f ? 1f : wartosc;
    }
}
