/*
 * Sells piniat hours through three paths. A gold purchase for 2000 money and a crystal purchase
 * for 15 both fill the next slot in piniatsPrestige. A crystal purchase for 50 fills the next slot
 * in piniatsPermanent. Each purchase switches the slot's icons and hour marker, adds one hour to
 * the shown total, and rechecks which buy buttons are affordable. The time label combines
 * localized text with the hour count and is rebuilt on each localization change while the
 * component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using TMPro;

public class PiniatController : MonoBehaviour {

    public static PiniatController instance { get; private set; }
    private Animator anim;
    public Animator blur;
    public TextMeshProUGUI piniatsTime;

    public Button buyButton;
    public Button buyButtonGold;
    public Button buyButtonPermanent;

    public List<GameObject> piniatsPrestige;
    public List<GameObject> piniatsPermanent;

    /// <summary>
    /// Gold is charged as money; the other two prices are charged as crystals.
    /// </summary>
    int piniatGoldPrice = 2000;
    int piniatPrestigePrice = 15;
    int piniatPermanentPrice = 50;

    /// <summary>
    /// Total hours over all three paths, shown by CountHours.
    /// </summary>
    public int boughtPiniatsCount;
    public int boughtPiniatsPrestige;
    public int boughtPiniatsPrestigeAll;
    public int boughtPiniatsPermanent;

    string localizeTimeText;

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

    void Start () {
        anim = GetComponent<Animator>();

        OnLocalizePiniat();
    }
    void OnEnable()
    {
        // The handler is removed in OnDisable, so a disabled panel gets no language updates.
        LocalizationManager.OnLocalizeEvent += OnLocalizePiniat;
    }
    void OnDisable()
    {
        LocalizationManager.OnLocalizeEvent -= OnLocalizePiniat;
    }
    void OnLocalizePiniat()
    {
        localizeTimeText = ScriptLocalization.Piniat_Time_Text;
        CountHours();
    }

    public void PopUp()
    {
        blur.gameObject.SetActive(true);
        blur.SetTrigger("PopUp");
        anim.SetTrigger("Pop");
        GM.instance.blockRay = true;
        CheckInteractable();

        CountHours();
    }

    public void Hide()
    {
        // The tutorial stop event fires only when both tutorial flags are set.
        if(TutorialScript.instance.otherTutorials && TutorialScript.instance.tutorialPiniatBuy)
            EventManager.TriggerEvent("showTutorialPiniatStop");

        GM.instance.blockRay = false;
        // Hide fires the same Pop trigger as PopUp; only the blur gets a separate Hide trigger.
        anim.SetTrigger("Pop");
        blur.SetTrigger("Hide");
        blur.gameObject.SetActive(false);
        GM.instance.Piniats.GetComponent<ButtonInactiveHide>().SetInteractable();
    }

    void CountHours()
    {
        // Three bought hours give the localized text followed by " 3h".
        piniatsTime.text = localizeTimeText + " " + boughtPiniatsCount + "h";
    }

    public void BuyForGold()
    {
        GM.instance.SubtractMoney(piniatGoldPrice);
        boughtPiniatsCount++;
        boughtPiniatsPrestigeAll++;
        boughtPiniatsPrestige++;
        // The slot index is the new count minus one, so the count must stay below
        // piniatsPrestige.Count before buying.
        PiniatScript piniat = piniatsPrestige[boughtPiniatsPrestige - 1].GetComponent<PiniatScript>();
        piniat.activeIcon.gameObject.SetActive(true);
        piniat.inactiveIcon.gameObject.SetActive(false);
        piniat.hour.gameObject.SetActive(true);
        piniat.bought = true;

        CountHours();
        CheckInteractable();
        // Gold buys a prestige slot only once; after that, only the crystal button fills the list.
        buyButtonGold.gameObject.SetActive(false);
        EventManager.TriggerEvent("showTutorialPiniatStop");

        AnalyticsController.TemporaryPiniatEvent(boughtPiniatsPrestigeAll);
    }

    public void BuyForPrestige()
    {
        GM.instance.SubtractCrystals(piniatPrestigePrice);
        boughtPiniatsCount++;
        boughtPiniatsPrestige++;
        boughtPiniatsPrestigeAll++;
        PiniatScript piniat = piniatsPrestige[boughtPiniatsPrestige - 1].GetComponent<PiniatScript>();
        piniat.activeIcon.gameObject.SetActive(true);
        piniat.inactiveIcon.gameObject.SetActive(false);
        piniat.hour.gameObject.SetActive(true);
        piniat.bought = true;
        
        CountHours();
        CheckInteractable();

        AnalyticsController.TemporaryPiniatEvent(boughtPiniatsPrestigeAll);
    }

    public void BuyPermanent()
    {
        GM.instance.SubtractCrystals(piniatPermanentPrice);
        boughtPiniatsCount++;
        boughtPiniatsPermanent++;
        PiniatScript piniat = piniatsPermanent[boughtPiniatsPermanent - 1].GetComponent<PiniatScript>();
        piniat.activeIcon.gameObject.SetActive(true);
        piniat.inactiveIcon.gameObject.SetActive(false);
        piniat.hour.gameObject.SetActive(true);
        piniat.bought = true;

        CountHours();
        CheckInteractable();

        AnalyticsController.PermanentPiniatEvent(boughtPiniatsPermanent);
    }

    void CheckInteractable()
    {
        if (GM.instance.AllMoney >= piniatGoldPrice)
            buyButtonGold.interactable = true;
        else
            buyButtonGold.interactable = false;

        // Both crystal buttons turn off once their list is full, even with enough crystals.
        if (GM.instance.AllCrystals >= piniatPrestigePrice && boughtPiniatsPrestige < piniatsPrestige.Count)
            buyButton.interactable = true;
        else
            buyButton.interactable = false;

        if (GM.instance.AllCrystals >= piniatPermanentPrice && boughtPiniatsPermanent < piniatsPermanent.Count)
            buyButtonPermanent.interactable = true;
        else
            buyButtonPermanent.interactable = false;
    }

    public void Initialize()
    {
        // The gold offer is shown only while no prestige slot has been bought.
        buyButtonGold.gameObject.SetActive(boughtPiniatsPrestige < 1);
    }
}
