using ScottGarland;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// A building's buy field, shown in its place until the building is bought. The price, the first
/// income and the upgrade price growth come from BigIntegerVariables' tables at the building's
/// obiektId. The Button on this object calls Kup; GM.CheckIfActiveBuy keeps it interactable only
/// while the money covers the price.
/// </summary>
public class KupPole : MonoBehaviour
{
    public Obiekt_controll obiekt;
    public Text cenaText;

    public float upgradeMultiplier;
    public BigInteger moneyEarn;
    public BigInteger kosztZakupu;

    private Button kupButton;
    private string buyLocalize;

    /// <summary>
    /// The values are set in Awake, so they are ready before any Start reads them.
    /// </summary>
    void Awake()
    {
        int id = obiekt.obiektId;
        kosztZakupu = BigIntegerVariables.buyObjectField[id];
        moneyEarn = BigIntegerVariables.moneyEarnVariable[id];
        upgradeMultiplier = BigIntegerVariables.upgradeBuildingMultiplier[id];
        kupButton = GetComponent<Button>();
    }

    void Start()
    {
        buyLocalize = ScriptLocalization.Buy_Button;
        UpdateText();
        kupButton.interactable = GM.instance.AllMoney >= kosztZakupu;
    }

    /// <summary>
    /// Pays the price and hands over to the building, which activates itself. Buying while the
    /// tutorial waits for the first building ends that tutorial step.
    /// </summary>
    public void Kup()
    {
        if (GM.instance.AllMoney < kosztZakupu)
        {
            return;
        }
        GM.instance.SubtractMoney(kosztZakupu);
        gameObject.SetActive(false);
        obiekt.BoughtBuilding();
        if (TutorialScript.instance.tutorial && TutorialScript.instance.tutorialID == "2")
        {
            EventManager.TriggerEvent(EventName.TUTORIAL_BUY_BULDING_STOP);
        }
    }

    void UpdateText()
    {
        cenaText.text = buyLocalize + "\n" + GM.instance.BigNumbers(kosztZakupu, 6, "$");
    }

    /// <summary>
    /// The label is re-read whenever the language changes, as Odblokuj does.
    /// </summary>
    private void OnEnable()
    {
        LocalizationManager.OnLocalizeEvent += OnLocalizeBuy;
    }

    private void OnDisable()
    {
        LocalizationManager.OnLocalizeEvent -= OnLocalizeBuy;
    }

    void OnLocalizeBuy()
    {
        buyLocalize = ScriptLocalization.Buy_Button;
        UpdateText();
    }
}
