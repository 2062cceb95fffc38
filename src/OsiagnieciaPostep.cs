/*
 * Tracks one tiered achievement row. Once a second it reads the counter chosen by nazwa, subtracts
 * the sum of the tiers already claimed, and fills the bar toward the current tier's threshold,
 * enabling the claim button when that threshold is reached. Each claim adds 5 crystals, raises
 * GM's achievement count, advances the tier and fires a burst of pooled crystal sprites from
 * startPosition. Rows with a LandID of 2 or more also act as one-off land achievements that become
 * claimable once the matching unlock button reports its world unlocked. A shared
 * OsiagnieciaController flag lets a single row start the Active animation.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ScottGarland;

public class OsiagnieciaPostep : MonoBehaviour
{
    public int ID;
    public int LandID;
    public TextMeshProUGUI IlePostep;
    public Image Postep;
    public Button Odbierz;
    public int level;
    public string nazwa;
    public bool unlocked;
    /// <summary>
    /// Start replaces this array through FindAchievement; level indexes it from 0 upward.
    /// </summary>
    public BigInteger[] achievementLevels = new BigInteger[5];
    /// <summary>
    /// Running total of the thresholds already claimed; progress toward the current tier is the
    /// counter minus this total.
    /// </summary>
    public BigInteger lastPoziom;
    public GameObject audioOsiagniecieOdbierz;
    public Transform startPosition;
    private Vector3 pos;
    private Image odbierzImage;

    public bool achievementTaken = false;
    AudioSource audioGetAchievement;

    public bool achievementGPGsShowed = false;


    /// <summary>
    /// Formats both values with GM's short-number form at 6 and joins them as left/right.
    /// </summary>
    private string ShortNumberPoziom(BigInteger leftSide, BigInteger rightSide)
    {
        string leftSideString = GM.instance.BigNumbers(leftSide,6);
        string rightSideString = GM.instance.BigNumbers(rightSide,6);

        return leftSideString + "/" + rightSideString;
    }

    /// <summary>
    /// Final state; deactivating the object also stops its SprawdzPostep polling.
    /// </summary>
    void EndProgress()
    {
        Odbierz.interactable = false;
        odbierzImage.enabled = false;
        Postep.fillAmount = 1f;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// One-off claim for land rows: it leaves level and lastPoziom untouched and sets the taken
    /// flag only when the burst ends.
    /// </summary>
    public void TakeRewardForLandsAchievement()
    {
        audioGetAchievement.GetComponent<AudioSource>().Play();

        GM.instance.iloscOsiagniec++;
        unlocked = false;

        GM.instance.AddCrystals(5);
        Odbierz.enabled = false;
        // Hiding the button's object keeps it unclickable during the burst, even though
        // CheckLandAchievement may re-enable the component before achievementTaken is set.
        Odbierz.gameObject.SetActive(false);
        Odbierz.interactable = false;
        StartCoroutine(BurstCrystalsLast());
    }

    /// <summary>
    /// Spawns up to five crystals 0.2 s apart, each from the first inactive pooled one; a full pool
    /// skips that spawn. Only afterwards does it mark the land achievement taken and hide the row,
    /// since hiding earlier would stop this coroutine.
    /// </summary>
    IEnumerator BurstCrystalsLast()
    {
        int i = 0;

        while (i < 5)
        {
            for (int j = 0; j < OsiagnieciaController.instance.crystalsList.Count; j++)
            {
                if (!OsiagnieciaController.instance.crystalsList[j].activeInHierarchy)
                {
                    OsiagnieciaController.instance.crystalsList[j].transform.position = startPosition.position;
                    OsiagnieciaController.instance.crystalsList[j].SetActive(true);
                    break;
                }
            }
            yield return new WaitForSeconds(0.2f);
            i++;
        }
        achievementTaken = true;


        EndProgress();
    }

    /// <summary>
    /// counterText is the counter's text form. Progress is measured from the sum of the tiers already
    /// claimed.
    /// </summary>
    void Progress(string counterText)
    {

        // Worked example: with thresholds of 10 and then 50 and tier 0 claimed, lastPoziom is 10.
        // A counter of 35 gives progress 25, which is under 50, so the bar fills toward 50 and the
        // label shows 25/50 in short form.
        BigInteger progress = new BigInteger(counterText) - lastPoziom;
        // Level 5 means every tier is claimed, so the row shows the last threshold as complete and
        // hides itself.
        if (level != 5)
        {
            if (progress < achievementLevels[level])
            {
                odbierzImage.enabled = false;
                Odbierz.enabled = false;
                Odbierz.interactable = false;
                float procentPostepu = BigMath.BigFloatPercent(progress, achievementLevels[level]);
                Postep.fillAmount = procentPostepu;
                IlePostep.text = ShortNumberPoziom(progress, achievementLevels[level]);
            }
            else if (progress >= achievementLevels[level])
            {
                // unlocked keeps the Active animation from firing again on each poll, and the
                // controller flag lets one row raise it at a time.
                if (!OsiagnieciaController.instance.activeAchievement && !unlocked)
                {
                    OsiagnieciaController.instance.activeAchievement = true;
                    unlocked = true;
                    GM.instance.OsiagniecieAnim("Active", true);
                }

                Postep.fillAmount = 1f;
                IlePostep.text = ShortNumberPoziom(achievementLevels[level], achievementLevels[level]);
                odbierzImage.enabled = true;
                Odbierz.enabled = true;
                Odbierz.interactable = true;
            }
        }
        else
        {
            Odbierz.interactable = false;
            odbierzImage.enabled = false;
            Postep.fillAmount = 1f;
            IlePostep.text = ShortNumberPoziom(achievementLevels[4], achievementLevels[4]);
            gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Same burst as BurstCrystalsLast but without closing the row, so the next tier keeps being
    /// tracked.
    /// </summary>
    IEnumerator BurstCrystals()
    {
        int i = 0;

        while (i < 5)
        {
            for (int j = 0; j < OsiagnieciaController.instance.crystalsList.Count; j++)
            {
                if (!OsiagnieciaController.instance.crystalsList[j].activeInHierarchy)
                {
                    OsiagnieciaController.instance.crystalsList[j].transform.position = startPosition.position;
                    OsiagnieciaController.instance.crystalsList[j].SetActive(true);
                    break;
                }
            }
            yield return new WaitForSeconds(0.2f);
            i++;
        }
    }

    public void OdbierzNagrode()
    {
        audioGetAchievement.GetComponent<AudioSource>().Play();

        GM.instance.iloscOsiagniec++;
        // At tier 0 the total is set outright, and later tiers add to it: claiming 10 and then 50
        // leaves lastPoziom at 60, so the next tier counts from zero again.
        if (level == 0) lastPoziom = achievementLevels[level];
        else lastPoziom += achievementLevels[level];
        level++;
        unlocked = false;
        Odbierz.GetComponent<Image>().enabled = false;
        Odbierz.enabled = false;
        Odbierz.interactable = false;
       
        GM.instance.AddCrystals(5);
        Postep.fillAmount = 0f;
        StartCoroutine(BurstCrystals());
    }

    public void OdbierzNagrodePerSec()
    {
        audioGetAchievement.GetComponent<AudioSource>().Play();

        GM.instance.iloscOsiagniec++;

        // Resets the total instead of adding to it, so each later tier compares the raw counter
        // with its own threshold.
        lastPoziom = 0;
        level++;
        unlocked = false;
        Odbierz.GetComponent<Image>().enabled = false;
        Odbierz.enabled = false;
        Odbierz.interactable = false;

        GM.instance.AddCrystals(5);
        Postep.fillAmount = 0f;
        StartCoroutine(BurstCrystals());
    }

    void CheckLandAchievement()
    {
        // Land rows map LandID 2 to the first unlock button in SaveLoad.tapUnlocks; lower ids are
        // ignored here.
        if (LandID >= 2)
        {
            if (!achievementTaken)
            {
                if (SaveLoad.instance.tapUnlocks[(LandID - 2)].GetComponent<Odblokuj>().odblokowane)
                {
                    if (!OsiagnieciaController.instance.activeAchievement && !unlocked)
                    {
                        OsiagnieciaController.instance.activeAchievement = true;
                        unlocked = true;
                        GM.instance.OsiagniecieAnim("Active", true);
                    }

                    Postep.fillAmount = 1f;
                    // Land achievements have a single step, so the label reads a fixed one of one,
                    // or zero of one below.
                    IlePostep.text = ShortNumberPoziom(1, 1);
                    odbierzImage.enabled = true;
                    Odbierz.enabled = true;
                    Odbierz.interactable = true;
                }
                else
                {
                    odbierzImage.enabled = false;
                    Odbierz.enabled = false;
                    Odbierz.interactable = false;
                    Postep.fillAmount = 0f;
                    IlePostep.text = ShortNumberPoziom(0, 1);
                }
            }
            else
            {
                EndProgress();
            }

        }

    }

    IEnumerator SprawdzPostep()
    {
        yield return new WaitForSeconds(1f);
        OsiagnieciaController.instance.InitializeAchievementLevels();
        while (true)
        {
            // Polling waits until GM exists and the controller reports the levels initialized;
            // each pass also rechecks the land state afterwards.
            if (GM.instance != null && OsiagnieciaController.instance.achievementInitialized)
            {
                switch (nazwa)
                {
                    // Each counter is passed as text and parsed back into a BigInteger inside
                    // Progress; an unmatched nazwa leaves the bar alone.
                    case "Ile klikniec":
                        Progress(TapController.ileKlik.ToString());
                        break;
                    case "Ile kasa":

                        Progress(TapController.ileKasa.ToString());
                        break;
                    case "Ile na sekunde":
                       
                        Progress(GM.instance.maxMoneyPerSec.ToString());
                        break;
                    case "Ile ulepszen":
                        Progress(Obiekt_controll.IleUlepszen.ToString());
                        break;
                    case "Ile prestizy":
                        Progress(PrestizController.ilePrestizy.ToString());
                        break;
                    case "Zarobek ogolny":
                        Progress(GM.instance.zarobionaKasa.ToString());
                        break;
                    case "Ile kart":
                        Progress(GM.instance.ileKart.ToString());
                        break;
                    case "ile":
                        Progress(GM.instance.iloscOsiagniec.ToString());
                        break;
                    case "Ilosc punktow prestizu":
                        Progress(PrestizController.instance.maxPrestigePoints.ToString());
                        break;
                    case "Ile skrzynek":
                        Progress(GM.instance.ileSkrzynek.ToString());
                        break;
                    case "Ilosc krysztalow":
                        Progress(GM.instance.totalCrystals.ToString());
                        break;
                    default:

                        break;
                }
            }
            yield return new WaitForSeconds(1f);
            CheckLandAchievement();
        }
    }

    void Start()
    {
        // Caches the audio source and claim image before the polling and claim methods use them.
        audioGetAchievement = audioOsiagniecieOdbierz.GetComponent<AudioSource>();

        achievementLevels = BigIntegerVariables.FindAchievement(ID);
        odbierzImage = Odbierz.GetComponent<Image>();
        StartCoroutine(SprawdzPostep());
    }
}



/// <summary>
/// The third constructor leaves postep at its default of 0.
/// </summary>
public class Osiagniecie : MonoBehaviour
{
    public int id;
    public string opis;
    public float poziom1;
    public float poziom2;
    public float poziom3;
    public float postep;

    public Osiagniecie(int _id, string _opis, float _poziom1, float _poziom2, float _poziom3, float _postep)
    {
        id = _id;
        opis = _opis;
        poziom1 = _poziom1;
        poziom2 = _poziom2;
        poziom3 = _poziom3;
        postep = _postep;
    }

    public Osiagniecie(int _id, string _opis, float _poziom1, float _poziom2, float _poziom3, int _postep)
    {
        id = _id;
        opis = _opis;
        poziom1 = _poziom1;
        poziom2 = _poziom2;
        poziom3 = _poziom3;
        postep = _postep;
    }

    public Osiagniecie(int _id, string _opis, float _poziom1, float _poziom2, float _poziom3)
    {
        id = _id;
        opis = _opis;
        poziom1 = _poziom1;
        poziom2 = _poziom2;
        poziom3 = _poziom3;
    }
}
