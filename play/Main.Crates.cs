// The Main scene's crates and daily-login windows, as the scene held it (see Main.cs).
// Paths: UI/CratesButton opens UI/Crates (the shop: Normal|Medium|Large with Buy, Count, Price and the odds;
// Free/Countdown and Free/Claim, the free crate every 12 hours; Open; Close). Open shows UI/Crates/Carousel: tap
// Left|Right to bring a crate to the middle, tap Middle to open it; its Reward window (Money, Crystals/Text,
// Card/Description, Close); Carousel/Close. UI/DailyLogin (its own canvas): Day1..Day8 each with Opis, Odliczanie
// (taken) and Odbierz (claim); Reward (Card, Crate, Crate2; Take).
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Crates 0-2 as the scene set them: name, crystal price, money in minutes of income (min, max), crystal
    /// chance and count (min, max), card chance and its stars (min, max).</summary>
    private static readonly (string name, int price, int moneyMin, int moneyMax, float crystalChance, int crystalMin,
        int crystalMax, float cardChance, int starsMin, int starsMax)[] crateTypes =
    {
        ("Normal", 30, 5, 15, 0.25f, 1, 5, 0.25f, 1, 2),
        ("Medium", 100, 15, 45, 0.5f, 5, 15, 0.5f, 1, 3),
        ("Large", 250, 60, 180, 1f, 15, 40, 1f, 2, 4),
    };

    /// <summary>Distance between two crates of the carousel (one step of CratesMoveController).</summary>
    public const float CRATE_SPACING = 450f;

    /// <summary>What each day of the login streak gives, as its label shows (days 2 and 6 are set by DailyLogin).</summary>
    private static readonly string[] dailyRewards =
        { "100 crystals", "", "Normal crate", "250 crystals", "Card (2 stars)", "", "Card (3 stars)", "Large crate" };

    private static void BuildCrates()
    {
        // The shop window: a canvas of its own, on while the crates button has opened it.
        GameObject window = Obj("Crates", ui);
        SkrzynieController crates = Add<SkrzynieController>(window);
        window.AddComponent<Animator>();
        Canvas canvas = window.AddComponent<Canvas>();
        canvas.enabled = false;
        OknaCanvasScript okno = window.AddComponent<OknaCanvasScript>();
        crates.blur = Obj("Blur", window, false);
        crates.blur.AddComponent<Animator>();

        Button open = Btn(ui, "CratesButton", "Crates", null);
        gm.Crates = open.gameObject;
        ButtonInactiveHide openHide = Add<ButtonInactiveHide>(open.gameObject);
        openHide.anim = open.gameObject.AddComponent<Animator>();
        crates.crateAdd = Obj("Icon", open.gameObject).AddComponent<Animator>();
        crates.particleIcon = Obj("Particle", open.gameObject, false);
        open.onClick.AddListener(okno.Visible);
        open.onClick.AddListener(crates.SkrzyniePopUp);
        open.onClick.AddListener(openHide.SetNotInteractable);
        Button close = Btn(window, "Close", "Close", crates.SkrzyniePopUp);
        close.onClick.AddListener(okno.Invisible);

        // The carousel where the crates are opened, and the reward it shows.
        GameObject carousel = Obj("Carousel", window, false);
        carousel.AddComponent<Animator>();
        crates.otworzSkrzynie = carousel;
        GameObject reward = Obj("Reward", carousel, false);
        TextMeshProUGUI money = Obj("Money", reward).AddComponent<TextMeshProUGUI>();
        GameObject crystals = Obj("Crystals", reward, false);
        TextMeshProUGUI crystalsText = Obj("Text", crystals).AddComponent<TextMeshProUGUI>();
        GameObject card = Obj("Card", reward, false);
        Image cardImage = Obj("Image", card).AddComponent<Image>();
        TextMeshProUGUI cardText = Obj("Description", card).AddComponent<TextMeshProUGUI>();
        Image worldIcon = Obj("World", card).AddComponent<Image>();
        Image buildingIcon = Obj("Building", card).AddComponent<Image>();
        Btn(reward, "Close", "OK", () => reward.SetActive(false));
        GameObject panel = Obj("Panel", carousel);
        panel.transform.localPosition = new Vector3(-CRATE_SPACING, 0f, 0f);
        crates.parentList = panel.transform;
        crates.trigger = Obj("Snap", carousel, false);
        crates.trigger.AddComponent<BoxCollider2D>();
        Add<SnapTrigger>(crates.trigger);
        SnapContacts contacts = crates.trigger.AddComponent<SnapContacts>();

        CratesMoveController middle = CarouselZone(carousel, "Middle", 0, panel);
        CarouselZone(carousel, "Left", 1, panel);
        CarouselZone(carousel, "Right", 2, panel);
        for (int i = 0; i < crateTypes.Length; i++)
        {
            var t = crateTypes[i];
            int id = i;
            GameObject entry = Obj(t.name, window);
            SkrzynkaScript crate = Add<SkrzynkaScript>(entry);
            crate.price = t.price;
            crate.money_MIN_min = t.moneyMin;
            crate.money_MAX_min = t.moneyMax;
            crate.krysztal_chance = t.crystalChance;
            crate.krysztal_min = t.crystalMin;
            crate.krysztal_max = t.crystalMax;
            crate.karta_chance = t.cardChance;
            crate.karta_gwazdki_min = t.starsMin;
            crate.karta_gwazdki_max = t.starsMax;
            crate.count_text = CrateLabel(entry, "Count");
            crate.price_text = CrateLabel(entry, "Price");
            crate.chance_money_text = CrateLabel(entry, "MoneyChance");
            crate.range_money_text = CrateLabel(entry, "Money");
            crate.chance_krysztal_text = CrateLabel(entry, "CrystalsChance");
            crate.range_krysztal_text = CrateLabel(entry, "Crystals");
            crate.chance_karta_text = CrateLabel(entry, "CardChance");
            crate.range_karta_text = CrateLabel(entry, "CardStars");
            crate.kup = Btn(entry, "Buy", "Buy", () => crate.KupSkrzynke(id));
            crate.buyAnim = entry.AddComponent<Animator>();
            crate.moneyRewardText = money;
            crate.crystalsReward = crystals;
            crate.crystalsRewardText = crystalsText;
            crate.cardReward = card;
            crate.cardRewardImage = cardImage;
            crate.opisKarty = cardText;
            crate.worldIcon = worldIcon;
            crate.buildingIcon = buildingIcon;
            crates.skrzynkiBazowe.Add(entry);

            // Its crate in the carousel: the collider the snap zone meets is named "Skrzyneczka".
            GameObject holder = Obj("Crate" + i, panel);
            holder.transform.localPosition = new Vector3(i * CRATE_SPACING, 0f, 0f);
            GameObject go = Obj("Skrzyneczka", holder);
            contacts.crates.Add(go.AddComponent<BoxCollider2D>());
            SkrzynkaTap tap = Add<SkrzynkaTap>(go);
            tap.crateName = t.name;
            tap.id = id;
            tap.individualID = id;
            tap.skrzynkaTyp = entry;
            tap.RewardPop = reward;
            tap.panel = panel;
            tap.parent = panel.transform;
            tap.anim = Obj("Model", go).AddComponent<Animator>();
            tap.skrzynkaActive = Obj("Active", go);
            tap.skrzynkaInactive = Obj("Inactive", go, false);
            Label(tap.skrzynkaActive, "Name", t.name + " crate");
            Label(tap.skrzynkaInactive, "Name", t.name + " crate (none)");
            crate.count2_text = Obj("Count", tap.skrzynkaActive).AddComponent<TextMeshProUGUI>();
            tap.tapAudio = go.AddComponent<AudioSource>();
            tap.openAudio = Obj("OpenAudio", go).AddComponent<AudioSource>();
            middle.crates.Add(tap);
        }

        // The free crate, claimed once every 12 hours.
        GameObject free = Obj("Free", window);
        crates.freeCrateAnim = free.AddComponent<Animator>();
        crates.odliczanie = Obj("Countdown", free).AddComponent<TextMeshProUGUI>();
        crates.odbierz = Btn(free, "Claim", "Free crate", crates.OdbierzDarmowa);
        crates.buyCrateFirst = crates.odbierz;
        Button openCarousel = Btn(window, "Open", "Open crates", crates.PopUpOtworz);
        openCarousel.onClick.AddListener(crates.TriggerOn);
        // The snap zone goes off with the carousel: TriggerOn turns it on again once the crates show their count.
        Btn(carousel, "Close", "Close", crates.HideOtworz).onClick.AddListener(() => crates.trigger.SetActive(false));

        BuildDailyLogin();
    }

    private static Text CrateLabel(GameObject parent, string name)
    {
        return Label(parent, name, "").GetComponent<Text>();
    }

    /// <summary>A tap zone of the carousel: 0 opens the crate in the middle, 1 and 2 move the crates one step.</summary>
    private static CratesMoveController CarouselZone(GameObject carousel, string name, int id, GameObject panel)
    {
        GameObject go = Obj(name, carousel);
        go.AddComponent<BoxCollider2D>();
        CratesMoveController zone = Add<CratesMoveController>(go);
        zone.id = id;
        zone.panel = panel;
        return zone;
    }

    private static void BuildDailyLogin()
    {
        // Its own canvas, off until PopUp; Close turns it off again (OknaCanvasScript).
        GameObject window = Obj("DailyLogin", ui);
        DailyLogin daily = Add<DailyLogin>(window);
        window.AddComponent<Animator>();
        daily.canvasDaily = window.AddComponent<Canvas>();
        daily.canvasDaily.enabled = false;
        window.AddComponent<OknaCanvasScript>();
        daily.blur = Obj("Blur", window, false);
        daily.blur.AddComponent<Animator>();
        for (int day = 1; day <= dailyRewards.Length; day++)
        {
            int d = day;
            GameObject go = Obj("Day" + day, window);
            Label(go, "Title", "Day " + day);
            Label(go, "Opis", dailyRewards[day - 1]);
            Label(Obj("Odliczanie", go, false), "Text", "Taken");
            Button claim = Btn(go, "Odbierz", "Claim", () => daily.GetRewardDay(d));
            claim.onClick.AddListener(() => claim.gameObject.SetActive(false));
            claim.gameObject.SetActive(false);
            daily.dayLoginObjects.Add(go);
        }
        daily.opis_text.Add(daily.dayLoginObjects[1].transform.Find("Opis").GetComponent<Text>());
        daily.opis_text.Add(daily.dayLoginObjects[5].transform.Find("Opis").GetComponent<Text>());
        daily.particleCrystals = Obj("ParticleCrystals", window, false);
        daily.particleMoney = Obj("ParticleMoney", window, false);
        daily.Reward = Obj("Reward", window, false);
        daily.RewardCard = Obj("Card", daily.Reward, false);
        daily.cardRewardImage = Obj("Image", daily.RewardCard).AddComponent<Image>();
        daily.cardsDescription = Obj("Description", daily.RewardCard).AddComponent<TextMeshProUGUI>();
        daily.worldIcon = Obj("World", daily.RewardCard).AddComponent<Image>();
        daily.buildingIcon = Obj("Building", daily.RewardCard).AddComponent<Image>();
        daily.RewardCrate = Obj("Crate", daily.Reward, false);
        Label(daily.RewardCrate, "Text", "Normal crate");
        daily.RewardCrate2 = Obj("Crate2", daily.Reward, false);
        Label(daily.RewardCrate2, "Text", "Large crate");
        Btn(daily.Reward, "Take", "Take", daily.Close);
    }
}

/// <summary>
/// The physics engine's part for the carousel's snap zone (the stand-in has no collider shapes): a trigger
/// enter when a crate's collider comes to stand in the zone, an exit when it leaves, as Box2D sends them; the
/// crates are CRATE_SPACING apart and the zone is one crate wide. Contacts start again when the zone is enabled.
/// </summary>
public class SnapContacts : MonoBehaviour
{
    public List<Collider2D> crates = new List<Collider2D>();
    private readonly HashSet<Collider2D> inside = new HashSet<Collider2D>();

    void OnEnable()
    {
        inside.Clear();
    }

    void Update()
    {
        foreach (Collider2D crate in crates)
        {
            bool touching = crate.enabled && crate.gameObject.activeInHierarchy
                && System.Math.Abs(crate.transform.position.x - transform.position.x) < Scenes.CRATE_SPACING / 2;
            if (touching && inside.Add(crate))
            {
                SendMessage("OnTriggerEnter2D", crate, SendMessageOptions.DontRequireReceiver);
            }
            else if (!touching && inside.Remove(crate))
            {
                SendMessage("OnTriggerExit2D", crate, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
