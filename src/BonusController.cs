/*
 * Holds the single scene-wide bonus panel. It turns a bonus key and its level into multipliers and
 * chances, and it opens and closes the panel. Bonus_add works out the value for one key and stores
 * it in its own public fields or in static fields of other game classes. It then calls UpdateBonus
 * so the buildings recompute, which only matters for Bonus1 and Bonus7. PopUp and Hide each undo
 * the GM input flags the other one sets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BonusController : MonoBehaviour
{
    public static BonusController instance { get; private set; }
    private Animator anim;
    private const string MORE_MONEY_IN_BUILDINGS = "Bonus1"; //ID 1
    private const string MORE_MONEY_TAP = "Bonus2"; //ID 2
    private const string MORE_MONEY_IN_CRATES = "Bonus3"; //ID 3
    private const string MORE_CRYSTALS_IN_CRATES = "Bonus4"; //ID 4
    private const string RARE_CARDS_IN_CRATES = "Bonus5"; //ID 5
    private const string MORE_PRESTIGE_POINTS = "Bonus6"; //ID 6
    private const string LESS_MONEY_FOR_UPGRADES = "Bonus7"; //ID 7
    private const string LESS_MONEY_FOR_WORLD_UNLOCKS = "Bonus8"; //ID 8
    private const string CRYSTAL_CHANCE = "Bonus12";
    public GameObject blur;
    public Bonus[] bonuses;
    /// <summary>
    /// Scratch reference reused by the UpdateBonus loops. It holds whichever building was visited
    /// last.
    /// </summary>
    private Obiekt_controll obiektControll;
    public bool opened = false;
    /// <summary>
    /// moreGold, moreCrystals and the three card chances start at 0. They only get values once
    /// Bonus_add runs for their key.
    /// </summary>
    public float moreGold = 0;
    public float moreCrystals = 0;
    public float cardChance4 = 0;
    public float cardChance3 = 0;
    public float cardChance2 = 0;
    public GameObject ScrollBarBonus;

    public List<GameObject> bonus = new List<GameObject>();

    private void Awake()
    {
        // Keeps the first instance as the singleton. Any later copy removes its whole GameObject,
        // not just this component.
        if (instance == null)
            instance = this;
        else
            Destroy(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        anim = gameObject.GetComponent<Animator>();
        // Resets the prestige and building-money multipliers to a neutral 1. If Bonus_add for
        // Bonus1 or Bonus6 ran before this Start, the value it set is overwritten here.
        PrestizController.wiecejPrestizu = 1;
        Obiekt_controll.moneyAmountBonus = 1;
    }

    public void PopUp()
    {
        // Blocks raycasts and swiping in GM while the panel is open. Hide restores both.
        opened = true;
        GM.instance.blockRay = true;
        GM.instance.swipeAble = false;
        anim.SetTrigger("PopUp");
        blur.SetActive(true);
        blur.GetComponent<Animator>().SetTrigger("PopUp");
    }

    public void CenterOnBonus(int bonusId)
    {
        // Only IDs 1 and 2 move the scrollbar, to 1 and 0.4. Any other ID leaves the scroll
        // position as it is.
        if (bonusId == 1)
        {
            ScrollBarBonus.GetComponent<Scrollbar>().value = 1f;
        }
        if(bonusId == 2)
        {
            ScrollBarBonus.GetComponent<Scrollbar>().value = 0.4f;
        }
    }

    public void PulseBonus(Bonus bonus)
    {
        // Clears any pending Stop first, so a Stop set earlier cannot cancel this Start in the
        // animator.
        bonus.GetComponent<Animator>().ResetTrigger("Stop");
        bonus.GetComponent<Animator>().SetTrigger("Start");
    }

    public void StopPulseBonus(Bonus bonus)
    {
        bonus.GetComponent<Animator>().SetTrigger("Stop");
    }

    public void Hide()
    {
        // Undoes PopUp's flags and also clears GM.watchingAd. It then re-enables the bonus button,
        // which becomes interactable only after ButtonInactiveHide's 0.5 s delay.
        opened = false;
        GM.instance.blockRay = false;
        anim.SetTrigger("Hide");
        blur.GetComponent<Animator>().SetTrigger("Hide");
        blur.SetActive(false);
        GM.instance.swipeAble = true;
        GM.instance.watchingAd = false;
        GM.instance.Bonus.GetComponent<ButtonInactiveHide>().SetInteractable();
        StopPulseBonus(RemindersController.instance.bonusMoreEarnings);
        StopPulseBonus(RemindersController.instance.cheapUpgradesBonus);
        RemindersController.instance.promoShow = false;
    }

    /// <summary>
    /// Refreshes buildings after a bonus change. Only Bonus1 and Bonus7 have cases here; every
    /// other key does nothing.
    /// </summary>
    private void UpdateBonus(string bonus)
    {
        switch (bonus)
        {
            case MORE_MONEY_IN_BUILDINGS: // ID 1
                // Loops up to the saved object count but indexes GM.instance.buildings. So
                // buildings must hold at least that many entries, or the index throws.
                for (int i = 0; i < SaveLoad.instance.obiekts.Count; i++)
                {
                    obiektControll = GM.instance.buildings[i];
                    obiektControll.UpdateMoneyInUse();
                }
                break;
            case LESS_MONEY_FOR_UPGRADES: // ID 7
                for (int i = 0; i < SaveLoad.instance.obiekts.Count; i++)
                {
                    obiektControll = GM.instance.buildings[i];
                    // Cheaper upgrades affect both the normal and the super upgrade costs, so both
                    // are recomputed.
                    obiektControll.UpdateMoneyForUpgradeInUse();
                    obiektControll.UpdateForSuperUpgrade();
                }
                break;
        }
    }

    private void UpdateTap()
    {
        foreach (GameObject tap in GM.instance.Tapowania)
        {
            tap.GetComponent<TapController>().UpdateTapAmount();
        }
    }

    /// <summary>
    /// Sets the effect of key name at level ilosc. Every case recomputes from the level rather than
    /// stacking on the old value, so two calls with the same level give the same result.
    /// </summary>
    public void Bonus_add(float ilosc, string name)
    {
        switch (name)
        {
            case MORE_MONEY_IN_BUILDINGS:// ID 1
                // Level 0 gives 1. Otherwise the building multiplier doubles per level: level 3
                // gives 2^3 = 8.
                if (ilosc == 0)
                {
                    Obiekt_controll.moneyAmountBonus = 1;
                }
                else
                {
                    Obiekt_controll.moneyAmountBonus = Mathf.Pow(2, ilosc);
                }
                break;

            case MORE_MONEY_TAP:// ID 2
                // No zero branch is needed because 1.25^0 = 1. Level 2 gives 1.5625, and the tap
                // objects are refreshed at once.
                TapController.mocniejszeTapowanie = Mathf.Pow(1.25f, ilosc);
                UpdateTap();
                break;

            case MORE_MONEY_IN_CRATES:// ID 3
                if (ilosc == 0)
                {
                    moreGold = 1;
                }
                else
                {
                    // Compounds 20% per level: level 2 gives 1.2^2 = 1.44.
                    moreGold = Mathf.Pow(1.2f, ilosc);
                }
                break;

            case MORE_CRYSTALS_IN_CRATES:// ID 4
                // Grows linearly, not compounded: level 4 gives 1 + 0.05 * 4 = 1.2. Zero or
                // negative levels keep 1.
                float cMultiplier = 1;
                if (ilosc > 0)
                {
                    cMultiplier += 0.05f * ilosc;
                }
                moreCrystals = cMultiplier;
                break;

            case RARE_CARDS_IN_CRATES:// ID 5
                float bMultiplier = 1;
                // The base chances are reset on every call, so the scaling never compounds. Level
                // 5 gives a factor of 1.1 and chances of 0.022, 0.198 and 0.33.
                cardChance4 = 0.02f;
                cardChance3 = 0.18f;
                cardChance2 = 0.30f;
                if (ilosc > 0)
                {
                    bMultiplier += 0.02f * ilosc;
                }
                cardChance4 *= bMultiplier;
                cardChance3 *= bMultiplier;
                cardChance2 *= bMultiplier;
                break;

            case MORE_PRESTIGE_POINTS:// ID 6
                if (ilosc == 0)
                {
                    PrestizController.wiecejPrestizu = 1;
                }
                else
                {
                    // Level 10 gives about 1.63. Prestige is recounted only on this branch, so
                    // level 0 restores the factor without a recount.
                    PrestizController.wiecejPrestizu = Mathf.Pow(1.05f, ilosc);
                    PrestizController.instance.CountPrestige();
                }
                break;

            case LESS_MONEY_FOR_UPGRADES:// ID 7
                if (ilosc == 0)
                {
                    Obiekt_controll.tanszeUlepszenia = 1;
                }
                else
                {
                    // Costs shrink 2% per level, compounded: level 10 gives 0.98^10, about 0.817.
                    Obiekt_controll.tanszeUlepszenia = Mathf.Pow(0.98f, ilosc);
                }
                break;

            case LESS_MONEY_FOR_WORLD_UNLOCKS:// ID 8
                if (ilosc == 0)
                {
                    Odblokuj.tanszeOdblokowanie = 1;
                }
                else
                {
                    // Uses the same 0.98-per-level curve as Bonus7. No building refresh follows,
                    // since UpdateBonus has no case for this key.
                    Odblokuj.tanszeOdblokowanie = Mathf.Pow(0.98f, ilosc);
                }
                break;

            case CRYSTAL_CHANCE: // Bonus12
                // The 0.33 base grows by 30% of itself per level for levels 1 to 15. Level 15
                // gives 0.33 * 5.5 = 1.815. Any level outside 1 to 15 leaves 0.33.
                TapController.szansaNaKrysztal = 0.33f;
                if (ilosc > 0 && ilosc <= 15)
                {
                    TapController.szansaNaKrysztal *= 1 + 0.3f * ilosc;
                }
                break;

        }

        // Runs for every key, including unknown ones, for which neither switch changes anything.
        UpdateBonus(name);
    }
}
