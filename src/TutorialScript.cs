/*
 * Runs the game's first-run tutorial and a set of later one-off hints. Each step locks most UI
 * buttons, plays a pointer animation on one of several Animators and unlocks only the control that
 * step needs. Steps are parameterless EventManager events registered in OnEnable, fired by Update
 * or from outside, while the string tutorialID records the live main step and gates the public
 * step methods. On first launch Start arms every flag, and two seconds later CheckCurrentTutorial
 * replays the step for tutorialID and lets Update begin polling. StopTutorial gives the buttons
 * back once the main tutorial flag is cleared.
 */
using ScottGarland;
using UnityEngine;
using UnityEngine.UI;

internal class TutorialScript : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; if several instances wake, the last one is kept.
    /// </summary>
    public static TutorialScript instance;
    /// <summary>
    /// True while the main first-run tutorial runs; StopTutorial restores the UI only when this is
    /// false, and Tutorial6stop clears it at the end of step "6c".
    /// </summary>
    public bool tutorial = false;
    /// <summary>
    /// Lets Update run the later hints once tutorial is false; cleared when tutorialsCount drops to
    /// 0 or below.
    /// </summary>
    public bool otherTutorials = false;

    public bool tutorialDone { get; set; }

    public Button crystalsButton;
    public Button rewardsButton;
    public Button cratessButton;
    public Button prestigeButton;
    public Button bonusesButton;
    public Button cardsButton;
    public Button piniatButton;
    public Button optionsButton;
    public Button upgradeButton;
    public Button closeCrates;
    public Button closeTapCrates;
    public Button openCrates;
    public Button closeRewards;
    public Button closeCards;
    public Button closePiniat;
    public Button closePrestige;

    public GameObject cardPanel;
    public GameObject tapButton;

    public Animator animTut;
    public Animator animTutAchievement;
    public Animator animTutCrates;
    public Animator animTutCards;
    public Animator animTutPiniat;
    public Animator animTutPrestige;

    /// <summary>
    /// Main tutorial state, moving through "1", "2", "2b", "3", "4", "4c", "5", "5e", "6", "6c" and
    /// back to "0" when done. The public step methods compare it, so an event that arrives for the
    /// wrong step does nothing.
    /// </summary>
    public string tutorialID = "0";
    public bool tutorialUpgrade = false;
    /// <summary>
    /// Stays false until CheckCurrentTutorial has run, so Update does nothing during the first two
    /// seconds after Start.
    /// </summary>
    private bool tutorialChecked = false;
    public bool tutorialSwipe = false;
    public bool tutorialSwipe2 = false;
    public bool tutorialSwipeStop = false;
    public bool tutorialPiniat = false;
    public bool tutorialPiniatBuy = false;
    /// <summary>
    /// Number of later hints still pending: set to 4 on first launch and lowered by one in each of
    /// the four hint stop methods.
    /// </summary>
    public int tutorialsCount;
    /// <summary>
    /// True while a later hint is on screen; every branch of Update's hint chain needs it false, so
    /// no second hint starts meanwhile.
    /// </summary>
    public bool waitForTutorialEnd = false;
    public bool tutorialPrestige = false;
    public bool tutorialPrestigeDone = false;
    public bool tutorialUpgradeCounter = false;
    /// <summary>
    /// While true, Update skips the Piniat hint and goes on to check the swipe and prestige hints.
    /// </summary>
    public bool Hold = false;
    /// <summary>
    /// Effects hidden by BlockButtons and shown again by StopTutorial, so they do not draw over the
    /// tutorial pointer.
    /// </summary>
    public ParticleSystem[] particles;
    public bool tutorialInProgress;

    // animacje poszczególnych tutoriali
    private const string TUTORIAL_ANIM_TAP = "TutorialAnim1";
    private const string TUTORIAL_ANIM_BUY_BULDING = "TutorialAnim2";
    private const string TUTORIAL_ANIM_UPGRADE = "TutorialAnim3";
    private const string TUTORIAL_ANIM_ACHIEVEMENT = "TutorialAnim4";
    private const string TUTORIAL_ANIM_ACHIEVEMENT_REWARD = "TutorialAnim4b";
    private const string TUTORIAL_ANIM_CRATES = "TutorialAnim5";
    private const string TUTORIAL_ANIM_CRATES_TAKE = "TutorialAnim5b";
    private const string TUTORIAL_ANIM_CRATES_OPEN = "TutorialAnim5c";
    private const string TUTORIAL_ANIM_CRATES_TAP = "TutorialAnim5d";
    private const string TUTORIAL_ANIM_CRATES_TAP_OPEN = "TutorialAnim5e";
    private const string TUTORIAL_ANIM_CARDS = "TutorialAnim6";
    private const string TUTORIAL_ANIM_CARDS_SELECT = "TutorialAnim6b";
    private const string TUTORIAL_ANIM_CARDS_ADD = "TutorialAnim6c";
    private const string TUTORIAL_ANIM_HOLD_UPGRADE = "TutorialUpgradeAnim";
    private const string TUTORIAL_ANIM_SWIPE = "TutorialAnimNewWorld";
    private const string TUTORIAL_ANIM_SWIPE_UNLOCK = "TutorialAnimNewWorldUnlock";
    private const string TUTORIAL_ANIM_PINIAT = "TutorialAnimPiniat";
    private const string TUTORIAL_ANIM_PINIAT_BUY = "TutorialAnimPiniatBuy";
    private const string TUTORIAL_ANIM_PRESTIGE = "TutorialAnimPrestige";
    private const string TUTORIAL_ANIM_PRESTIGE_DONE = "TutorialAnimPrestigeDone";


    /// <summary>
    /// The object is activated before Play because an Animator on an inactive object does not
    /// update, so the pointer would not show.
    /// </summary>
    private void PlayAnim(Animator anim, string name)
    {
        anim.gameObject.SetActive(true);
        anim.Play(name);

    }

    /// <summary>
    /// Deactivating the object after StopPlayback hides the pointer until the next PlayAnim on the
    /// same Animator.
    /// </summary>
    private void StopAnim(Animator anim)
    {
        anim.StopPlayback();
        anim.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the renderers are switched off, so the particle systems keep simulating while invisible
    /// and reappear mid-effect when shown again.
    /// </summary>
    private void HideParticles() {
        foreach (ParticleSystem particle in particles)
        {
            particle.GetComponent<Renderer>().enabled = false;
        }
     }

    private void ShowParticles()
    {
        foreach (ParticleSystem particle in particles)
        {
            particle.GetComponent<Renderer>().enabled = true;
        }
    }

    /// <summary>
    /// Shared first step of nearly every tutorial step. It hides particles, disables the feature
    /// buttons and hides all but the crystals and upgrade buttons, sets the tutorial flags on the
    /// card panel and tap controller, and turns off world swiping. Callers turn back on the one
    /// control they need after this call, so it has to come first.
    /// </summary>
    private void BlockButtons() {
        HideParticles();
        crystalsButton.interactable = false;
        rewardsButton.interactable = false;
        rewardsButton.GetComponent<ButtonInactiveHide>().Hide();
        cratessButton.interactable = false;
        cratessButton.GetComponent<ButtonInactiveHide>().Hide();
        prestigeButton.interactable = false;
        prestigeButton.GetComponent<ButtonInactiveHide>().Hide();
        bonusesButton.interactable = false;
        bonusesButton.GetComponent<ButtonInactiveHide>().Hide();
        cardsButton.interactable = false;
        cardsButton.GetComponent<ButtonInactiveHide>().Hide();
        piniatButton.interactable = false;
        piniatButton.GetComponent<ButtonInactiveHide>().Hide();
        upgradeButton.interactable = false;

        cardPanel.GetComponent<KartyPanelControll>().tutorialCard = true;
        tapButton.GetComponent<TapController>().tutorialTap = true;
        upgradeButton.interactable = false;
        GM.instance.swipeAble = false;
    }

    private void Tutorial1()
    {
        BlockButtons();
        PlayAnim(animTut, TUTORIAL_ANIM_TAP);
        // BlockButtons set tutorialTap, so it is cleared after that call to let the player tap
        // during this first step.
        tapButton.GetComponent<TapController>().tutorialTap = false;
    }

    private void Tutorial1Stop()
    {
        StopAnim(animTut);
    }

    private void Tutorial2() {
        StopAnim(animTut);
        BlockButtons();
        // Update waits for state "2b" to start step 3, and only Tutorial2b sets it.
        tutorialID = "2";
        PlayAnim(animTut, TUTORIAL_ANIM_BUY_BULDING);
        
    }

    private void Tutorial2b() {
        StopAnim(animTut);
        tutorialID = "2b";
        BlockButtons();
        tapButton.GetComponent<TapController>().tutorialTap = false;
    }

    private void Tutorial3() {
        BlockButtons();
        StopAnim(animTut);
        tutorialID = "3";
        PlayAnim(animTut, TUTORIAL_ANIM_UPGRADE);
        // Enabled after BlockButtons, so upgrading is the only action left open in this step.
        upgradeButton.interactable = true;
    }
    private void Tutorial3b() {
        StopAnim(animTut);
        tapButton.GetComponent<TapController>().tutorialTap = false;
    }

    private void Tutorial4() {

        BlockButtons();
        tutorialID = "4";
        rewardsButton.interactable = true;
        rewardsButton.GetComponent<ButtonInactiveHide>().Show();
        // The rewards panel stays open until Tutorial4c makes this button usable again.
        closeRewards.interactable = false;
        PlayAnim(animTut, TUTORIAL_ANIM_ACHIEVEMENT);


    }

    /// <summary>
    /// Acts only in state "4": moves the pointer from the main Animator to the achievement
    /// Animator.
    /// </summary>
    public void Tutorial4b() {
        if (tutorialID == "4")
        {
            StopAnim(animTut);
            PlayAnim(animTutAchievement, TUTORIAL_ANIM_ACHIEVEMENT_REWARD);
        }
    }

    /// <summary>
    /// "4c" is the only state Tutorial5 accepts, so the crates step cannot start before this runs.
    /// </summary>
    public void Tutorial4c() {
        if (tutorialID == "4")
        {
            tutorialID = "4c";
            closeRewards.interactable = true;
            StopAnim(animTutAchievement);
        }
    }

    public void Tutorial5() {

        if (tutorialID == "4c")
        {
            BlockButtons();
            tutorialID = "5";
            cratessButton.interactable = true;
            cratessButton.GetComponent<ButtonInactiveHide>().Show();
            // Both crate panels stay open until Tutorial5Stop makes these buttons usable again.
            closeCrates.interactable = false;
            closeTapCrates.interactable = false;
            PlayAnim(animTut, TUTORIAL_ANIM_CRATES);
            tapButton.GetComponent<TapController>().tutorialTap = true;

        }


    }

    public void Tutorial5b() {
        if (tutorialID == "5")
        {
            // openCrates stays disabled until Tutorial5c turns it back on, so taking a crate has
            // to come before opening it.
            openCrates.interactable = false;
            StopAnim(animTut);
            PlayAnim(animTutCrates, TUTORIAL_ANIM_CRATES_TAKE);
        }
        
    }

    private void Tutorial5c() {
        if (tutorialID == "5")
        {
            openCrates.interactable = true;
            StopAnim(animTutCrates);
            PlayAnim(animTutCrates, TUTORIAL_ANIM_CRATES_OPEN);
        }
    }

    private void Tutorial5d() {
        // closeTapCrates stays non-interactable from Tutorial5 until Tutorial5Stop, so this method
        // and Tutorial5e act only while the crates step is still open.
        if (tutorialID == "5" && closeTapCrates.interactable == false)
        {
            StopAnim(animTutCrates);
            PlayAnim(animTutCrates, TUTORIAL_ANIM_CRATES_TAP);
        }
    }

    public void Tutorial5e() {
        if (tutorialID == "5" && closeTapCrates.interactable == false)
        {
            // "5e" is the state Tutorial6 requires; Tutorial5Stop sets it too, so the cards step
            // can start even if this method never ran.
            tutorialID = "5e";
            StopAnim(animTutCrates);
            PlayAnim(animTutCrates, TUTORIAL_ANIM_CRATES_TAP_OPEN);
        }
    }

    private void Tutorial5Stop() {
        tutorialID = "5e";
        closeTapCrates.interactable = true;
        closeCrates.interactable = true;
        StopAnim(animTutCrates);
    }

    public void Tutorial6() {
        if (tutorialID == "5e")
        {
            BlockButtons();
            tutorialID = "6";
            // The cards panel can be closed again only once Tutorial6stop reaches state "6c".
            closeCards.interactable = false;
            cardsButton.interactable = true;
            cardsButton.GetComponent<ButtonInactiveHide>().Show();
            PlayAnim(animTut, TUTORIAL_ANIM_CARDS);
        }
    }

    public void Tutorial6b() {
        if (tutorialID == "6")
        {
            StopAnim(animTut);
            PlayAnim(animTutCards, TUTORIAL_ANIM_CARDS_SELECT);
        }
        
    }

    private void Tutorial6c() {
        if (tutorialID == "6")
        {
            // "6c" is the only state in which Tutorial6stop ends the main tutorial.
            tutorialID = "6c";
            StopAnim(animTutCards);
            PlayAnim(animTutCards, TUTORIAL_ANIM_CARDS_ADD);
        }
    }

    /// <summary>
    /// In any other state only StopTutorial runs, and while tutorial is still true it changes
    /// nothing.
    /// </summary>
    private void Tutorial6stop() {
        if (tutorialID == "6c")
        {
            StopAnim(animTutCards);
            tutorial = false;
            tutorialID = "0";
            closeCards.interactable = true;
        }
        // Now that tutorial is false, this call restores every button blocked during the main
        // tutorial.
        StopTutorial();

    }

    private void TutorialUpgrade() {
        BlockButtons();
        upgradeButton.interactable = true;
        tutorialUpgradeCounter = true;
        PlayAnim(animTut, TUTORIAL_ANIM_HOLD_UPGRADE);
    }

    /// <summary>
    /// Clearing tutorialUpgrade moves Update's hint chain past the upgrade hint; StopTutorial then
    /// unlocks the UI because tutorial is already false by this point.
    /// </summary>
    private void TutorialUpgradeStop()
    {
        StopAnim(animTut);
        tapButton.GetComponent<TapController>().tutorialTap = false;
        tutorialUpgrade = false;
        tutorialsCount--;
        StopTutorial();
    }

    /// <summary>
    /// Swiping is turned back on after BlockButtons disabled it, and tutorialSwipe2 lets Update
    /// fire showTutorialSwipe2 once the active world becomes 2.
    /// </summary>
    private void TutorialSwipe() {
        BlockButtons();
        GM.instance.swipeAble = true;
        tutorialSwipe = false;
        tutorialSwipe2 = true;
        tutorialSwipeStop = true;
        GM.instance.swipeAble = true;
        PlayAnim(animTut, TUTORIAL_ANIM_SWIPE);
    }

    private void TutorialSwipe2() {
        StopAnim(animTut);
        PlayAnim(animTut, TUTORIAL_ANIM_SWIPE_UNLOCK);
    }

    /// <summary>
    /// Ends the swipe hint, clears waitForTutorialEnd so Update can start the next hint, and counts
    /// one hint as done.
    /// </summary>
    private void TutorialSwipeBrake() {
        StopAnim(animTut);
        tutorialSwipeStop = false;
        waitForTutorialEnd = false;
        tutorialsCount--;
        StopTutorial();
    }

    private void TutorialPiniat() {
        BlockButtons();
        // Arms TutorialPiniatBuy; until this flag is set, that public method does nothing.
        tutorialPiniatBuy = true;
        piniatButton.interactable = true;
        piniatButton.GetComponent<ButtonInactiveHide>().Show();
        closePiniat.interactable = true;
        PlayAnim(animTut, TUTORIAL_ANIM_PINIAT);
    }

    /// <summary>
    /// Acts only while tutorialPiniatBuy is set, and the flag stays true until TutorialPiniatStop,
    /// so a repeated call restarts the buy animation.
    /// </summary>
    public void TutorialPiniatBuy() {
        if (tutorialPiniatBuy) {
            BlockButtons();
            StopAnim(animTut);
            PlayAnim(animTutPiniat, TUTORIAL_ANIM_PINIAT_BUY);
        }
    }

    private void TutorialPiniatStop() {
        closePiniat.interactable = true;
        tutorialPiniatBuy = false;
        tutorialPiniat = false;
        StopAnim(animTutPiniat);
        waitForTutorialEnd = false;
        tutorialsCount--;
        StopTutorial();
    }

    private void TutorialPrestige() {
        BlockButtons();
        prestigeButton.interactable = true;
        prestigeButton.GetComponent<ButtonInactiveHide>().Show();
        // tutorialPrestige is cleared at once so Update does not fire this hint again, and
        // tutorialPrestigeDone lets TutorialPrestigeDone run a single time.
        tutorialPrestige = false;
        tutorialPrestigeDone = true;
        closePrestige.interactable = false;
        PlayAnim(animTut, TUTORIAL_ANIM_PRESTIGE);
    }

    public void TutorialPrestigeDone() {
        // Clearing the flag first means only the first call swaps to the prestige Animator; later
        // calls do nothing.
        if (tutorialPrestigeDone) {
            tutorialPrestigeDone = false;
            StopAnim(animTut);
            PlayAnim(animTutPrestige, TUTORIAL_ANIM_PRESTIGE_DONE);
        }
    }

    /// <summary>
    /// Counts the prestige hint as done, clears waitForTutorialEnd and gives back the prestige
    /// panel's close button.
    /// </summary>
    public void TutorialPrestigeStop() {
        StopAnim(animTutPrestige);
        closePrestige.interactable = true;
        waitForTutorialEnd = false;
        tutorialPrestige = false;
        tutorialsCount--;
        StopTutorial();
    }

    /// <summary>
    /// Counterpart of BlockButtons. It does nothing while the main tutorial flag is set, so steps
    /// inside the main tutorial can call it without unlocking the UI early.
    /// </summary>
    public void StopTutorial() {
        if (tutorial == false)
        {
            ShowParticles();
            crystalsButton.interactable = true;
            rewardsButton.interactable = true;
            rewardsButton.GetComponent<ButtonInactiveHide>().Show();
            cratessButton.interactable = true;
            cratessButton.GetComponent<ButtonInactiveHide>().Show();
            prestigeButton.interactable = true;
            prestigeButton.GetComponent<ButtonInactiveHide>().Show();
            bonusesButton.interactable = true;
            bonusesButton.GetComponent<ButtonInactiveHide>().Show();
            cardsButton.interactable = true;
            cardsButton.GetComponent<ButtonInactiveHide>().Show();
            piniatButton.interactable = true;
            piniatButton.GetComponent<ButtonInactiveHide>().Show();
            upgradeButton.interactable = true;

            cardPanel.GetComponent<KartyPanelControll>().tutorialCard = false;
            tapButton.GetComponent<TapController>().tutorialTap = false;
            upgradeButton.interactable = true;
            GM.instance.swipeAble = true;
        }
    }

    /// <summary>
    /// Reports only the main tutorial flag; the later hints leave it false.
    /// </summary>
    public bool IsTutorialActive() {
        return tutorial;
    }

    /// <summary>
    /// Every name here is registered as a parameterless UnityEvent in EventManager. Until this
    /// method has run, firing one of these names finds no event and does nothing.
    /// </summary>
    void OnEnable()
    {
        EventManager.AddListener("holdUpgradeTutorialStop", TutorialUpgradeStop);
        EventManager.AddListener("StopTutorial1", Tutorial1Stop);
        EventManager.AddListener("showTutorial1", Tutorial1);
        EventManager.AddListener("showTutorial2", Tutorial2);
        EventManager.AddListener("showTutorial2b", Tutorial2b);
        EventManager.AddListener("showTutorial3b", Tutorial3b);
        EventManager.AddListener("showTutorial3", Tutorial3);
        EventManager.AddListener("showTutorial4", Tutorial4);
        EventManager.AddListener("showTutorial4b", Tutorial4b);
        EventManager.AddListener("showTutorial4c", Tutorial4c);
        EventManager.AddListener("showTutorial5", Tutorial5);
        EventManager.AddListener("showTutorial5c", Tutorial5c);
        EventManager.AddListener("showTutorial5d", Tutorial5d);
        EventManager.AddListener("showTutorial6", Tutorial6);
        EventManager.AddListener("showTutorial6b", Tutorial6b);
        EventManager.AddListener("showTutorial6c", Tutorial6c);
        EventManager.AddListener("showTutorial6stop", Tutorial6stop);
        EventManager.AddListener("brakeTutorial5Stop", Tutorial5Stop);
        EventManager.AddListener("holdUpgradeTutorial", TutorialUpgrade);
        EventManager.AddListener("showTutorialSwipe", TutorialSwipe);
        EventManager.AddListener("showTutorialSwipe2", TutorialSwipe2);
        EventManager.AddListener("showTutorialSwipeBrake", TutorialSwipeBrake);
        EventManager.AddListener("showTutorialPiniat", TutorialPiniat);
        EventManager.AddListener("showTutorialPiniatStop", TutorialPiniatStop);
        EventManager.AddListener("showTutorialPrestige", TutorialPrestige);
    }

    /// <summary>
    /// Starts the step for a whole-number state; in-between states such as "2b" or "4c", and the
    /// default "0", trigger nothing. tutorialChecked is set either way, which lets Update start
    /// polling.
    /// </summary>
    public void CheckCurrentTutorial()
    {
        switch (tutorialID)
        {
            case "1":
                EventManager.TriggerEvent("showTutorial1");
                break;
            case "2":
                EventManager.TriggerEvent("showTutorial2");
                break;
            case "3":
                EventManager.TriggerEvent("showTutorial3");
                break;
            case "4":
                EventManager.TriggerEvent("showTutorial4");
                break;
            case "5":
                EventManager.TriggerEvent("showTutorial5");
                break;
            case "6":
                EventManager.TriggerEvent("showTutorial6");
                break;
        }
        tutorialChecked = true;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // A fresh install arms every hint; the count of 4 matches the four hint stop methods that
        // lower tutorialsCount.
        if (SaveGame.IsFirstLaunch())
        {
            BlockButtons();
            tutorial = true;
            otherTutorials = true;
            tutorialUpgrade = true;
            tutorialSwipe = true;
            tutorialPiniat = true;
            tutorialPrestige = true;
            tutorialsCount = 4;
            tutorialID = "1";
            // Invoke finds the method by its name string, so renaming CheckCurrentTutorial breaks
            // this delayed call without a compile error.
            Invoke("CheckCurrentTutorial", 2F);
        }
        else
        {
            Invoke("CheckCurrentTutorial", 2F);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (tutorialChecked)
        {
            if (tutorial)
            {
                // Each check also needs a specific tutorialID, and the step it fires changes that
                // ID, so each fires once: at 5 money in state "1", Tutorial2 switches the state to
                // "2".
                if (GM.instance.AllMoney >= 5 && tutorialID == "1")
                {
                    EventManager.TriggerEvent("showTutorial2");
                }

                if (GM.instance.AllMoney >= 6 && tutorialID == "2b")
                {
                    EventManager.TriggerEvent("showTutorial3");
                }


                // ileKlik is read as a static tap counter; at 20 or more in state "3", Tutorial4
                // moves the state to "4".
                if (TapController.ileKlik >= 20 && tutorialID == "3")
                {
                    EventManager.TriggerEvent("showTutorial4");
                    // Tapping is blocked again once the achievement step begins.
                    tapButton.GetComponent<TapController>().tutorialTap = true;
                }
            }
            else if (otherTutorials)
            {
              
                // The else-if chain takes the hints in the order upgrade (200 money), Piniat
                // (10000), swipe (3000000), prestige; only the first hint still pending is checked
                // each frame, and none starts while blockRay is set.
                if (tutorialUpgrade && !waitForTutorialEnd)
                {

                    if (GM.instance.AllMoney >= 200 && !GM.instance.blockRay)
                    {
                        waitForTutorialEnd = true;
                        EventManager.TriggerEvent("holdUpgradeTutorial");
                    }
                }
                else if (tutorialPiniat && !waitForTutorialEnd && !Hold)
                {
                    if (GM.instance.AllMoney >= 10000 && !GM.instance.blockRay)
                    {
                        waitForTutorialEnd = true;
                        EventManager.TriggerEvent("showTutorialPiniat");
                    }
                }
                else if (tutorialSwipe && !waitForTutorialEnd)
                {
                    if (GM.instance.AllMoney >= 3000000 && !GM.instance.blockRay)
                    {
                        waitForTutorialEnd = true;
                        EventManager.TriggerEvent("showTutorialSwipe");
                    }
                }
                else if (tutorialPrestige && !waitForTutorialEnd) {
                    // The target is recomputed every frame while this branch is live, and it is
                    // compared with zarobionaKasa rather than AllMoney.
                    BigInteger nextPoint = PrestizController.instance.GetTotalMoneyNeededForNPoints(10);

                    if (GM.instance.zarobionaKasa >= nextPoint && !GM.instance.blockRay) {
                        waitForTutorialEnd = true;
                        EventManager.TriggerEvent("showTutorialPrestige");
                    }
                }

                // Fires showTutorialSwipe2 once: the flag is cleared before the event, so later
                // frames in world 2 skip it.
                if (GM.instance.activeWorld == 2 && tutorialSwipe2)
                {
                    tutorialSwipe2 = false;
                    EventManager.TriggerEvent("showTutorialSwipe2");
                }

                // Once every hint stop method has run, the hint branch is switched off for good.
                if (tutorialsCount <= 0)
                {
                    otherTutorials = false;
                }

            }
        }
      

    }
}
