/*
 * Drives one card slot. On touch it takes the card selected in KartyController, shows that card's
 * icons, name and localized description, and writes the card's bonus into per-building or per-tap
 * multiplier arrays. A card's obiektType picks the target: "A" means tap spots in
 * GM.instance.Tapowania, and any other type means GM.instance.buildings, with "0" meaning every
 * type and world 0 meaning every world. Placing a card resets the old card's targets to neutral
 * values; the new bonus is written by StartUpdateCard, which runs one second after Start and again
 * each second in UpdateCard while KartyController.instance.opened is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class SlotController : TouchController
{
    /// <summary>
    /// These card names are compared as exact strings in the switches below, so a card whose name_
    /// differs in any character gets no bonus.
    /// </summary>
    private const string CARD_MORE_MONEY = "Więcej złota";
    private const string CARD_FASTER_EARNINGS = "Zwiększona szybkość";
    private const string CARD_CHEAP_UPGRADES = "Tańsze ulepszenie";
    private const string CARD_CHEAP_MILESTONE_UPGRADES = "Tańsze ulepszenie milestone";
    /// <summary>
    /// Same text as CARD_MORE_MONEY, so a card with that name matches in both WhichBonus and
    /// WhichTapBonus; which one runs depends only on CheckCard's obiektType branch.
    /// </summary>
    private const string CARD_MORE_TAP_MONEY = "Więcej złota";
    private const string CARD_HIGHER_CRYSTALS_CHANCE_TAP = "Prawdopodobieństwo kryształów";
    private const string CARD_MORE_TAP_CRYSTALS = "Ilość kryształów z tapowania";
    
    public int slotID;
    public GameObject ramka;
    public GameObject slotShow;
    private BoxCollider2D box;
    private KartaDane card;
    private KartaDane cardOld;
    private Image ikona;
    /// <summary>
    /// Becomes true once the slot has held a card and is not reset here, so Update keeps showing
    /// the icon of the last card read.
    /// </summary>
    private bool selected = false;
    private bool selectedSlot = false;
    private GameObject tmp;
    private Animator anim;
    private Image slotIkona;
    private bool firstCheck = false;
    public TextMeshProUGUI opis;
    public Text nazwa;
    public Image worldIcon;
    public Image buildingIcon;
    /// <summary>
    /// Shared building index written by FindBuilding and FindBuildingReset; it is the position in
    /// GM.instance.buildings and therefore in the building multiplier arrays.
    /// </summary>
    private int i;
    [SerializeField] private int duplicateMultiplier = 1;

    /// <summary>
    /// Building arrays are indexed like GM.instance.buildings, and the three tap arrays like
    /// GM.instance.Tapowania. Their sizes come from the Inspector and must cover those lists, or
    /// the writes below throw.
    /// </summary>
    public float[] moreMoneyMultiplier;
    public float[] fasterUpgradeMultiplier;
    public float[] cheapUpgradesMultiplier;
    public float[] cheapSuperUpgradesMultiplier;
    public float[] moreTapMoneyMultiplier;
    public float[] higherChanceCrystalMultiplier;
    public float[] moreCrystalsMultiplier;
    public float currentCardMultiplier;
    
    void Start()
    {
        box = GetComponent<BoxCollider2D>();
        selected = false;
        ikona = GetComponent<Image>();
        anim = GetComponent<Animator>();
        slotIkona = slotShow.GetComponent<Image>();
        // Forced to 1 whatever the Inspector holds.
        duplicateMultiplier = 1;
        // Applies the bonus of the card already in this slot once, one second after Start.
        Invoke(nameof(StartUpdateCard), 1f);
    }

    private void OnEnable()
    {
        // Refreshes the slot description whenever the language changes; OnDestroy unsubscribes.
        // Removing first keeps a re-enabled slot to one subscription.
        LocalizationManager.OnLocalizeEvent -= OnLocalizeSlots;
        LocalizationManager.OnLocalizeEvent += OnLocalizeSlots;
    }

    private void OnDestroy()
    {
        LocalizationManager.OnLocalizeEvent -= OnLocalizeSlots;
    }
    
    private void OnLocalizeSlots()
    {
        if (KartyController.instance.cardsInSlots[slotID] != null)
        {
            KartaDane data = KartyController.instance.cardsInSlots[slotID].GetComponent<KartaDane>();
            data.UpdateDescription(data.multiplier, opis, data.localizeTerm);
        }
    }

    /// <summary>
    /// World 0 means every tap spot; otherwise only the tap of card.world (TapController.ID is 0-4).
    /// The index i follows the order of Tapowania.
    /// </summary>
    void FindTap(KartaDane card)
    {
        int i = 0;
        foreach (var tap in GM.instance.Tapowania)
        {
            if (card.world == 0)
            {
                WhichTapBonus(card, i);
            }
            else if (tap.GetComponent<TapController>().ID + 1 == card.world)
            {
                WhichTapBonus(card, i);
            }

            i++;
        }
    }

    /// <summary>
    /// Mirrors FindTap and selects the same indices, but writes neutral values.
    /// </summary>
    void FindTapReset(KartaDane card)
    {
        int i = 0;
        foreach (var tap in GM.instance.Tapowania)
        {
            if (card.world == 0)
            {
                WhichTapBonusReset(card, i);
            }
            else if (tap.GetComponent<TapController>().ID + 1 == card.world)
            {
                WhichTapBonusReset(card, i);
            }

            i++;
        }
    }
    
    void FindSpecificBuildingReset(Obiekt_controll building, int i, KartaDane card)
    {
        // Called only for a world other than 0. Type "0" matches every building in card.world; any
        // other type needs both type and world to match.
        if (card.obiektType == "0" && building.currentWorld == card.world)
        {
            WhichBonusReset(card, i);
        }
        else if (building.obiektType == card.obiektType && building.currentWorld == card.world)
        {
            WhichBonusReset(card, i);
        }
    }
    
    void FindSpecificBuilding(Obiekt_controll building, int i, KartaDane card)
    {
        if (card.obiektType == "0" && building.currentWorld == card.world)
        {
            WhichBonus(card, i);
        }
        else if (building.obiektType == card.obiektType && building.currentWorld == card.world)
        {
            WhichBonus(card, i);
        }
    }

    void FindBuilding(KartaDane card)
    {
        i = 0;
        foreach (var building in GM.instance.buildings)
        {
            // Example: world 0 with type "0" hits every building; world 0 with type X hits every X
            // building in any world; world 2 defers to FindSpecificBuilding.
            if (card.world == 0)
            {
                if (card.obiektType == "0")
                {
                    WhichBonus(card, i);
                }
                else if (building.obiektType == card.obiektType)
                {
                    WhichBonus(card, i);
                }
            }
            else
            {
                FindSpecificBuilding(building, i, card);
            }

            i++;
        }
    }

    void FindBuildingReset(KartaDane card)
    {
        i = 0;
        foreach (var building in GM.instance.buildings)
        {
            if (card.world == 0)
            {
                if (card.obiektType == "0")
                {
                    WhichBonusReset(card, i);
                }
                else if (building.obiektType == card.obiektType)
                {
                    WhichBonusReset(card, i);
                }
            }
            else
            {
                FindSpecificBuildingReset(building, i, card);
            }

            i++;
        }
    }

    void SelectCard(int slotId)
    {
        
        KartaDane card = KartyController.instance.selectedCard.GetComponent<KartaDane>();
        // Stores the dragged card object in the slot and its id in the field for that slot; a slot
        // id above 2 sets only cardsInSlots.
        KartyController.instance.cardsInSlots[slotId] = KartyController.instance.selectedCard;
        switch (slotId)
        {
            case 0:
                KartyController.instance.cardIdInSlot1 = card.id;
                break;
            case 1:
                KartyController.instance.cardIdInSlot2 = card.id;
                break;
            case 2:
                KartyController.instance.cardIdInSlot3 = card.id;
                break;
        }

        KartyController.instance.selectedCard = null;
        // Once placed, the card object is hidden and its drag selection cleared; the slot then
        // shows it through its own icon in Update.
        KartyController.instance.cardsInSlots[slotId].SetActive(false);
        KartyController.instance.cardsInSlots[slotId].GetComponent<TouchDrag>().selected = false;
    }

    void SelectSlot(int slotiD)
    {
        // Touching the slot that is already selected does nothing. Otherwise the frame of any
        // previously selected slot is turned off and this slot becomes selected; -1 means no slot
        // is selected.
        if (KartyController.instance.selectedSlot != slotiD)
        {
            if (KartyController.instance.selectedSlot == -1)
            {
                KartyController.instance.selectedSlot = slotiD;
                anim.SetTrigger("Select");
                ramka.SetActive(true);
                ShowCard(slotiD);
            }
            else if (KartyController.instance.selectedSlot != -1)
            {
                KartyController.instance.Slots[KartyController.instance.selectedSlot].GetComponent<SlotController>()
                    .ramka.SetActive(false);
                KartyController.instance.selectedSlot = slotiD;
                anim.SetTrigger("Select");
                ramka.SetActive(true);
                ShowCard(slotiD);
            }
        }
    }

    public void StartUpdateCard()
    {
        // The bonus is written again on each call; WhichBonus assigns rather than adds, so
        // repeated calls leave the same values.
        if (KartyController.instance.cardsInSlots[slotID] != null)
        {
            CheckCard(KartyController.instance.cardsInSlots[slotID].GetComponent<KartaDane>());
        }
    }

    IEnumerator UpdateCard()
    {
        yield return new WaitForSeconds(1f);
        // Re-applies every second while KartyController.instance.opened stays true, and ends once
        // it turns false.
        while (KartyController.instance.opened == true)
        {
            StartUpdateCard();
            yield return new WaitForSeconds(1f);
        }
    }

    private void ShowCard(int slotiD)
    {
        if (TutorialScript.instance.tutorial)
        {
            EventManager.TriggerEvent("showTutorial6stop");
        }

        // Reads slotID rather than the slotiD argument; every call shown passes slotID.
        KartaDane card = KartyController.instance.cardsInSlots[slotID].GetComponent<KartaDane>();
        updateIcons(card);
        // The raw description is set first, then OnLocalizeSlots overwrites it through
        // UpdateDescription with the card's localizeTerm.
        opis.text = card.description;
        nazwa.text = card.name_;
        OnLocalizeSlots();
    }

    private void ShowCardFirst(int slotiD)
    {
        KartaDane card = KartyController.instance.cardsInSlots[slotID].GetComponent<KartaDane>();
        updateIcons(card);
        card.UpdateDescription(card.multiplier, opis, card.description);
        nazwa.text = card.name_;
    }

    private void updateIcons(KartaDane karta)
    {
        // World 0 and type "0" mean all worlds or all types, so the matching icon is hidden.
        // Otherwise world N uses worldIcons[N-1], and the type is mapped to an icon index through
        // KartyController.buildings.
        if (karta.world == 0)
        {
            worldIcon.GetComponent<Image>().enabled = false;
        }
        else
        {
            worldIcon.GetComponent<Image>().enabled = true;
            worldIcon.sprite = KartyController.instance.worldIcons[karta.world - 1];
        }

        if (karta.obiektType == "0")
        {
            buildingIcon.GetComponent<Image>().enabled = false;
        }
        else
        {
            buildingIcon.GetComponent<Image>().enabled = true;
            // Milestone cards use a separate icon set with the same index.
            if (karta.name_ == CARD_CHEAP_MILESTONE_UPGRADES)
            {
                buildingIcon.sprite = KartyController
                    .instance.buildingMilestoneIcons[KartyController.instance.buildings[karta.obiektType]];
            }
            else
            {
                buildingIcon.sprite = KartyController
                    .instance.buildingIcons[KartyController.instance.buildings[karta.obiektType]];
            }
        }
    }

    void Update()
    {
        TouchInput(box);
        // Re-reads the slot's card every frame, so the icon follows cardsInSlots even when other
        // code changes it.
        if (KartyController.instance.cardsInSlots.Length > 0 &&
            KartyController.instance.cardsInSlots[slotID] != null)
        {
            card = KartyController.instance.cardsInSlots[slotID].GetComponent<KartaDane>();
            selected = true;
        }

        if (selected == true)
        {
            // cardsIcons is indexed by card id.
            ikona.sprite = GM.instance.cardsIcons[card.id];
            slotIkona.sprite = ikona.sprite;
        }
    }

    void ResetUlepszenie(KartaDane card_)
    {
        CheckCardReset(card_);
    }

    private void WhichBonusReset(KartaDane card, int buildID)
    {
        // Neutral values differ by field: more money goes back to 0, and the rest go back to 1.
        switch (card.name_)
        {
            case CARD_MORE_MONEY:
                moreMoneyMultiplier[buildID] = 0;
                break;

            case CARD_FASTER_EARNINGS:
                fasterUpgradeMultiplier[buildID] = 1f;
                break;

            case CARD_CHEAP_UPGRADES:
                cheapUpgradesMultiplier[buildID] = 1f;
                break;

            case CARD_CHEAP_MILESTONE_UPGRADES:
                cheapSuperUpgradesMultiplier[buildID] = 1f;
                break;
        }
    }

    private void WhichBonus(KartaDane card, int buildID)
    {
        switch (card.name_)
        {
            case CARD_MORE_MONEY:
                moreMoneyMultiplier[buildID] = card.multiplier;
                break;    
            
            case CARD_FASTER_EARNINGS:
                // Stored as 2 minus the multiplier; for example, 1.25 becomes 0.75. A multiplier
                // of 1 gives the same 1 that the reset writes.
                fasterUpgradeMultiplier[buildID] = 2f - card.multiplier;
                break;

            case CARD_CHEAP_UPGRADES:
                cheapUpgradesMultiplier[buildID] = card.multiplier;
                break;

            case CARD_CHEAP_MILESTONE_UPGRADES:
                cheapSuperUpgradesMultiplier[buildID] = card.multiplier;
                break;
        }
    }

    private void WhichTapBonus(KartaDane card, int buildID)
    {
        switch (card.name_)
        {
            case CARD_MORE_TAP_MONEY:
                moreTapMoneyMultiplier[buildID] = card.multiplier;
                break;

            case CARD_HIGHER_CRYSTALS_CHANCE_TAP:
                higherChanceCrystalMultiplier[buildID] = card.multiplier;
                break;

            case CARD_MORE_TAP_CRYSTALS:
                // The crystal count is truncated to a whole number first, so 2.7 becomes 2.
                moreCrystalsMultiplier[buildID] = (int)card.multiplier;
                break;
        }
    }

    private void WhichTapBonusReset(KartaDane card, int buildID)
    {
        switch (card.name_)
        {
            case CARD_MORE_TAP_MONEY:
                moreTapMoneyMultiplier[buildID] = 0;
                break;

            case CARD_HIGHER_CRYSTALS_CHANCE_TAP:
                // Chance resets to 1, while tap money and crystal count reset to 0.
                higherChanceCrystalMultiplier[buildID] = 1;
                break;

            case CARD_MORE_TAP_CRYSTALS:
                moreCrystalsMultiplier[buildID] = 0;
                break;
        }
    }

    private void CheckCard(KartaDane card)
    {
        // Only "A" goes to tap spots; every other type, including "0", goes to buildings.
        switch (card.obiektType)
        {
            case "A":
                FindTap(card);
                break;
            default:
                FindBuilding(card);
                break;
        }
    }

    private void CheckCardReset(KartaDane card)
    {
        switch (card.obiektType)
        {
            case "A":
                FindTapReset(card);
                break;
            default:
                FindBuildingReset(card);
                break;
        }
    }

    public void CardsSwitch()
    {
        KartaDane card = KartyController.instance.selectedCard.GetComponent<KartaDane>();
        anim.SetTrigger("Select");
        // The card leaving the slot is made visible again before the new one takes its place.
        KartyController.instance.cardsInSlots[slotID].SetActive(true);
        // Resets the targets of cardOld, the card recorded in OnFirstTouchEnded when this occupied
        // slot was touched.
        ResetUlepszenie(cardOld);
        SelectCard(slotID);
        ramka.SetActive(false);
        KartyController.instance.selectedSlot = -1;
        anim.SetTrigger("NotSelect");
        // Icons and description come from the newly selected card, read before SelectCard cleared
        // selectedCard.
        updateIcons(card);
        opis.text = card.description;
        OnLocalizeSlots();
    }


    private void OnFirstTouchEnded()
    {
        // With a card picked: an occupied slot shows its old card again and resets that card's
        // bonus, using the card last read by Update, before the new card goes in. An empty slot
        // takes the card directly. Both paths end with no slot selected.
        if (KartyController.instance.selectedCard != null)
        {
            if (KartyController.instance.cardsInSlots[slotID] != null)
            {
                KartyController.instance.cardsInSlots[slotID].SetActive(true);
                ResetUlepszenie(card);
                SelectCard(slotID);
                anim.SetTrigger("Select");
                ramka.SetActive(false);
                KartyController.instance.selectedSlot = -1;
                anim.SetTrigger("NotSelect");
                ShowCard(slotID);
            }
            else
            {
                anim.SetTrigger("Select");
                SelectCard(slotID);
                ramka.SetActive(false);
                KartyController.instance.selectedSlot = -1;
                anim.SetTrigger("NotSelect");
                ShowCard(slotID);
            }
        }
        else if (KartyController.instance.cardsInSlots[slotID] != null)
        {
            cardOld = KartyController.instance.cardsInSlots[slotID].GetComponent<KartaDane>();
            SelectSlot(slotID);
            ShowCard(slotID);
        }
    }

    void NoTouching()
    {
        // Only the selected slot keeps its Select animation.
        if (KartyController.instance.selectedSlot != slotID)
        {
            anim.SetTrigger("NotSelect");
        }
    }
}
