// The Main scene's cards, as the scene held it (see Main.cs): the cards button and the cards panel (UI/Cards:
// the list of cards, the three slots Slot1-3, Close), the tap spot OpenCards, the older two-chest shop
// (UI/Shop) and the older drag-and-drop slots (UI/Cards/Panel1-3 with ShowKarta1-3 and CardSlot1).
// Typed paths: click UI/CardsButton, tap UI/Cards/List/Karta<id>, tap UI/Cards/Slot1, click UI/Shop/Buy1,
// drag UI/Cards/List/Karta<id> UI/Cards/Panel1, drag UI/Cards/Panel1/Karta<id> UI/Cards (back to the list).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    private static void BuildCards()
    {
        GameObject panel = Obj("Cards", ui);
        panel.AddComponent<Canvas>().enabled = false;
        panel.AddComponent<Animator>();
        KartyPanelControll panelControll = Add<KartyPanelControll>(panel);
        KartyController cards = Add<KartyController>(panel);
        skipFields[typeof(KartyController)] = new[] { "selectedCard" };
        cards.kartaPrefab = CardPrefab();
        cards.kartyLista = Obj("List", panel).transform;
        Add<tempSlots>(panel); // a card dropped on the panel goes back to its first child, the list
        cards.worldIcons = Sprites("Icons/World", 5);
        cards.buildingIcons = Sprites("Icons/Building", 5);
        cards.buildingMilestoneIcons = Sprites("Icons/BuildingMilestone", 5);
        gm.cardsIcons = new List<Sprite>(Sprites("Images/", KartaContainer.Load("Karty").cards_.Count));
        cards.Slots = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject slot = Obj("Slot" + (i + 1), panel);
            slot.AddComponent<BoxCollider2D>();
            slot.AddComponent<Image>();
            slot.AddComponent<Animator>();
            SlotController slotController = Add<SlotController>(slot);
            slotController.slotID = i;
            slotController.ramka = Obj("Ramka", slot, false);
            slotController.slotShow = Obj("Show", slot);
            slotController.slotShow.AddComponent<Image>();
            // Indexed like GM.buildings and GM.Tapowania; 0 is no card.
            slotController.moreMoneyMultiplier = new float[gm.buildings.Count];
            slotController.fasterUpgradeMultiplier = new float[gm.buildings.Count];
            slotController.cheapUpgradesMultiplier = new float[gm.buildings.Count];
            slotController.cheapSuperUpgradesMultiplier = new float[gm.buildings.Count];
            slotController.moreTapMoneyMultiplier = new float[gm.Tapowania.Count];
            slotController.higherChanceCrystalMultiplier = new float[gm.Tapowania.Count];
            slotController.moreCrystalsMultiplier = new float[gm.Tapowania.Count];
            cards.Slots[i] = slot;
        }
        Button open = Btn(ui, "CardsButton", "Cards", panelControll.PopUp);
        Add<ButtonInactiveHide>(open.gameObject);
        Btn(panel, "Close", "Close", panelControll.Hide);

        OpenCards openCards = Add<OpenCards>(Obj("OpenCards", ui));
        openCards.gameObject.AddComponent<BoxCollider2D>();
        openCards.canvas = panel.GetComponent<Canvas>();
        openCards.anim = panel.GetComponent<Animator>();
        openCards.blur = Obj("Blur", ui, false).AddComponent<Animator>();
        panelControll.blur = openCards.blur.gameObject;

        BuildDragSlots(panel);
        BuildShop();
    }

    /// <summary>A card of the list; CardSlot1 shows the card's own icon (its card is the card itself).</summary>
    private static GameObject CardPrefab()
    {
        GameObject card = Engine.Asset("Karta");
        card.AddComponent<Image>();
        card.AddComponent<BoxCollider2D>();
        card.AddComponent<KartaDane>();
        card.AddComponent<TouchDrag>();
        card.AddComponent<CanvasGroup>();
        card.AddComponent<DragHandler>();
        card.AddComponent<CardSlot1>().card = card;
        return card;
    }

    private static Sprite[] Sprites(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = Resources.Load<Sprite>(name + i);
        }
        return sprites;
    }

    /// <summary>The older slots: a card of the list dragged onto Panel1-3 becomes its child.</summary>
    private static void BuildDragSlots(GameObject panel)
    {
        for (int i = 1; i <= 3; i++)
        {
            GameObject slot = Obj("Panel" + i, panel);
            slot.tag = "Slot";
            Add<Slots>(slot);
            GameObject show = Obj("ShowKarta" + i, panel);
            show.AddComponent<Image>();
            Transform shown = slot.transform;
            switch (i)
            {
                case 1: Add<ShowKarta1>(show).panel1 = shown; break;
                case 2: Add<ShowKarta2>(show).panel2 = shown; break;
                default: Add<ShowKarta3>(show).panel3 = shown; break;
            }
        }
    }

    /// <summary>The older shop: two chests for crystals, each a roll of gold, crystals or a card.</summary>
    private static void BuildShop()
    {
        GameObject shop = Obj("Shop", ui);
        Skrzynka skrzynka = Add<Skrzynka>(shop);
        skrzynka.Skrzynka1 = Btn(shop, "Buy1", "Chest", skrzynka.Nagroda1);
        skrzynka.Skrzynka2 = Btn(shop, "Buy2", "Big chest", skrzynka.Nagroda2);
        skrzynka.NagrodaPopUp = Obj("Reward", shop, false);
        skrzynka.NagrodaText1 = Label(skrzynka.NagrodaPopUp, "Text", "").GetComponent<Text>();
        Btn(skrzynka.NagrodaPopUp, "Close", "OK", skrzynka.ZamknijPopUp);
        skrzynka.ileZlota1 = 100;
        skrzynka.ileZlota2 = 500;
        skrzynka.ileKryszalow = 5;
        skrzynka.ileZlota1Drozsza = 1000;
        skrzynka.ileZlota2Drozsza = 5000;
        skrzynka.ileKryszalowDrozsza = 20;
    }
}
