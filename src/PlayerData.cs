/*
 * Serializable save record for player progress: currencies, per-building state in parallel lists,
 * cards, achievements, piniat counts and timestamps. Prestige resets the per-run part of this same
 * object and returns it, keeping prestige currency, permanent piniats and the other fields as they
 * were.
 */
using System.Collections.Generic;

[System.Serializable]
public class PlayerData
{
    public Dictionary<string, bool> obj = new Dictionary<string, bool>();
    public Dictionary<string, bool> odblokowane = new Dictionary<string, bool>();
    public double moneyPerSec = 0;
    /// <summary>
    /// Money totals are held as strings that start at CaesarCipher.Zero, not as numbers.
    /// </summary>
    public string allMoney = CaesarCipher.Zero;
    public string allCrystals = CaesarCipher.Zero;
    private bool movable = false;
    public bool swipeAble = false;
    public double prestiz = 0;
    public bool nagrodaAktywna = false;
    public List<bool> unlocks = new List<bool>();
    public List<bool> milestone = new List<bool>();
    public double zarobionaKasa = 0;
    public int ileKrysztal = 0;
    public int ileSkrzynek = 0;
    public int ileKart = 0;
    public int iloscOsiagniec = 0;

    /// <summary>
    /// The per-building lists are parallel: one index refers to one building, and Prestige resets
    /// them by that index.
    /// </summary>
    public List<double> moneyAmount = new List<double>();
    public List<double> moneyUpgrade = new List<double>();
    public List<double> moneyForUpgrade = new List<double>();
    public List<double> moneyToEarn = new List<double>();
    public List<double> moneyToUpgrade = new List<double>();
    public List<int> lvl = new List<int>();
    public List<float> time = new List<float>();
    public List<float> barAmount = new List<float>();
    public List<float> fillvl = new List<float>();
    public List<float> filAmount = new List<float>();
    public List<float> currentTimeObiekt = new List<float>();
    public List<float> currentSecs = new List<float>();
    public List<bool> buildingActive = new List<bool>();
    public List<double> lastPoziom = new List<double>();

    public double posiadanePrestize = 0;
    public double maxMoneyPerSec = 0;
    public int lastMoneyPerSec = 0;
    public double lastOnlineBuildingsIncome = 0;
    /// <summary>
    /// new DateTime() equals DateTime.MinValue until a save sets a real time.
    /// </summary>
    public System.DateTime lastOnlineDateTime = new System.DateTime();

    public int ileKlik = 0;
    public double ileKasa = 0;
    public int ileUlepszen = 0;
    public double ilePrestizy = 0;
    public double ostatniPrestiz = 0;
    public List<bool> unlocked = new List<bool>();
    public List<int> level = new List<int>();

    public int cardInSlot1 = 0;
    public int cardInSlot2 = 0;
    public int cardInSlot3 = 0;

    public List<int> idKartOtrzymanych = new List<int>();
    public List<float> iloscUzytych = new List<float>();
    public List<int> iloscUzyc = new List<int>();
    public List<int> cena = new List<int>();
    public List<int> count = new List<int>();
    public float szansaNaKrysztal = 0;

    public bool tapButtonUnlockedW2;
    public bool tapButtonUnlockedW3;
    public bool tapButtonUnlockedW4;
    public bool tapButtonUnlockedW5;
    public double timeLog;
    public int log = 0;
    public bool odebrane = false;
    public double godz = 0;
    public double min = 0;
    public double sec = 0;
    public string przeszlyCzasString;
    public double oldMoneyPrestige;
    public double hour;
    public double minute;
    public double seconds;
    public double timeLogSkrzynka;
    public System.DateTime savedAt = new System.DateTime();

    public List<string> purchaseTokens = new List<string>();

    /// <summary>
    /// boughtPiniatsCount includes piniats bought in the current run; Prestige subtracts
    /// boughtPiniatsPrestige from it.
    /// </summary>
    public int boughtPiniatsCount = 0;
    public int boughtPiniatsPrestige = 0;
    public int boughtPiniatsPermanent = 0;
    public List<bool> boughtPiniat = new List<bool>();
    public List<bool> boughtPiniatPermanent = new List<bool>();
    public bool addedPrestige;
    public double gameSeconds = 0;

    /// <summary>
    /// Mutates this instance rather than building a new one. Each per-building list it touches must
    /// hold at least SaveLoad.instance.obiekts.Count entries, or the indexer throws. Building
    /// levels return to 1, and bars, timers and active flags return to zero or false.
    /// </summary>
    public PlayerData Prestige()
    {
        obj = new Dictionary<string, bool>();
        odblokowane = new Dictionary<string, bool>();
        allMoney = CaesarCipher.Zero;
        moneyPerSec = 0;
        // MinValue is the same value a fresh PlayerData starts with.
        savedAt = System.DateTime.MinValue;
        for (int i = 0; i < SaveLoad.instance.obiekts.Count; i++)
        {
            lvl[i] = 1;
            fillvl[i] = 0f;
            filAmount[i] = 0f;
            barAmount[i] = 0f;
            currentTimeObiekt[i] = 0f;
            buildingActive[i] = false;
        }

        for (int i = 0; i < boughtPiniat.Count; i++)
        {
            boughtPiniat[i] = false;
        }
        for (int i = 0; i < unlocks.Count; i++)
        {
            unlocks[i] = false;
        }
        // With 5 piniats, 2 of them bought this run, 3 remain after prestige.
        boughtPiniatsCount -= boughtPiniatsPrestige;
        boughtPiniatsPrestige = 0;
        return this;
    }
}
