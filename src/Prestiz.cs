/*
 * Drives one prestige upgrade row: a localized description, the bonus earned so far, and a buy
 * button priced in prestige currency. Start fills the texts, and half a second later
 * initializeWorlds caches worlds 2–5 and calls UpdateComponent. That method shows Max once uses
 * run out, or a locked note while the needed world's tap button is locked. Otherwise it shows the
 * price, with the button enabled only when the player owns enough prestige.
 */
using I2.Loc;
using ScottGarland;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Prestiz : MonoBehaviour {
    public int unlockWorldId;
    /// <summary>
    /// cena is the price set on the component; Awake copies it into price, which display and
    /// comparisons use.
    /// </summary>
    public long cena;
    public BigInteger price;
    public string opis;
    public int iloscUzyc;
    public int maxUzyc;

    public float multiplier;

    public TextMeshProUGUI prestiz_opis;
    public GameObject kup;
    public TextMeshProUGUI kup_text;
    public GameObject kupPrestiz;
    public TextMeshProUGUI opisKup;
    Button kup_button;
    /// <summary>
    /// Worlds 2–5, taken from GM.instance.Worlds indices 1–4.
    /// </summary>
    WorldControll W2, W3, W4, W5;
    /// <summary>
    /// Stays false until initializeWorlds runs, so UpdateComponent won't read the world fields
    /// before they are set.
    /// </summary>
    bool initialized = false;
    string unlockWorld;

    public int descriptionId;
    public string procent;
    public int bonusProcent;
    public TextMeshProUGUI procentText;
    string max;
    /// <summary>
    /// One localized text per descriptionId 0–35; several ids share a text and get a world number
    /// appended.
    /// </summary>
    private string[] descriptions = new string[36];

    void Awake()
    {
        price = cena;
    }

    void initializeWorlds()
    {
        W2 = GM.instance.Worlds[1].GetComponent<WorldControll>();
        W3 = GM.instance.Worlds[2].GetComponent<WorldControll>();
        W4 = GM.instance.Worlds[3].GetComponent<WorldControll>();
        W5 = GM.instance.Worlds[4].GetComponent<WorldControll>();
        initialized = true;

        UpdateComponent();
    }

    /// <summary>
    /// Enables buying when the int price is at most the owned prestige, then refreshes the bonus
    /// label.
    /// </summary>
    void CheckBuyButtonInteractivity(int _cena)
    {
        kup_button.interactable = _cena <= GM.instance.posiadanePrestize;
        UpdatePercentBonus();
    }

    void UpdatePercentBonus()
    {
        // Accumulated bonus: bonusProcent 5 after 3 uses shows 15%.
        var totalBonus = bonusProcent * iloscUzyc;
        procentText.text = totalBonus + "%";
    }

    void Start () {
        initialized = false;
        kup_button = kup.GetComponent<Button>();
        // World components are read 0.5 s later; until then UpdateComponent only refreshes the
        // bonus.
        Invoke("initializeWorlds", 0.5f);
        UpdateLocalize();
	}

    private void OnEnable()
    {
        // Removing before adding keeps a single subscription when the object is enabled again.
        // Unsubscribing only in OnDestroy keeps language updates arriving while the row is
        // disabled.
        LocalizationManager.OnLocalizeEvent -= OnLocalizePrestige;
        LocalizationManager.OnLocalizeEvent += OnLocalizePrestige;
    }

    private void OnDestroy()
    {
        LocalizationManager.OnLocalizeEvent -= OnLocalizePrestige;
    }

    void OnLocalizePrestige()
    {
        UpdateLocalize();
    }

    /// <summary>
    /// Rebuilds all 36 strings in the current language, then writes procent, a space and the chosen
    /// text. Ids 1–5, 11–15, 21–25 and 27–31 append world number 1–5; id 13, for example, gives
    /// procent + " " + text + " 3". An id outside 0–35 leaves the label unchanged.
    /// </summary>
    void UpdateLocalize()
    {
        max = ScriptLocalization.Max;
        unlockWorld = ScriptLocalization.Prestige_Unlock_World;

        descriptions[0] = ScriptLocalization.Prestige_lower_upgrade_price;
        descriptions[1] = ScriptLocalization.Prestige_lower_upgrade_price_World;
        descriptions[2] = ScriptLocalization.Prestige_lower_upgrade_price_World;
        descriptions[3] = ScriptLocalization.Prestige_lower_upgrade_price_World;
        descriptions[4] = ScriptLocalization.Prestige_lower_upgrade_price_World;
        descriptions[5] = ScriptLocalization.Prestige_lower_upgrade_price_World;
        descriptions[6] = ScriptLocalization.Prestige_lower_upgrade_price_Building;
        descriptions[7] = ScriptLocalization.Prestige_lower_upgrade_price_Building;
        descriptions[8] = ScriptLocalization.Prestige_lower_upgrade_price_Building;
        descriptions[9] = ScriptLocalization.Prestige_lower_upgrade_price_Building;
        descriptions[10] = ScriptLocalization.Prestige_more_money_buildings1;
        descriptions[11] = ScriptLocalization.Prestige_more_earnings_World;
        descriptions[12] = ScriptLocalization.Prestige_more_earnings_World;
        descriptions[13] = ScriptLocalization.Prestige_more_earnings_World;
        descriptions[14] = ScriptLocalization.Prestige_more_earnings_World;
        descriptions[15] = ScriptLocalization.Prestige_more_earnings_World;
        descriptions[16] = ScriptLocalization.Prestige_more_money_building;
        descriptions[17] = ScriptLocalization.Prestige_more_money_building;
        descriptions[18] = ScriptLocalization.Prestige_more_money_building;
        descriptions[19] = ScriptLocalization.Prestige_more_money_building;
        descriptions[20] = ScriptLocalization.Prestige_more_Tap_money1;
        descriptions[21] = ScriptLocalization.Prestige_more_tap_money_World;
        descriptions[22] = ScriptLocalization.Prestige_more_tap_money_World;
        descriptions[23] = ScriptLocalization.Prestige_more_tap_money_World;
        descriptions[24] = ScriptLocalization.Prestige_more_tap_money_World;
        descriptions[25] = ScriptLocalization.Prestige_more_tap_money_World;
        descriptions[26] = ScriptLocalization.Prestige_faster_earning1;
        descriptions[27] = ScriptLocalization.Prestige_faster_earnings_World;
        descriptions[28] = ScriptLocalization.Prestige_faster_earnings_World;
        descriptions[29] = ScriptLocalization.Prestige_faster_earnings_World;
        descriptions[30] = ScriptLocalization.Prestige_faster_earnings_World;
        descriptions[31] = ScriptLocalization.Prestige_faster_earnings_World;
        descriptions[32] = ScriptLocalization.Prestige_faster_earnings_Building;
        descriptions[33] = ScriptLocalization.Prestige_faster_earnings_Building;
        descriptions[34] = ScriptLocalization.Prestige_faster_earnings_Building;
        descriptions[35] = ScriptLocalization.Prestige_faster_earnings_Building;

        if (descriptionId >= 0 && descriptionId < 36)
        {
			switch (descriptionId) {
			case 1:
				prestiz_opis.text = procent + " " + descriptions [descriptionId] + " 1";
				break;
			case 2:
				prestiz_opis.text = procent + " " + descriptions [descriptionId] + " 2";
				break;
			case 3:
				prestiz_opis.text = procent + " " + descriptions [descriptionId] + " 3";
				break;
			case 4:
				prestiz_opis.text = procent + " " + descriptions [descriptionId] + " 4";
				break;
			case 5:
				prestiz_opis.text = procent + " " + descriptions [descriptionId] + " 5";
				break;
			case 11:
				prestiz_opis.text = procent + " " + descriptions [descriptionId] + " 1";
				break;
			case 12:
				prestiz_opis.text = procent + " " + descriptions [descriptionId] + " 2";
				break;
			case 13:
				prestiz_opis.text = procent + " " + descriptions [descriptionId] + " 3";
				break;
			case 14:
				prestiz_opis.text = procent + " " + descriptions [descriptionId] + " 4";
				break;
			case 15:
				prestiz_opis.text = procent + " " + descriptions [descriptionId] + " 5";
				break;
			case 21:
				prestiz_opis.text = procent + " " + descriptions [descriptionId] + " 1";
				break;
			case 22:
				prestiz_opis.text = procent + " " + descriptions [descriptionId] + " 2";
				break;
			case 23:
				prestiz_opis.text = procent + " " + descriptions [descriptionId] + " 3";
				break;
			case 24:
				prestiz_opis.text = procent + " " + descriptions [descriptionId] + " 4";
				break;
			case 25:
				prestiz_opis.text = procent + " " + descriptions [descriptionId] + " 5";
				break;
			case 27:
				prestiz_opis.text = procent + " " + descriptions [descriptionId] + " 1";
				break;
			case 28:
				prestiz_opis.text = procent + " " + descriptions [descriptionId] + " 2";
				break;
			case 29:
				prestiz_opis.text = procent + " " + descriptions [descriptionId] + " 3";
				break;
			case 30:
				prestiz_opis.text = procent + " " + descriptions [descriptionId] + " 4";
				break;
			case 31:
				prestiz_opis.text = procent + " " + descriptions [descriptionId] + " 5";
				break;
			default:
				prestiz_opis.text = procent + " " + descriptions [descriptionId];
				break;
			}
        }
    }

    /// <summary>
    /// The bonus label always updates. Buy state changes only once PrestizController is active and
    /// the worlds are cached.
    /// </summary>
    public void UpdateComponent() {        
        UpdatePercentBonus();

        if (!PrestizController.instance.active || !initialized)
            return;

        // True once iloscUzyc reaches maxUzyc; with maxUzyc 3, Max shows from the third use on.
        if (iloscUzyc > maxUzyc - 1) {
            opisKup.gameObject.SetActive (true);
            opisKup.text = max;
            kupPrestiz.SetActive (false);
            kup_button.interactable = false;			
        }
        else
        {
            // unlockWorldId 2–5 gates the row on that world's tap button; any other id is never
            // locked.
            switch (unlockWorldId)
            {
                case 2:
                    if (W2.tapButtonUnlocked) 
                        ActivateBuyButton();   
                    else 
                        DeactivateBuyButton(unlockWorld + " 2");
                    break;

                case 3:
                    if (W3.tapButtonUnlocked)
                        ActivateBuyButton();
                    else
                        DeactivateBuyButton(unlockWorld + " 3");
                    break;

                case 4:
                    if (W4.tapButtonUnlocked)
                        ActivateBuyButton();
                    else
                        DeactivateBuyButton(unlockWorld + " 4");
                    break;

                case 5:
                    if (W5.tapButtonUnlocked)
                        ActivateBuyButton();
                    else
                        DeactivateBuyButton(unlockWorld + " 5");
                    break;

                default:
					// Only price and button state change here; opisKup and kupPrestiz keep
					// whatever state they had.
					kup_text.text = GM.instance.BigNumbers(price, 6, null);
                    kup_button.interactable = GM.instance.posiadanePrestize >= price;
                    break;
            }
        }
    }

    /// <summary>
    /// Hides the lock note and shows the price; the button is enabled only when owned prestige is
    /// at least price.
    /// </summary>
    void ActivateBuyButton()
    {
        opisKup.gameObject.SetActive(false);
        kupPrestiz.SetActive(true);
        kup_text.text = GM.instance.BigNumbers(price, 6, null);
        kup_button.interactable = GM.instance.posiadanePrestize >= price;
    }

    /// <summary>
    /// Locks the row and shows, for example, unlockWorld + " 3" in place of the price.
    /// </summary>
    void DeactivateBuyButton(string activationDescription)
    {
        opisKup.gameObject.SetActive(true);
        kupPrestiz.SetActive(false);
        kup_button.interactable = false;
        opisKup.text = activationDescription;
    }
}
