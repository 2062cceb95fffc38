/*
 * Runs the pet system as a single shared instance. InitializePet either loads starting values and
 * starts two endless loops or sets neutral stats. PetTaps taps the active world on a timer set by
 * petTapTime. LevelUp checks every second whether enough taps have been collected, then raises the
 * level and the stat multiplier. CheckStats turns the four PetBonusScript bonuses into stats
 * through that multiplier, caps them with CheckStat, and writes the labels. The controller also
 * owns the treat count, the pet window, which bonus buttons read through petActiveWindow, and the
 * pet, treat and avatar selection panels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

class PetController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts reach the controller through this property.
    /// </summary>
    public static PetController instance { get; private set; }

    public bool petReady;

    public float petLevelMultiplier = 1f;

    [Header("Pet LvlUp")]
    public int tapsForLvl;
    public int petLvlstep = 50;
    public int currentTaps;
    public int activePet;

    public TextMeshProUGUI tapForLevel;
    public TextMeshProUGUI level;
    public Image levelProgress;
    float progress;

    [Header("Buy Treats In Pet Buy")]
    public int treatsCount;
    public TextMeshProUGUI treats;
    public GameObject treatsBuy;

    public GameObject avatarSelect;

    [Header("PetWindow")]
    public OknaCanvasScript PetSystem;
    public GameObject blur;
    public TextMeshProUGUI MainPetLevel;
    public TextMeshProUGUI MainTreats;
    public TextMeshProUGUI PetTreatsText;

    public Animator petLevelUpMain;
    public GameObject petPartMain;

    public bool petActiveWindow;

    public AudioSource LevelUpSound;

    /// <summary>
    /// CheckStats fixes the order: 0 tap time, 1 treat chance, 2 crystal chance, 3 more tap money.
    /// </summary>
    public PetBonusScript[] petBonuses = new PetBonusScript[4];

    Animator anim;
    float currentTime;

    public GameObject particleLvlUp;
    public Animator lvlUpAvatar;

    /// <summary>
    /// Caps checked in CheckStat; the crystal and money caps are stored as 1 plus the fraction.
    /// </summary>
    public const float petTapTimeMax = 1f;
    public const float petTreatChanceMax = 1f;
    public const float petCrystalChanceMax = 1.5f;
    public const float petMoreTapMoneyMax = 2f;

    public Sprite currentTreat;
    public Sprite[] treatImages;
    public BuyTreatsScript[] buyTreats;

    public Animator petAnim;
    public GameObject[] petAvatars;
    public GameObject[] petHeads;
    public GameObject[] petTaps;
    public UnlockPet[] petForUnlock;

    public GameObject pets;
    public GameObject[] tapObjectsForPets;

    public ParticleSystem petParticle;

    public Animator treatAddAnim;

    public GameObject[] petHolders;

    public bool petFirstTime;

    public Image[] treatsGraphics;

    /// <summary>
    /// 0 - FOOD 1 - CAT
    /// </summary>
    public int[] petType;

    public GameObject[] buyTreatsIcons;

    public GameObject MainPetPopUp;

    //status
    public int petLevel;
    public float petTapTime;
    public float petTreatChance;
    public float petCrystalChance;
    public float petMoreTapMoney;

    public TextMeshProUGUI petTapTimeStat;
    public TextMeshProUGUI petTreatChanceStat;
    public TextMeshProUGUI petCrystalChanceStat;
    public TextMeshProUGUI petMoreTapMoneyStat;

    #region PetLvlUp
    /// <summary>
    /// Waits one second, then recomputes stats once and checks the tap target every second. Taps
    /// past the target that are counted before a check are lost when currentTaps resets.
    /// </summary>
    IEnumerator LevelUp()
    {
        yield return new WaitForSeconds(1f);
        CheckStats();
        while (true)
        {
                yield return new WaitForSeconds(1f);
                if (currentTaps >= tapsForLvl)
                {
                    petLevel++;
                    // The step is the literal 50, not petLvlstep; leaving level 1 at 200 taps sets
                    // the next target to 250 and the multiplier to 1.01.
                    tapsForLvl += 50;
                    currentTaps = 0;
                    levelProgress.fillAmount = 0;
                    petLevelMultiplier += 0.01f;
                    CheckStats();

                    // Only one of these two plays, depending on whether the pet window is open.
                    PlayLvlUpParticle();
                    PlayLvlUpParticleMain();

                    LevelUpSound.Play();
                }
                ShowTapForLevel();
        }
    }
    #endregion

    #region Change pet
    public void ChangePet(int petID)
    {
        // Six pets are assumed, so petAvatars, petHeads and petTaps need at least six entries; an
        // id outside 0 to 5 hides all of them and keeps the previous petAnim.
        for (int i = 0; i < 6; i++)
        {
            if (petID == i)
            {
                foreach (Image treat in treatsGraphics)
                {
                    treat.sprite = treatImages[i];
                }
                petAvatars[i].SetActive(true);
                petHeads[i].SetActive(true);
                petTaps[i].SetActive(true);
                petAnim = petTaps[i].GetComponent<Animator>();
            }
            else
            {
                petAvatars[i].SetActive(false);
                petHeads[i].SetActive(false);
                petTaps[i].SetActive(false);
            }
        }
    }
    #endregion

    #region Check If Active Treat Buttons and Avatar Buttons
    public void CheckIfActiveTreatBuy()
    {
        foreach (BuyTreatsScript treat in buyTreats)
        {
            // A pack's buy button is enabled exactly when the crystal total covers that pack's
            // price.
            if (GM.instance.AllCrystals < treat.price)
                treat.buy.interactable = false;
            else
                treat.buy.interactable = true;
        }
    }

    public void AvatarEvent(string name)
    {
        AnalyticsController.PetAvatarEvent(name);
    }

    public void CheckIfActiveAvatar()
    {
        foreach (UnlockPet pet in petForUnlock)
        {
            if (pet.buyButton.activeSelf)
            {
                // Only buy buttons still shown are updated, and each pet unlock needs 200
                // crystals.
                if (GM.instance.AllCrystals < 200)
                    pet.buyButton.GetComponent<Button>().interactable = false;
                else
                    pet.buyButton.GetComponent<Button>().interactable = true;
            }
        }
    }
    #endregion

    void PlayLvlUpParticle()
    {
        if(!petActiveWindow)
        StartCoroutine(LvlUpParticle());
    }

    void PlayLvlUpParticleMain()
    {
        if (petActiveWindow)
        StartCoroutine(LvlUpParticleMain());
    }

    IEnumerator LvlUpParticle()
    {
        petLevelUpMain.Play(0);
        petPartMain.SetActive(true);
        yield return new WaitForSeconds(2f);
        petPartMain.SetActive(false);
    }

    IEnumerator LvlUpParticleMain()
    {
        lvlUpAvatar.Play(0);
        particleLvlUp.SetActive(true);
        yield return new WaitForSeconds(2f);
        particleLvlUp.SetActive(false);
    }

    public void ShowTapForLevel()
    {
        tapForLevel.text = currentTaps + "/" + tapsForLvl;
        levelProgress.fillAmount = (float)currentTaps / tapsForLvl;
    }

    public void ShowTreats()
    {
        // petType values other than 0 and 1 leave both icons as they were.
        switch (petType[activePet])
        {
            case 0:
                buyTreatsIcons[0].SetActive(true);
                buyTreatsIcons[1].SetActive(false);
                break;
            case 1:
                buyTreatsIcons[1].SetActive(true);
                buyTreatsIcons[0].SetActive(false);
                break;
        }
        treatsBuy.SetActive(true);
        CheckIfActiveTreatBuy();
    }

    public void CloseTreats()
    {
        treatsBuy.SetActive(false);
    }

    public void ShowPetAvatars()
    {
        CheckIfActiveAvatar();
        avatarSelect.SetActive(true);
    }

    public void CloseAvatars()
    {
        avatarSelect.SetActive(false);
    }

    #region AddTreats
    private void updateTreatsTexts(string treatsText)
    {
        treats.text = treatsText;
        MainTreats.text = treatsText;
        PetTreatsText.text = treatsText;
    }
    public void AddTreats(int amount)
    {
        treatsCount += amount;
        treatAddAnim.Play(0);
        updateTreatsTexts(treatsCount.ToString());
    }
    #endregion

    #region SubtractTreats
    public void SubtractTreats(int amount)
    {
        // No lower bound is checked; PetBonusScript.CheckIfActive keeps upgrades from starting
        // below 5 treats.
        treatsCount -= amount;
        updateTreatsTexts(treatsCount.ToString());
    }
    #endregion

    public void UnlockPetHolder(int id)
    {
        petHolders[id].SetActive(true);
    }

    public void ChangePetsTap(int currentWorld)
    {
        // Passing false keeps the local transform, so the pets keep the same offset under the new
        // world's tap object.
        pets.transform.SetParent(tapObjectsForPets[currentWorld].transform, false);
    }

    /// <summary>
    /// anim is assigned only in the petReady branch of InitializePet, so opening the window before
    /// that fails.
    /// </summary>
    public void PopUp()
    {
        treats.text = treatsCount.ToString();

        GM.instance.blockRay = true;
        GM.instance.swipeAble = false;

        anim.SetTrigger("PopUp");
        blur.SetActive(true);
        blur.GetComponent<Animator>().SetTrigger("PopUp");
        petActiveWindow = true;
        PetSystem.Visible();
        GM.instance.TurnOffTap();

        foreach (PetBonusScript bonus in petBonuses)
        {
            bonus.ShowProgress();
        }
    }

    public void Hide()
    {
        GM.instance.blockRay = false;

        // Clearing PopUp first stops a pending, unused trigger from reopening the window after
        // Hide.
        anim.ResetTrigger("PopUp");
        anim.SetTrigger("Hide");
        blur.GetComponent<Animator>().SetTrigger("Hide");
        blur.SetActive(false);

        GM.instance.swipeAble = true;

        petActiveWindow = false;

        blur.SetActive(false);
        PetSystem.Invisible();
        GM.instance.TurnOnTap();
    }

    public void UpdateStatTime(float bonus, out float stat)
    {
        // Tap time shrinks as the level multiplier grows; bonus 3 with multiplier 1.05 gives 2.85
        // s.
        stat = bonus * (2f - petLevelMultiplier);
    }

    public void UpdateStat(float bonus, out float stat)
    {
        stat = bonus * petLevelMultiplier;
    }

    void BonusMaxed(PetBonusScript bonus)
    {
        bonus.upgradeButton.GetComponent<PetBonusButtonScript>().inactive = true;
        bonus.maxed.SetActive(true);
        bonus.notMaxed.SetActive(false);
        bonus.maxedOut = true;
    }

    void BonusNotMaxed(PetBonusScript bonus)
    {
        bonus.upgradeButton.GetComponent<PetBonusButtonScript>().inactive = false;
        bonus.maxed.SetActive(false);
        bonus.notMaxed.SetActive(true);
        bonus.maxedOut = false;
    }

    /// <summary>
    /// Caps one stat and marks its bonus maxed or not. Tap time is capped from below, the other
    /// three from above.
    /// </summary>
    void CheckStat(int id)
    {
        switch(id)
        {
            case 0:
                if (petTapTime <= petTapTimeMax)
                {
                    BonusMaxed(petBonuses[id]);
                    petTapTime = petTapTimeMax;
                }
                else
                {
                    BonusNotMaxed(petBonuses[id]);
                }
                break;
            case 1:
                if (petTreatChance >= petTreatChanceMax)
                {
                    BonusMaxed(petBonuses[id]);
                    petTreatChance = petTreatChanceMax;
                }
                else
                {
                    BonusNotMaxed(petBonuses[id]);
                }
                break;
            case 2:
                // Crystal chance and money are stored as 1 plus the fraction. A value of 0.22
                // becomes 1.22 and stays below 1.5; a value of 0.5 reaches the cap and is stored
                // as 1.5.
                if (petCrystalChance + 1f >= petCrystalChanceMax)
                {
                    BonusMaxed(petBonuses[id]);
                    petCrystalChance = petCrystalChanceMax;
                }
                else
                {
                    BonusNotMaxed(petBonuses[id]);
                    petCrystalChance++;
                }
                break;
            case 3:
                if (petMoreTapMoney + 1f >= petMoreTapMoneyMax)
                {
                    BonusMaxed(petBonuses[id]);
                    petMoreTapMoney = petMoreTapMoneyMax;
                }
                else
                {
                    BonusNotMaxed(petBonuses[id]);
                    petMoreTapMoney++;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Cases 2 and 3 add 1 each time, so this must run once, right after the four stats are
    /// recomputed, as CheckStats does.
    /// </summary>
    public void CheckIfMaxed()
    { 
        for(int i = 0; i < 4; i++)
        {
            CheckStat(i);
        }
    }

    public void CheckStats()
    {
        UpdateStatTime(petBonuses[0].bonus, out petTapTime);
        UpdateStat(petBonuses[1].bonus, out petTreatChance);
        UpdateStat(petBonuses[2].bonus, out petCrystalChance);
        UpdateStat(petBonuses[3].bonus, out petMoreTapMoney);

        CheckIfMaxed();

        ShowStats();
    }

    public void ShowStats()
    {
        level.text = petLevel.ToString();
        MainPetLevel.text = petLevel.ToString();
        MainTreats.text = treatsCount.ToString();

        // Tap time 2.85 shows "2.85s", treat chance 0.33 shows "+ 33.0%", and a stored crystal
        // chance of 1.22 shows "+ 22.0%".
        petTapTimeStat.text = string.Format("{0:f2}s", petTapTime);
        petTreatChanceStat.text = string.Format("+ {0:f1}%", petTreatChance * 100f);
        petCrystalChanceStat.text = string.Format("+ {0:f1}%", (petCrystalChance - 1f) * 100f);
        petMoreTapMoneyStat.text = string.Format("+ {0:f1}%", (petMoreTapMoney - 1f) * 100f);

        ShowTapForLevel();
    }

    void PetTap()
    {
        // activeWorld counts from 1, while the taps array starts at 0.
        if(GM.instance.taps[GM.instance.activeWorld - 1].gameObject.activeSelf == true)
        GM.instance.taps[GM.instance.activeWorld - 1].Tap();
    }

    #region PetTaps
    /// <summary>
    /// The timer advances 0.1 per 0.1 s step, and each tap adds 0.35 s for the animation, so taps
    /// come about petTapTime + 0.35 s apart: about 3.35 s at the starting 3 s.
    /// </summary>
    IEnumerator PetTaps()
    {
        yield return new WaitForSeconds(0.5f);
        petParticle.Play();
        ChangePet(activePet);
        while (true)
        {
            currentTime += 0.1f;

            if (currentTime >= petTapTime)
            {
                // Resetting first clears a trigger the animator has not consumed yet.
                petAnim.ResetTrigger("Tap");
                petAnim.SetTrigger("Tap");
                yield return new WaitForSeconds(0.35f);
                PetTap();
                currentTime = 0;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
    #endregion

    #region CheckPetHolders

    public void SetHolder(int world, bool state)
    {
        // World 2 maps to holder 0.
        petHolders[world - 2].SetActive(state);
    }

    private void CheckPetHolders()
    {
        int counter = 1;
        foreach(GameObject holder in petHolders)
        {
            // Holder i follows Tapowania[i + 1], so Tapowania needs one more entry than
            // petHolders.
            if(GM.instance.Tapowania[counter].activeSelf)
            {
                holder.SetActive(true);
            }
            else
            {
                holder.SetActive(false);
            }
            counter++;
        }
    }

    #endregion

    public IEnumerator InitializePet()
    {
        yield return new WaitForSeconds(0.5f);
        CheckPetHolders();
        // Without petReady, no loop starts, and the stats take neutral values.
        if (petReady)
        {
            MainPetPopUp.SetActive(true);

            if (!petFirstTime)
            {
                petLevelMultiplier = 1f;
                tapsForLvl = 200;
                currentTaps = 0;
                petLvlstep = 50;
                petLevel = 1;

                // LevelUp calls CheckStats one second after it starts, which replaces these four
                // values with ones computed from petBonuses.
                petTapTime = 3f;
                petTreatChance = 0.33f;
                petCrystalChance = 0.01f;
                petMoreTapMoney = 0.01f;

                petFirstTime = true;
            }

            StartCoroutine(PetTaps());
            anim = GetComponent<Animator>();
            ShowStats();

            StartCoroutine(LevelUp());
        }
        else
        {
            // Money and crystal stats use the 1-plus-fraction form, so 1 means no bonus.
            petMoreTapMoney = 1f;
            petTreatChance = 0f;
            petCrystalChance = 1f;
        }
    }

    void Awake()
    {
        // A second controller destroys its own GameObject, and the first stays as instance.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        StartCoroutine(InitializePet());
    }
}
