// The Main scene as the host builds it: the game manager, the five worlds with their tap spots, buildings,
// buy fields and lock overlays, the particle pools, and every window of the game (each area in its own
// Main.<Area>.cs). Paths that the typed commands use: World 1/TapHolder/Tap1, World 1/Buy1..Buy4 (buy fields),
// World 1/Obiekt1 (the building, with Upgrade and UpgradeMilestone, Level, Time, Income), World 2/Unlock2, UI/Top.
using System.Collections.Generic;
using ScottGarland;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Cycle seconds of the 20 buildings, as the scene set them.</summary>
    private static readonly float[] cycleTimes = { 1, 3, 6, 12, 24, 48, 96, 192, 384, 768, 1536, 3072, 6144, 12288, 24576, 36864, 49152, 73728, 98304, 147456 };
    /// <summary>First building index of each world (world 1 = 0-3, 2 = 4-6, 3 = 7-10, 4 = 11-14, 5 = 15-19).</summary>
    private static readonly int[] worldStart = { 0, 4, 7, 11, 15, 20 };
    /// <summary>
    /// Indexed by a building's place within its world (id minus its world's worldStart), so places
    /// 3 and 4 both get "E". Place 4 exists only in world 5, the one world with five buildings
    /// (15-19).
    /// </summary>
    private static readonly string[] buildingTypes = { "B", "C", "D", "E", "E" };

    /// <summary>
    /// BuildMain sets both before anything else. BuildTutorial and LinkTutorial then read them, as
    /// BuildWorlds and BuildParticles do.
    /// </summary>
    public static GM gm;
    public static GameObject ui;

    /// <summary>
    /// The order matters. The particle pools come before BuildWorlds, which wires
    /// gm.unlockParticles[w - 2]. BuildTutorial needs gm.Worlds[0], so it follows BuildWorlds.
    /// LinkTutorial runs last, because TutorialButton yields null for any button not built yet.
    /// </summary>
    private static void BuildMain()
    {
        GameObject managers = Obj("Managers");
        SaveLoad saveLoad = Add<SaveLoad>(Obj("SaveLoad", managers));
        gm = Add<GM>(Obj("GM", managers));
        gm.cameraMain = Add<Camera>(Obj("Camera", managers));
        gm.cameraMain.tag = "MainCamera";
        ui = Obj("UI");
        GameObject top = Obj("Top", ui);
        // Label returns the GameObject; the Text that GM writes the money into is taken from it.
        gm.MoneyShowText = Label(top, "Money", "").GetComponent<Text>();
        gm.CrystalsShowText = Label(top, "Crystals", "").GetComponent<Text>();
        BuildParticles(managers);
        BuildWorlds(saveLoad);
        BuildTutorial();
        BuildPrestige();
        BuildCards();
        BuildCrates();
        BuildPet();
        BuildOffline();
        BuildBonuses();
        BuildOther();
        BuildProfileButton();
        LinkTutorial();
    }

    private static void BuildParticles(GameObject managers)
    {
        GameObject pools = Obj("Particles", managers);
        // Objects are named name plus index, so "Mile1_" gives Mile1_0 to Mile1_3. GM.Awake copies
        // this array's length, 10, into particleCount.
        gm.particles = Pool<ParticleScript>(pools, "Particle", 10);
        gm.particlesMile = Pool<ParticleScript>(pools, "Mile", 4);
        gm.particlesMile1 = Pool<ParticleScript>(pools, "Mile1_", 4);
        gm.particlesMile2 = Pool<ParticleScript>(pools, "Mile2_", 4);
        gm.particlesMile3 = Pool<ParticleScript>(pools, "Mile3_", 4);
        gm.particlesMile4 = Pool<ParticleScript>(pools, "Mile4_", 4);
        gm.leafParticles = new List<GameObject>(Pool<LeafPopScript>(pools, "Leaf", 10));
        gm.unlockParticles = Pool<UnlockParticlesScript>(pools, "Unlock", 4);
    }

    /// <summary>
    /// Each pooled object starts inactive. Its T goes through Add, so its empty engine-typed fields
    /// are filled when Build ends. The method returns the GameObjects, not the components.
    /// </summary>
    private static GameObject[] Pool<T>(GameObject parent, string name, int count) where T : Component
    {
        GameObject[] pool = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            pool[i] = Obj(name + i, parent, false);
            Add<T>(pool[i]);
        }
        return pool;
    }

    private static void BuildWorlds(SaveLoad saveLoad)
    {
        // 20 buildings match cycleTimes' length and worldStart's last entry.
        gm.Worlds = new GameObject[5];
        gm.Tapowania = new List<GameObject>();
        gm.buildings = new List<Obiekt_controll>();
        gm.budynki = new GameObject[20];
        for (int w = 1; w <= 5; w++)
        {
            GameObject world = Obj("World " + w);
            // Worlds sit 10 units apart; world 3 is at x = 20. ChangeWorld moves the camera to the
            // chosen world's x.
            world.transform.position = new Vector3((w - 1) * 10, 0, 0);
            Add<WorldControll>(world);
            gm.Worlds[w - 1] = world;
            // Slots finds a world's tap spot as the first child of a holder tagged "A".
            GameObject tapHolder = Obj("TapHolder", world);
            tapHolder.tag = "A";
            GameObject tapSpot = Obj("Tap" + w, tapHolder);
            tapSpot.AddComponent<BoxCollider2D>();
            TapController tap = Add<TapController>(tapSpot);
            // ID counts worlds from 0, so world 1's tap has ID 0.
            tap.ID = w - 1;
            tap.nameTap = "Tap" + w;
            tap.moneyFloatCount = 5;
            tap.moneyCritFloatCount = 3;
            tap.krysztalCount = 3;
            tap.parent = tapSpot.transform;
            tap.audioTap = Obj("AudioTap", tapSpot);
            tap.audioTap.AddComponent<AudioSource>();
            tap.audioCritTap = Obj("AudioCritTap", tapSpot);
            tap.audioCritTap.AddComponent<AudioSource>();
            tap.audioKrysztalTap = Obj("AudioCrystal", tapSpot);
            tap.audioKrysztalTap.AddComponent<AudioSource>();
            tap.moneyFloatText = Template<MoneyNormalTap>("MoneyFloat");
            tap.moneyCritFloatText = Template<MoneyPopUpScript>("MoneyCritFloat");
            tap.krysztal = Template<Transform>("Crystal");
            tap.treatPrefab = Template<TreatsScript>("Treat");
            gm.Tapowania.Add(tapSpot);
            List<Obiekt_controll> inWorld = new List<Obiekt_controll>();
            // Example: for w = 2, ids 4 to 6 get places 0 to 2 and so types B, C and D, one cycle
            // time each from cycleTimes.
            for (int id = worldStart[w - 1]; id < worldStart[w]; id++)
            {
                inWorld.Add(Building(world, w, id, id - worldStart[w - 1], tap));
            }
            // tap.obiekt holds only this world's buildings, while gm.buildings collects all 20
            // across the worlds.
            tap.obiekt = inWorld.ToArray();
            // World 1 has no lock. Worlds 2 to 5 use unlockParticles[0] to [3], which matches the
            // Unlock pool of 4.
            if (w >= 2)
            {
                // Each lock has a name of its own: SaveLoad keeps the unlocked lands by it.
                Odblokuj unlock = Add<Odblokuj>(Obj("Unlock" + w, world));
                // The button also shows the land's tap spot and its pet holder, as the scene's onClick list did.
                Button unlockButton = unlock.gameObject.AddComponent<Button>();
                unlockButton.onClick.AddListener(unlock.Unlock);
                // tapSpot and holder are declared inside the loop body, so each lambda keeps its
                // own world's values. World 2's button unlocks pet holder 0.
                unlockButton.onClick.AddListener(() => tapSpot.SetActive(true));
                int holder = w - 2;
                unlockButton.onClick.AddListener(() => PetController.instance.UnlockPetHolder(holder));
                Label(unlock.gameObject, "Text", "");
                unlock.worldType = w;
                unlock.Tap = tapSpot;
                unlock.World = world;
                saveLoad.tapUnlocks.Add(unlock);
                gm.unlockParticles[w - 2].GetComponent<UnlockParticlesScript>().unlock = unlock.gameObject;
            }
        }
        // This runs after the loop because every building needs the first world's tap,
        // Tapowania[0]. SaveLoad receives the buildings in id order 0 to 19, the order
        // gm.buildings was filled.
        foreach (Obiekt_controll building in gm.buildings)
        {
            building.tapButtonFirstWorld = gm.Tapowania[0].GetComponent<TapController>();
            saveLoad.obiekts.Add(building.gameObject);
        }
    }

    /// <summary>
    /// id is the global index (0-19), place the index within the world. Object names are 1-based:
    /// id 4 gives Budynek5, Buy5 and Obiekt5. The Budynek object starts inactive.
    /// </summary>
    private static Obiekt_controll Building(GameObject world, int w, int id, int place, TapController tap)
    {
        GameObject visual = Obj("Budynek" + (id + 1), world, false);
        gm.budynki[id] = visual;
        KupPole buy = Add<KupPole>(Obj("Buy" + (id + 1), world));
        buy.gameObject.AddComponent<Button>().onClick.AddListener(buy.Kup);
        buy.cenaText = Label(buy.gameObject, "Price", "").GetComponent<Text>();
        GameObject go = Obj("Obiekt" + (id + 1), world);
        go.AddComponent<AudioSource>();
        Obiekt_controll building = Add<Obiekt_controll>(go);
        // KupPole and Obiekt_controll point at each other. GM.CheckIfActiveBuy reaches the buy
        // field through building.unlockObject.
        buy.obiekt = building;
        building.unlockObject = buy;
        building.currentWorld = w;
        building.obiektId = id;
        building.obiektType = buildingTypes[place];
        // lvl starts at 1. Example: id 4 gets a 24-second cycle.
        building.time = cycleTimes[id];
        building.lvl = 1;
        // Both upgrade buttons call the same Upgrade on a click. Host.Holds then gives each
        // button's object the building's press and release handlers for holding.
        building.upgrade = Btn(go, "Upgrade", "", building.Upgrade);
        building.upgradeMilestone = Btn(go, "UpgradeMilestone", "", building.Upgrade);
        Host.Holds[building.upgrade.gameObject] = (building.PressButton, building.StopPressing);
        Host.Holds[building.upgradeMilestone.gameObject] = (building.PressButton, building.StopPressing);
        building.poziom_text = Label(go, "Level", "").GetComponent<Text>();
        building.poziom_text.gameObject.AddComponent<Animator>();
        building.Sek = Label(go, "Time", "");
        // The bars are kept as the Transforms of their Image objects.
        building.Bar_Lvl = Obj("LevelBar", go).AddComponent<Image>().transform;
        building.Bar_money = Obj("MoneyBar", go).AddComponent<Image>().transform;
        building.kasa_text = Obj("Income", go).AddComponent<TextMeshProUGUI>();
        building.moneys = Obj("MoneyPop", go).AddComponent<Animator>();
        // The TextMeshProUGUI goes on a child named Text under MoneyPop, not on the animated
        // object itself.
        Obj("Text", building.moneys.gameObject).AddComponent<TextMeshProUGUI>();
        building.audioUpgrade = Obj("AudioUpgrade", go);
        building.audioUpgrade.AddComponent<AudioSource>();
        building.audioMilestoneUpgrade = Obj("AudioMilestone", go);
        building.audioMilestoneUpgrade.AddComponent<AudioSource>();
        gm.buildings.Add(building);
        return building;
    }

    /// <summary>A prefab: an object outside the scene that Instantiate copies.</summary>
    private static GameObject Template<T>(string name) where T : Component
    {
        // Transform gets no component added, since every GameObject already has one. Any other T
        // is added with AddComponent rather than Add, so it never joins the built list; its blanks
        // are filled right here, with no skipped fields.
        GameObject go = Engine.Asset(name);
        if (typeof(T) != typeof(Transform))
        {
            Engine.FillBlanks(go.AddComponent<T>());
        }
        return go;
    }
}
