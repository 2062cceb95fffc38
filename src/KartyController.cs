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
    /// A card of the list: KartaDane, TouchDrag, BoxCollider2D and Image (CanvasGroup and DragHandler for
    /// the drag slots). Components the prefab lacks are added; with no prefab the card is built here.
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
    /// <summary>
    /// Cards counted by CardCounter, by quality 1-4.
    /// </summary>
    public int[] ileKartJakosci = new int[4];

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
        if (cardsInSlots == null || cardsInSlots.Length < 3)
        {
            cardsInSlots = new GameObject[3];
        }
        worldIcons = Ikony(worldIcons, 5, "Icons/World");
        buildingIcons = Ikony(buildingIcons, buildings.Count, "Icons/Building");
        buildingMilestoneIcons = Ikony(buildingMilestoneIcons, buildings.Count, "Icons/BuildingMilestone");
    }

    void Start()
    {
        // SlotController applies its card one second after its Start: its arrays must be there.
        PrzygotujSloty();
        StartCoroutine(WczytajKarty());
        StartCoroutine(OdswiezKarty());
    }

    /// <summary>
    /// Sprites the scene did not assign are loaded by name (a blank placeholder when there is no art).
    /// </summary>
    private Sprite[] Ikony(Sprite[] ikony, int ile, string nazwa)
    {
        if (ikony != null && ikony.Length >= ile)
        {
            return ikony;
        }
        Sprite[] nowe = new Sprite[ile];
        for (int i = 0; i < ile; i++)
        {
            nowe[i] = ikony != null && i < ikony.Length && ikony[i] != null ? ikony[i] : Resources.Load<Sprite>(nazwa + i);
        }
        return nowe;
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
        if (SaveLoad.instance == null)
        {
            yield break;
        }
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
        PrzygotujSloty();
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
        if (dana == null)
        {
            return;
        }
        GameObject karta;
        if (kartaPrefab != null)
        {
            karta = kartyLista != null ? Instantiate(kartaPrefab, kartyLista) : Instantiate(kartaPrefab);
        }
        else
        {
            karta = new GameObject();
            if (kartyLista != null)
            {
                karta.transform.SetParent(kartyLista);
            }
        }
        karta.name = "Karta" + id;
        Dodaj<Image>(karta);
        Dodaj<BoxCollider2D>(karta);
        Dodaj<KartaDane>(karta);
        Dodaj<TouchDrag>(karta);
        Dodaj<CanvasGroup>(karta);
        Dodaj<DragHandler>(karta);
        karta.SetActive(true);

        KartaDane kartaDane = karta.GetComponent<KartaDane>();
        kartaDane.id = dana.id;
        kartaDane.name_ = dana.name;
        kartaDane.multiplier = dana.multiplier;
        kartaDane.world = dana.world;
        kartaDane.obiektType = dana.objectType;
        kartaDane.localizeTerm = LOCALIZE_TERM + dana.id;
        kartaDane.description = KartaDane.Opis(dana.description, dana.name, dana.multiplier);

        IkonyKart(id);
        karta.GetComponent<Image>().sprite = GM.instance.cardsIcons[id];
        karty.Add(karta);
    }

    private void Dodaj<T>(GameObject obiekt) where T : Component
    {
        if (obiekt.GetComponent<T>() == null)
        {
            obiekt.AddComponent<T>();
        }
    }

    /// <summary>
    /// GM.cardsIcons is read by card id; icons the scene did not give are loaded as "Images/" + id,
    /// the name ShowKarta1-3 load too.
    /// </summary>
    private void IkonyKart(int id)
    {
        if (GM.instance.cardsIcons == null)
        {
            GM.instance.cardsIcons = new List<Sprite>();
        }
        while (GM.instance.cardsIcons.Count <= id)
        {
            GM.instance.cardsIcons.Add(Resources.Load<Sprite>("Images/" + GM.instance.cardsIcons.Count));
        }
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
        if (quality >= 1 && quality <= ileKartJakosci.Length)
        {
            ileKartJakosci[quality - 1]++;
        }
    }

    public string GetCardDescription(int id)
    {
        Card dana = ZnajdzKarte(id);
        if (dana == null)
        {
            return "";
        }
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
        if (dana == null)
        {
            return;
        }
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
        if (Slots == null || GM.instance == null)
        {
            return;
        }
        List<SlotController> sloty = new List<SlotController>();
        foreach (GameObject slot in Slots)
        {
            SlotController slotController = slot != null ? slot.GetComponent<SlotController>() : null;
            if (slotController == null)
            {
                continue;
            }
            PrzygotujTablice(slotController);
            slotController.StartUpdateCard();
            sloty.Add(slotController);
        }
        // Without slots (the scene of the drag slots) the buildings are left to Slots.cs.
        if (sloty.Count == 0)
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
            if (zmianaZlota)
            {
                budynek.UpdateMoneyInUse();
            }
            if (zmianaSzybkosci)
            {
                budynek.UpdateTimeInUse();
                budynek.DecreaseCurrentTimeCounting();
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

    private void PrzygotujSloty()
    {
        if (Slots == null || GM.instance == null)
        {
            return;
        }
        foreach (GameObject slot in Slots)
        {
            if (slot != null && slot.GetComponent<SlotController>() != null)
            {
                PrzygotujTablice(slot.GetComponent<SlotController>());
            }
        }
    }

    /// <summary>
    /// The slot arrays are indexed like GM.buildings and GM.Tapowania; missing places get the values
    /// of no card.
    /// </summary>
    private void PrzygotujTablice(SlotController slot)
    {
        int budynki = GM.instance.buildings.Count;
        int tapy = GM.instance.Tapowania.Count;
        slot.moreMoneyMultiplier = Tablica(slot.moreMoneyMultiplier, budynki, 0f);
        slot.fasterUpgradeMultiplier = Tablica(slot.fasterUpgradeMultiplier, budynki, 1f);
        slot.cheapUpgradesMultiplier = Tablica(slot.cheapUpgradesMultiplier, budynki, 1f);
        slot.cheapSuperUpgradesMultiplier = Tablica(slot.cheapSuperUpgradesMultiplier, budynki, 1f);
        slot.moreTapMoneyMultiplier = Tablica(slot.moreTapMoneyMultiplier, tapy, 0f);
        slot.higherChanceCrystalMultiplier = Tablica(slot.higherChanceCrystalMultiplier, tapy, 1f);
        slot.moreCrystalsMultiplier = Tablica(slot.moreCrystalsMultiplier, tapy, 0f);
    }

    private float[] Tablica(float[] tablica, int dlugosc, float brakKarty)
    {
        if (tablica != null && tablica.Length >= dlugosc)
        {
            return tablica;
        }
        float[] nowa = new float[dlugosc];
        for (int i = 0; i < dlugosc; i++)
        {
            nowa[i] = tablica != null && i < tablica.Length ? tablica[i] : brakKarty;
        }
        return nowa;
    }
}
