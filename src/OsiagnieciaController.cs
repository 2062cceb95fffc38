/*
 * Runs the achievements panel and reports achievements through Unity's Social API. Start caches
 * the animator, builds a pool of hidden crystal objects, queues CheckUnlockedLands for one second
 * later, and starts a coroutine that walks the achievements list. Level achievements are reported
 * once an entry's level reaches its threshold in achievementsLevels, and land achievements
 * (entries 11 to 14) are reported by land number 2 to 5. A successful report sets
 * achievementGPGsShowed so the entry is skipped afterwards. PopUp and Hide toggle the panel, the
 * backdrop, GM.instance.blockRay and GM.instance.swipeAble.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine; 



public class OsiagnieciaController : MonoBehaviour
{

    /// <summary>
    /// Awake assigns the first instance here, and any later copy destroys its GameObject.
    /// </summary>
    public static OsiagnieciaController instance { get; private set; }

    private Animator anim;
    public GameObject blur;

    public Transform endPoint;
    public GameObject crystal;
    public List<GameObject> crystalsList;
    public Transform parent;

    public bool activeAchievement;

    /// <summary>
    /// Entries are looked up by their ID elsewhere in this class, so each entry's list position has
    /// to equal its ID.
    /// </summary>
    public List<OsiagnieciaPostep> achievements=new List<OsiagnieciaPostep>();

    public bool achievementInitialized=false;
    public bool checkedGPGs;

    private OsiagnieciaPostep achievement;

    /// <summary>
    /// Maps a level achievement's ID to the string passed to Social.ReportProgress. ID 7 has no
    /// entry here or in achievementsLevels, and CheckIfAchievementUnlocked skips it.
    /// </summary>
    public Dictionary<int, string> achievementsIDs=new Dictionary<int,string>()
    {
        { 0, "ACHIEVEMENT_ID_0"},
        { 1, "ACHIEVEMENT_ID_1" },
        { 2, "ACHIEVEMENT_ID_2" },
        { 3, "ACHIEVEMENT_ID_3" },
        { 4, "ACHIEVEMENT_ID_4" },
        { 5, "ACHIEVEMENT_ID_5" },
        { 6, "ACHIEVEMENT_ID_6" },
        { 8, "ACHIEVEMENT_ID_8" },
        { 9, "ACHIEVEMENT_ID_9" },
        { 10, "ACHIEVEMENT_ID_10" }
    };

    /// <summary>
    /// Level an entry must reach before it is reported; for example, ID 2 needs level 4.
    /// </summary>
    public Dictionary<int, int> achievementsLevels = new Dictionary<int, int>()
    {
        { 0, 3},
        { 1, 2 },
        { 2, 4 },
        { 3, 4 },
        { 4, 3 },
        { 5, 4 },
        { 6, 3 },
        { 8, 3 },
        { 9, 3 },
        { 10, 3 },
    };

    /// <summary>
    /// These are assigned only by CheckUnlockedLands, so they are null until about one second after
    /// Start.
    /// </summary>
    private Odblokuj unlockLand2;
    private Odblokuj unlockLand3;
    private Odblokuj unlockLand4;
    private Odblokuj unlockLand5;


    public void PopUp()
    {
        GM.instance.blockRay = true;
        gameObject.SetActive(true);
        GM.instance.swipeAble = false;
        anim.SetTrigger("PopUp");
        blur.SetActive(true);
        blur.GetComponent<Animator>().SetTrigger("PopUp");
        if (activeAchievement)
        {
            activeAchievement = false;
            GM.instance.OsiagniecieAnim("Inactive", false);
        }
    }
    public void ShowAchievementUI()
    {
        Social.ShowAchievementsUI();
    }

    public IEnumerator CheckIfAchievementUnlocked()
    {
        // Waits 1.5 s, then 0.15 s before each entry, so with 15 entries the pass ends after 1.5 +
        // 15 × 0.15 = 3.75 s. The count is read once, so entries added later are not visited.
        yield return new WaitForSeconds(1.5f);
        int achievementCount = achievements.Count;
        for (int i = 0; i < achievementCount; i++)
        {
            yield return new WaitForSeconds(0.15f);
            if (achievements[i].ID != 7)
            {
                // LandID 0 marks a level achievement; any other value is treated as a land number.
                if (achievements[i].LandID == 0)
                {
                    ShowGPGsAchievementsFirst(achievements[i].ID);
                }  
                else
                {
                    ShowGPGsAchievementLandsFirst(achievements[i].LandID);
                } 
            }
        }
    }

    private void PopAchievementGPG(int ID, string GPGsID)
    {
        if (Social.localUser.authenticated)
        {
            // Progress 100 marks the achievement complete. The flag is set only on success, so a
            // failed or unauthenticated attempt can be retried by a later check.
            Social.ReportProgress(GPGsID, 100, success =>
            {
                if (success)
                {
                    achievements[ID].achievementGPGsShowed = true;
                }
            });
        }
    }

    private void CheckIfAchievementAvailableFirst(int ID, string GPGsID, int lvl)
    {
        // The >= test still reports a level that is already past the threshold, such as level 5
        // against threshold 4.
        if (achievements[ID].level >= lvl && !achievements[ID].achievementGPGsShowed)
        {
            PopAchievementGPG(ID, GPGsID);
        }
    }

    private void CheckIfAchievementAvailable(int ID, string GPGsID, int lvl)
    {
        // This needs the exact threshold, so with threshold 4 a level of 5 is not reported here.
        if (achievements[ID].level == lvl && !achievements[ID].achievementGPGsShowed)
        {
            PopAchievementGPG(ID, GPGsID);
        }
    }

    public void ShowGPGsAchievements(int id)
    {
        // The dictionary indexers throw KeyNotFoundException for IDs they lack, such as 7.
        CheckIfAchievementAvailable(id, achievementsIDs[id], achievementsLevels[id]);
    }

    public void ShowGPGsAchievementsFirst(int id)
    {
        CheckIfAchievementAvailableFirst(id, achievementsIDs[id], achievementsLevels[id]);
    }

    public void ShowGPGsAchievementLandsFirst(int Landid)
    {
        // Lands 2 to 5 map to list entries 11 to 14 and are gated on achievementTaken; any other
        // land number does nothing.
        switch (Landid)
        {
            case 2:
                if (achievements[11].achievementTaken && !achievements[11].achievementGPGsShowed)
                {
                    PopAchievementGPG(11, "ACHIEVEMENT_ID_11");
                }
                break;
            case 3:
                if (achievements[12].achievementTaken && !achievements[12].achievementGPGsShowed)
                {
                    PopAchievementGPG(12, "ACHIEVEMENT_ID_12");
                }
                break;
            case 4:
                if (achievements[13].achievementTaken && !achievements[13].achievementGPGsShowed)
                {
                    PopAchievementGPG(13, "ACHIEVEMENT_ID_13");
                }
                break;
            case 5:
                if (achievements[14].achievementTaken && !achievements[14].achievementGPGsShowed)
                {
                    PopAchievementGPG(14, "ACHIEVEMENT_ID_14");
                }
                break;
        }
    }

    public void ShowGPGsAchievementLands(int Landid)
    {
        // Uses the same mapping but is gated on each land's odblokowane flag, so
        // CheckUnlockedLands must have run first.
        switch (Landid)
        {
            case 2:
                if (unlockLand2.odblokowane && !achievements[11].achievementGPGsShowed)
                {
                    PopAchievementGPG(11, "ACHIEVEMENT_ID_11");
                }
                break;
            case 3:
                if (unlockLand3.odblokowane && !achievements[12].achievementGPGsShowed)
                {
                    PopAchievementGPG(12, "ACHIEVEMENT_ID_12");
                }
                break;
            case 4:
                if (unlockLand4.odblokowane && !achievements[13].achievementGPGsShowed)
                {
                    PopAchievementGPG(13, "ACHIEVEMENT_ID_13");
                }
                break;
            case 5:
                if (unlockLand5.odblokowane && !achievements[14].achievementGPGsShowed)
                {
                    PopAchievementGPG(14, "ACHIEVEMENT_ID_14");
                }
                break;
        }
    }

    public void Hide()
    {
        GM.instance.blockRay = false;
        anim.SetTrigger("Hide");
        blur.GetComponent<Animator>().SetTrigger("Hide");
        blur.SetActive(false);
        GM.instance.swipeAble = true;
        if (activeAchievement)
        {
            activeAchievement = false;
            GM.instance.OsiagniecieAnim("Inactive", false);
        }
        GM.instance.Achievements.GetComponent<ButtonInactiveHide>().SetInteractable();
    }
    public void InitiazlieOsiagnieciaCrystals()
    {
        crystalsList = new List<GameObject>();
        // Creates ten inactive copies of crystal under parent. crystalsList is replaced on each
        // call.
        for (int i = 0; i < 10; i++)
        {
            GameObject temp = Instantiate(crystal, parent);
            temp.SetActive(false);
            crystalsList.Add(temp);
        }
    }
    public void InitializeAchievementLevels()
    {
        for (int i = 0; i < achievements.Count; i++)
        {
            OsiagnieciaPostep achievement = achievements[i];
            // Sets each entry's achievementLevels from BigIntegerVariables.FindAchievement by its
            // ID. achievementInitialized becomes true only after the whole loop finishes.
            achievement.achievementLevels=BigIntegerVariables.FindAchievement(achievement.ID);
        }
        achievementInitialized = true;
    }
    private void Activate()
    {
        gameObject.SetActive(true);
    }

    void CheckUnlockedLands()
    {
        // tapUnlocks entries 0 to 3 supply lands 2 to 5, and fewer than four entries throws here.
        unlockLand2 = SaveLoad.instance.tapUnlocks[0].gameObject.GetComponent<Odblokuj>();
        unlockLand3 = SaveLoad.instance.tapUnlocks[1].gameObject.GetComponent<Odblokuj>();
        unlockLand4 = SaveLoad.instance.tapUnlocks[2].gameObject.GetComponent<Odblokuj>();
        unlockLand5 = SaveLoad.instance.tapUnlocks[3].gameObject.GetComponent<Odblokuj>();
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        // CheckUnlockedLands runs one second later through Invoke by name, while the coroutine's
        // first check waits 1.5 s.
        Invoke("CheckUnlockedLands", 1f);
        InitiazlieOsiagnieciaCrystals();
        anim = GetComponent<Animator>();
        StartCoroutine(CheckIfAchievementUnlocked());
    }
}
