// The Main scene's pet window and donuts, as the scene held it (see Main.cs). Paths that the typed commands use:
// UI/PetButton (tap: opens the pet window; shows the pet's level and treats), UI/PetWindow/Close,
// UI/PetWindow/Treats (the treat shop: UI/PetWindow/TreatShop/Buy1..3, Close), UI/PetWindow/Bonuses/<Stat>/Upgrade
// (tap or hold: 5 treats a step; stats TapTime, TreatChance, CrystalChance, TapMoney), UI/PetWindow/Avatars (the
// avatars: UI/PetWindow/AvatarSelect/Avatar0..5/Buy and /Select, Close), and a donut on a bought building:
// World <w>/Obiekt<n>/DonutHolder/Donut<id> (tap it; `show World 1` tells where one is).
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Before this runs, gm.Worlds must hold five worlds, each entry of gm.Tapowania must carry a
    /// TapController with a treatPrefab, and gm.buildings must be filled for BuildDonuts.
    /// </summary>
    private static void BuildPet()
    {
        GameObject window = Obj("PetWindow", ui);
        window.AddComponent<Animator>();
        // The window's Canvas starts disabled, and the OknaCanvasScript on the same object becomes
        // pet.PetSystem.
        window.AddComponent<Canvas>().enabled = false;
        PetController pet = Add<PetController>(window);
        pet.PetSystem = window.AddComponent<OknaCanvasScript>();
        // Nothing in the game sets petReady (the save only keeps it): the scene had the pet ready from the start.
        pet.petReady = true;
        // Six entries, one per pet, matching the six objects that each PetRow makes. The values
        // alternate 0 and 1.
        pet.petType = new[] { 0, 1, 0, 1, 0, 1 };
        pet.treatImages = new Sprite[6];
        // The treat sprites load as Treat0 to Treat5. Each is null if its path is missing.
        for (int i = 0; i < 6; i++)
        {
            pet.treatImages[i] = Resources.Load<Sprite>("Treat" + i);
        }
        // The blur is made under ui rather than the window.
        pet.blur = Obj("Blur", ui, false);
        pet.blur.AddComponent<Animator>();
        pet.level = PetText(window, "Level");
        pet.tapForLevel = PetText(window, "TapsForLevel");
        pet.levelProgress = PetImage(window, "LevelProgress");
        pet.treats = PetText(window, "TreatsCount");
        pet.particleLvlUp = Obj("LevelUpParticle", window, false);
        GameObject avatar = Obj("Avatar", window);
        pet.lvlUpAvatar = avatar.AddComponent<Animator>();
        pet.petAvatars = PetRow(avatar, "Pet");
        Btn(window, "Close", "Close", pet.Hide);
        Btn(window, "Treats", "Buy treats", pet.ShowTreats);
        Btn(window, "Avatars", "Avatars", pet.ShowPetAvatars);

        // The four stats: tap interval (s), treat chance, crystal chance and tap money, each raised by its step
        // (start values as InitializePet's defaults; steps and prices chosen: the scene's values are not known).
        string[] stats = { "TapTime", "TreatChance", "CrystalChance", "TapMoney" };
        // The entries line up with stats by index, so TapTime starts at 3 and one step of -0.1
        // gives 2.9.
        float[] start = { 3f, 0.33f, 0.01f, 0.01f };
        float[] step = { -0.1f, 0.02f, 0.02f, 0.05f };
        GameObject bonuses = Obj("Bonuses", window);
        TextMeshProUGUI[] statTexts = new TextMeshProUGUI[4];
        // The loop index is the bonus's petBonusID and its slot in pet.petBonuses. Slots 0 to 3
        // are written by index, so petBonuses must already have room for four.
        for (int i = 0; i < 4; i++)
        {
            GameObject go = Obj(stats[i], bonuses);
            go.AddComponent<Animator>();
            PetBonusScript bonus = Add<PetBonusScript>(go);
            bonus.petBonusID = i;
            bonus.bonus = start[i];
            bonus.bonusMultiplier = step[i];
            bonus.price = 10;
            bonus.priceMultiplier = 5;
            statTexts[i] = PetText(go, "Stat");
            bonus.progressText = PetText(go, "Progress");
            bonus.maxed = Obj("Maxed", go, false);
            bonus.notMaxed = Obj("NotMaxed", go);
            bonus.particle = Obj("Particle", go, false);
            bonus.bonusText = Obj("BonusText", go, false);
            GameObject up = Obj("Upgrade", go);
            // NameToLayer gives -1 when no layer of that name exists, so the project must define
            // "PetUpgrades".
            up.layer = LayerMask.NameToLayer("PetUpgrades");
            up.AddComponent<BoxCollider2D>();
            PetBonusButtonScript button = Add<PetBonusButtonScript>(up);
            button.buttonImage = up.AddComponent<Image>();
            button.petBonus = bonus;
            bonus.upgradeButton = up;
            pet.petBonuses[i] = bonus;
        }
        // statTexts follows the stats order: tap time, treat chance, crystal chance and tap money.
        pet.petTapTimeStat = statTexts[0];
        pet.petTreatChanceStat = statTexts[1];
        pet.petCrystalChanceStat = statTexts[2];
        pet.petMoreTapMoneyStat = statTexts[3];

        GameObject shop = Obj("TreatShop", window, false);
        pet.treatsBuy = shop;
        pet.PetTreatsText = PetText(shop, "TreatsCount");
        pet.buyTreatsIcons = new[] { Obj("Food", shop, false), Obj("CatFood", shop, false) };
        // amounts and prices pair by index: Buy1 is 10 treats for 5 crystals, Buy2 50 for 20, and
        // Buy3 150 for 50.
        int[] amounts = { 10, 50, 150 };
        int[] prices = { 5, 20, 50 };
        pet.buyTreats = new BuyTreatsScript[3];
        for (int i = 0; i < 3; i++)
        {
            // The button is made with no handler because its BuyTreatsScript doesn't exist yet.
            // BuyTreat is added once the offer is filled in.
            Button buy = Btn(shop, "Buy" + (i + 1), amounts[i] + " treats: " + prices[i] + " crystals", null);
            buy.gameObject.AddComponent<Animator>();
            BuyTreatsScript offer = Add<BuyTreatsScript>(buy.gameObject);
            offer.amount = amounts[i];
            offer.price = prices[i];
            offer.buy = buy;
            buy.onClick.AddListener(offer.BuyTreat);
            pet.buyTreats[i] = offer;
        }
        Btn(shop, "Close", "Close", pet.CloseTreats);

        GameObject select = Obj("AvatarSelect", window, false);
        pet.avatarSelect = select;
        pet.petForUnlock = new UnlockPet[6];
        for (int i = 0; i < 6; i++)
        {
            GameObject go = Obj("Avatar" + i, select);
            UnlockPet unlock = Add<UnlockPet>(go);
            unlock.ID = i;
            // The name is copied so each lambda passes its own avatar name, e.g. "Avatar3". On a
            // click, Unlock runs first and AvatarEvent second.
            string avatarName = go.name;
            Button buy = Btn(go, "Buy", "Unlock: 200 crystals", unlock.Unlock);
            buy.onClick.AddListener(() => pet.AvatarEvent(avatarName));
            unlock.buyButton = buy.gameObject;
            unlock.selectButton = Btn(go, "Select", "Select", unlock.SelectPet).gameObject;
            // Each avatar starts with only Buy shown. Select and the "Selected" label stay hidden.
            unlock.selectButton.SetActive(false);
            unlock.active = Label(go, "Active", "Selected");
            unlock.active.SetActive(false);
            unlock.Shadow = Obj("Shadow", go);
            unlock.Shadow.AddComponent<Animator>();
            unlock.Pet = Obj("Pet", go, false);
            unlock.particles = Obj("Particles", go);
            unlock.particles.AddComponent<ParticleSystem>();
            pet.petForUnlock[i] = unlock;
        }
        Btn(select, "Close", "Close", pet.CloseAvatars);

        // The pet on the main screen: tapped, it opens the window; treats from taps fly to its counter.
        GameObject main = Obj("PetButton", ui, false);
        // The position is set in world units on the transform.
        main.transform.position = new Vector3(-2, 4, 0);
        main.AddComponent<BoxCollider2D>();
        Add<PetPopUpScript>(main);
        pet.MainPetPopUp = main;
        pet.petLevelUpMain = main.AddComponent<Animator>();
        pet.petPartMain = Obj("LevelUpParticle", main, false);
        pet.petHeads = PetRow(main, "Head");
        pet.MainPetLevel = PetText(main, "Level");
        pet.MainTreats = PetText(main, "Treats");
        pet.treatAddAnim = pet.MainTreats.gameObject.AddComponent<Animator>();
        // gm keeps the treat counter's transform as the place where treats from taps fly to.
        gm.TapTreatTarget = pet.MainTreats.transform;
        // Three treat icons: on the main button, in the window and in the shop, in that order.
        pet.treatsGraphics = new[] { PetImage(main, "TreatIcon"), PetImage(window, "TreatIcon"), PetImage(shop, "TreatIcon") };
        // The treat prefab (made in Main.cs) carries the Animator that TreatsScript.OnEnable plays.
        foreach (GameObject spot in gm.Tapowania)
        {
            // GetComponent is called on every tap spot, so a spot without a TapController stops
            // the build here.
            spot.GetComponent<TapController>().treatPrefab.AddComponent<Animator>();
        }

        // The tapping pet sits by the tap spot of the shown world; worlds 2-5 show their holder once unlocked.
        pet.tapObjectsForPets = new GameObject[5];
        pet.petHolders = new GameObject[4];
        for (int w = 1; w <= 5; w++)
        {
            // Only world 1's holder starts active.
            GameObject holder = Obj("PetHolder", gm.Worlds[w - 1], w == 1);
            pet.tapObjectsForPets[w - 1] = holder;
            if (w >= 2)
            {
                pet.petHolders[w - 2] = holder;
            }
        }
        // The six tapping pets are built under world 1's holder only.
        pet.pets = Obj("Pets", pet.tapObjectsForPets[0]);
        pet.petParticle = pet.pets.AddComponent<ParticleSystem>();
        pet.petTaps = PetRow(pet.pets, "Pet");
        foreach (GameObject tapping in pet.petTaps)
        {
            tapping.AddComponent<Animator>();
        }

        BuildDonuts();
    }

    private static TextMeshProUGUI PetText(GameObject parent, string name)
    {
        return Obj(name, parent).AddComponent<TextMeshProUGUI>();
    }

    private static Image PetImage(GameObject parent, string name)
    {
        return Obj(name, parent).AddComponent<Image>();
    }

    /// <summary>Six inactive objects, one per pet.</summary>
    private static GameObject[] PetRow(GameObject parent, string name)
    {
        // The names come out as name + index, e.g. Head0 to Head5. Each object starts inactive.
        GameObject[] row = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            row[i] = Obj(name + i, parent, false);
        }
        return row;
    }

    private static void BuildDonuts()
    {
        GameObject go = Obj("Donuts", ui);
        DonutController donuts = Add<DonutController>(go);
        donuts.donutParent = Obj("Pool", go, false).transform;
        // Donut ids: 1-2 crit chance, 3-4 building earnings, 5-6 tap money (multiplier, seconds), 7 a crystal, 8 instant money.
        float[] bonus = { 2, 3, 1.5f, 2, 2, 3, 0, 0 };
        float[] seconds = { 30, 30, 60, 60, 30, 30, 0, 0 };
        donuts.Donuts = new DonutScript[8];
        for (int i = 0; i < 8; i++)
        {
            GameObject d = Obj("Donut" + (i + 1), donuts.donutParent.gameObject);
            d.AddComponent<BoxCollider2D>();
            Label(d, "Label", "Donut");
            DonutScript donut = Add<DonutScript>(d);
            donut.donutID = i + 1;
            donut.icon = Resources.Load<Sprite>("Donut" + (i + 1));
            donut.donutNormalBonus = bonus[i];
            donut.donutNormalTimeBonus = seconds[i];
            donut.donutBoostedBonus = bonus[i];
            // A boosted donut keeps the same multiplier but runs twice as long: donut 3's 60
            // seconds become 120.
            donut.donutBoostedTimeBonus = seconds[i] * 2;
            donut.donutNormalBonusText = donut.donutBoostedBonusText = "x" + bonus[i];
            donuts.Donuts[i] = donut;
        }
        // There are 20 holder slots, indexed by obiektId, so every building's id must fall from 0
        // to 19. A repeated id keeps only the last holder.
        donuts.DonutsHolders = new GameObject[20];
        // currentWorld runs from 1 to 5 and maps to lists 0 to 4. Within each world, buildings
        // keep their order from gm.buildings.
        List<GameObject>[] inWorld = { new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>() };
        foreach (Obiekt_controll building in gm.buildings)
        {
            GameObject holder = Obj("DonutHolder", building.gameObject, false);
            Add<DonutHolderScript>(holder);
            donuts.DonutsHolders[building.obiektId] = holder;
            inWorld[building.currentWorld - 1].Add(building.gameObject);
        }
        donuts.buildingWorld1 = inWorld[0].ToArray();
        donuts.buildingWorld2 = inWorld[1].ToArray();
        donuts.buildingWorld3 = inWorld[2].ToArray();
        donuts.buildingWorld4 = inWorld[3].ToArray();
        donuts.buildingWorld5 = inWorld[4].ToArray();

        GameObject popup = Obj("DonutPopUp", ui);
        // The pop-up's Canvas starts disabled, and its OknaCanvasScript becomes DonutPopUp.
        popup.AddComponent<Canvas>().enabled = false;
        donuts.DonutPopUp = popup.AddComponent<OknaCanvasScript>();
        donuts.description = PetText(popup, "Description");
        donuts.icon = PetImage(popup, "Icon");
        donuts.normalBonus = PetText(popup, "Bonus");
        donuts.normalBonusTime = PetText(popup, "BonusTime");
        donuts.specialBonus = PetText(popup, "SpecialBonus");
        donuts.specialBonusTime = PetText(popup, "SpecialBonusTime");
        // The timer object starts active, and its Animator becomes DonutTimerPop.
        GameObject timer = Obj("DonutTimer", ui);
        donuts.DonutTimerPop = timer.AddComponent<Animator>();
        donuts.timerIcon = PetImage(timer, "Icon");
        donuts.timer = PetText(timer, "Time");
    }
}
