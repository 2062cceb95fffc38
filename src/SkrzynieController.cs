/*
 * Runs the crate screen: it opens and closes the crate pop-up and the opening panel, spawns one
 * tap object per owned crate of each of three types, and keeps each base crate's buy button
 * enabled only while the player can afford it. It also runs a 12-hour free-crate countdown. Start
 * schedules CheckLog after 0.5 s, which adds offline time to timeLog and sets logchecked, and only
 * then does the UpdateLoop coroutine tick the countdown every 0.1 s. Claiming through
 * OdbierzDarmowa adds one type-0 crate and restarts the countdown at zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using ScottGarland;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class SkrzynieController : MonoBehaviour
{
    public GameObject trigger;
    public GameObject otworzSkrzynie;
    public TextMeshProUGUI odliczanie;
    public Button odbierz;
    public int currentTypeSkrzynka;
    public Transform parentList;
    
    public List<GameObject> skrzynki0 = new List<GameObject>();
    public List<GameObject> skrzynki1 = new List<GameObject>();
    public List<GameObject> skrzynki2 = new List<GameObject>();

    private int iloscSkrzynek1;
    private int iloscSkrzynek2;
    private int iloscSkrzynek3;

    public GameObject blur;
    private bool _popUp;
    
    public List<GameObject> skrzynkiBazowe = new List<GameObject>();
    public List<GameObject> prefabsSkrzynie = new List<GameObject>();

    public static SkrzynieController instance { get; private set; }
    
    public Animator crateAdd;
    public GameObject particleIcon;
    public bool moving;

    /// <summary>
    /// Indexed by crate type 0 to 2 when analytics events are sent.
    /// </summary>
    public string[] crateNames = {"Normal_Crate", "Medium_Crate", "Large_Crate"};

    public int freeCratesCount;
    
    /// <summary>
    /// Grows by 0.1 on each loop tick; when it reaches 1, one second is added to timeLog.
    /// </summary>
    private float currentTime;
    private float timeLogowanie = 43200f;  //43200 = 12 h
    /// <summary>
    /// Seconds counted toward the free crate, including offline time added once in CheckLog; set
    /// back to 0 on every claim.
    /// </summary>
    public double timeLog;
    
    public double hour;
    public double minute;
    public double seconds;
    
    private bool logchecked;
    /// <summary>
    /// Makes the icon's "Active" trigger fire only once per ready period; cleared when the crate is
    /// claimed.
    /// </summary>
    private bool crateNotTaken;

    /// <summary>
    /// False while the new-crate highlight is showing; opening the pop-up switches the highlight
    /// off and sets it back to true.
    /// </summary>
    public bool dontAnim;
    public int individualCrate;

    public Animator freeCrateAnim;

    public Button buyCrateFirst;

    /// <summary>
    /// Only taps that are already active are changed, so passing true hides them, while inactive
    /// taps are never turned on here.
    /// </summary>
    private void HideTaps(bool setActive)
    {
        foreach (var t in GM.instance.Tapowania)
        {
            if (t.activeSelf)
            {
                t.SetActive(!setActive);
            }
        }
    }



    public void SkrzyniePopUp()
    {
        // Toggles: the first call blocks raycasts, shows the pop-up and blur, and flags every base
        // crate so its CheckPopUp rechecks the price; the next call reverses this and restores the
        // Crates button.
        if (!_popUp)
        {
            GM.instance.blockRay = true;
            _animator.SetTrigger("PopUp");
            blur.SetActive(true);
            blur.GetComponent<Animator>().SetTrigger("PopUp");
            _popUp = true;

            for (int i = 0; i < skrzynkiBazowe.Count; i++)
            {
                skrzynkiBazowe[i].GetComponent<SkrzynkaScript>().popUp = true;
            }
            
            if (dontAnim == false)
            {
                crateAdd.SetTrigger("Inactive");
                particleIcon.SetActive(false);
                dontAnim = true;
            }
        }
        else
        {
            GM.instance.blockRay = false;
            _animator.SetTrigger("Hide");
            blur.GetComponent<Animator>().SetTrigger("Hide");
            blur.SetActive(false);
            _popUp = false;
            GM.instance.Crates.GetComponent<ButtonInactiveHide>().SetInteractable();
            
        }
        // Runs on both open and close so the buy buttons match the current crystal count.
        CheckBuyInteractable();

    }

    public void PopUpOtworz()
    {
        if (TutorialScript.instance.tutorial && TutorialScript.instance.tutorialID == "5")
        {
            EventManager.TriggerEvent("showTutorial5d");
        }
        
        // Worlds count from 1 while Tapowania counts from 0, so world 1 uses Tapowania[0]; turning
        // its collider off stops that tap area from taking touches while the panel is open.
        GM.instance.Tapowania[GM.instance.activeWorld - 1].GetComponent<BoxCollider2D>().enabled = false;
        otworzSkrzynie.SetActive(true);
        otworzSkrzynie.GetComponent<Animator>().SetTrigger("PopUp");
    }

    public void HideOtworz()
    {
        GM.instance.Tapowania[GM.instance.activeWorld - 1].GetComponent<BoxCollider2D>().enabled = true;
        otworzSkrzynie.GetComponent<Animator>().SetTrigger("Hide");
        // The panel is turned off 0.3 s later in Wait, after its Hide trigger has been set.
        StartCoroutine("Wait");
        CheckBuyInteractable();
    }


    IEnumerator Wait()
    {
        
        yield return new WaitForSeconds(0.3f);
        
        otworzSkrzynie.SetActive(false);
        StopCoroutine("Wait");
    }

    public void TriggerOn()
    {
        // The trigger object is activated half a second later through SetTrigger.
        Invoke("SetTrigger", 0.5f);

        
    }

    void SetTrigger()
    {
        trigger.SetActive(true);
        
    }

    /// <summary>
    /// Needs at least three entries in skrzynkiBazowe and prefabsSkrzynie. For each type it creates
    /// one tap object per counted crate under parentList, records it in that type's list and gives
    /// its SkrzynkaTap the type as id; the second type-1 crate is named "Skrzynka11".
    /// </summary>
    public void InitializeSkrzynie()
    {
        int count0 = skrzynkiBazowe[0].GetComponent<SkrzynkaScript>().count;
        int count1 = skrzynkiBazowe[1].GetComponent<SkrzynkaScript>().count;
        int count2 = skrzynkiBazowe[2].GetComponent<SkrzynkaScript>().count;
        
        for (int i = 0; i < count0; i++)
        {
            GameObject g = Instantiate(prefabsSkrzynie[0], parentList);
            skrzynki0.Add(g);
            g.GetComponent<SkrzynkaTap>().id = 0;
            g.name = "Skrzynka0" + i;
        }
        for (int i = 0; i < count1; i++)
        {
            GameObject g = Instantiate(prefabsSkrzynie[1], parentList);
            skrzynki1.Add(g);
            g.GetComponent<SkrzynkaTap>().id = 1;
            g.name = "Skrzynka1" + i;
        }
        
        for (int i = 0; i < count2; i++)
        {
            GameObject g = Instantiate(prefabsSkrzynie[2], parentList);
            skrzynki2.Add(g);
            g.GetComponent<SkrzynkaTap>().id = 2;
            g.name = "Skrzynka2" + i;
        }
    }

    public void DestroySkrzynki()
    {
        var childCount = parentList.childCount;
        if (childCount > 0)
        {
            // Walks children from the last index down to 0 and destroys each one.
            for (int i = childCount; i > 0; i--)
            {
                Destroy(parentList.GetChild(i - 1).gameObject);
            }
        }
    }

    public void CheckBuyInteractable()
    {
        // Checks the first three base crates; a button is enabled when price does not exceed
        // AllCrystals, so price 50 with 50 crystals is enabled and with 49 it is not.
        for(int i = 0; i < 3; i++)
        {
            SkrzynkaScript skrzynka = skrzynkiBazowe[i].GetComponent<SkrzynkaScript>();
            if (skrzynka.price > GM.instance.AllCrystals)
            {
                skrzynka.kup.interactable = false;
            }
            else
            {
                skrzynka.kup.interactable = true;
            }
        }
    }

    /// <summary>
    /// Fetched on first use and cached in _animatorLazy.
    /// </summary>
    private Animator _animator
    {
        get
        {
            if (_animatorLazy == null)
            {
                _animatorLazy = GetComponent<Animator>();
            }

            return _animatorLazy;
        }
    }

    private Animator _animatorLazy;
    private void Awake()
    {
        // Set in Awake so components such as SkrzynkaTap can read skrzynkiBazowe through it in
        // their Start.
        instance = this;
    }

    /// <summary>
    /// Called every 0.1 s once logchecked is set. When timeLog reaches 43200 it swaps the countdown
    /// for the claim button; otherwise it counts one second each time currentTime reaches 1.
    /// </summary>
    private void LogowanieTimer()
    {
        currentTime += 0.1f;
        
        if (timeLog >= timeLogowanie)
        {
            odliczanie.gameObject.SetActive(false);
            odbierz.gameObject.SetActive(true);
            
            if (crateNotTaken == false)
            {
                dontAnim = false;
                particleIcon.SetActive(true);
                crateAdd.SetTrigger("Active");
                crateNotTaken = true;
            }

            // Zeroed so currentTime does not build up while the crate waits to be claimed.
            currentTime = 0;
        }
        else if(currentTime >= 1)
        {
            timeLog++;
            // With timeLog 3661, 39539 s remain: hour 10, minute (39539 - 36000) / 60 = 58,
            // seconds 59, shown as 10:58:59.
            hour = (int) ((timeLogowanie - timeLog) / 3600);
            minute = (int) (timeLogowanie - timeLog - hour * 3600) / 60;
            seconds = (int) timeLogowanie - timeLog - hour * 3600 - minute * 60;

            currentTime = 0;
        }
    }

    private void CheckLog()
    {   
        // During the tutorial the claim button is shown at once and no offline time is added.
        if (TutorialScript.instance.IsTutorialActive())
        {
            odbierz.gameObject.SetActive(true);
            logchecked = true;
        }
        else
        {
            // Offline time is added only here; if it pushes timeLog to 43200 or more, the claim
            // button appears right away.
            timeLog += PiniatOfflineController.instance.timeOffline;
            if (timeLog >= timeLogowanie)
            {
                odliczanie.gameObject.SetActive(false);
                odbierz.gameObject.SetActive(true);
            }

            logchecked = true;
        }
    }

    IEnumerator BlockButton()
    {
        // buyCrateFirst is disabled for two seconds after each claim.
        buyCrateFirst.enabled = false;
        yield return new WaitForSeconds(2);
        buyCrateFirst.enabled = true;
    }
    /// <summary>
    /// id must be a valid index into skrzynkiBazowe; adds one crate of that type, turns the
    /// highlight on, and counts and reports the free crate.
    /// </summary>
    public void GetFreeCrate(int id)
    {
        
        skrzynkiBazowe[id].GetComponent<SkrzynkaScript>().count++;
        instance.crateAdd.SetTrigger("Active");
        instance.dontAnim = false;
        particleIcon.SetActive(true);
        freeCratesCount++;
        
        AnalyticsController.CrateFreeEvent(freeCratesCount);
    }
    
    // ReSharper disable Unity.PerformanceAnalysis
    public void OdbierzDarmowa()
    {

        // The tutorial step "5" claim resets the timer like a normal claim but also fires a
        // tutorial event, and it neither counts nor reports the free crate.
        if (TutorialScript.instance.IsTutorialActive() && TutorialScript.instance.tutorialID == "5")
        {
            StartCoroutine(BlockButton());
            EventManager.TriggerEvent("showTutorial5c");
            skrzynkiBazowe[0].GetComponent<SkrzynkaScript>().count++;
            crateNotTaken = false;
            timeLog = 0;
            odbierz.gameObject.SetActive(false);
            odliczanie.gameObject.SetActive(true);
            freeCrateAnim.Play(0);
        }
        else
        {
            StartCoroutine(BlockButton());
            skrzynkiBazowe[0].GetComponent<SkrzynkaScript>().count++;
            odliczanie.gameObject.SetActive(true);
            odbierz.gameObject.SetActive(false);
            timeLog = 0;
            crateNotTaken = false;
            freeCrateAnim.Play(0);
            freeCratesCount++;
            AnalyticsController.CrateFreeEvent(freeCratesCount);
        }
    }
    
    /// <summary>
    /// Loops for the component's lifetime and does nothing until CheckLog sets logchecked.
    /// </summary>
    private IEnumerator UpdateLoop()
    {
        while (true)
        {
            if (logchecked)
            {
                LogowanieTimer();
                odliczanie.text = string.Format("{0:00}:{1:00}:{2:00}", hour, minute, seconds);
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    

    void Start()
    {
        // The claim button stays hidden until CheckLog, run 0.5 s later, or the timer shows it.
        odbierz.gameObject.SetActive(false);
        Invoke("CheckLog", 0.5f);
        StartCoroutine(UpdateLoop());
    }
}
