/*
 * Copies the player's lifetime statistics into the profile window's texts. The values come from
 * static counters on TapController, Obiekt_controll and PrestizController and from fields of the
 * GM and PrestizController singletons. CheckAllStats takes a snapshot, so the texts do not follow
 * later changes until it runs again.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// The profile window: the player's statistics, the same counts the achievements follow.
/// OpcjeControll opens and closes it.
/// </summary>
public class ProfilControll : MonoBehaviour
{
    public static ProfilControll Instance { get; private set; }
    public bool profileOpened;

    public TextMeshProUGUI tapCountText;
    public TextMeshProUGUI tapMoneyText;
    public TextMeshProUGUI maxMoneyPerSecText;
    public TextMeshProUGUI upgradesCountText;
    public TextMeshProUGUI prestigeCountText;
    public TextMeshProUGUI moneyEarnedText;
    public TextMeshProUGUI cardsCountText;
    public TextMeshProUGUI achievementsCountText;
    public TextMeshProUGUI prestigePointsText;
    public TextMeshProUGUI cratesCountText;
    public TextMeshProUGUI crystalsCountText;

    void Awake()
    {
        // Each Awake overwrites Instance, so the most recently woken profile window is the one
        // other scripts reach.
        Instance = this;
    }

    /// <summary>
    /// Writes the current values into the texts; called each time the profile opens.
    /// </summary>
    public void CheckAllStats()
    {
        tapCountText.text = TapController.ileKlik.ToString();
        // Money totals are formatted by GM.BigNumbers with a "$" sign.
        tapMoneyText.text = GM.instance.BigNumbers(TapController.ileKasa, 6, "$");
        maxMoneyPerSecText.text = GM.instance.BigNumbers(GM.instance.maxMoneyPerSec, 6, "$");
        upgradesCountText.text = Obiekt_controll.IleUlepszen.ToString();
        prestigeCountText.text = PrestizController.ilePrestizy.ToString();
        moneyEarnedText.text = GM.instance.BigNumbers(GM.instance.zarobionaKasa, 6, "$");
        cardsCountText.text = GM.instance.ileKart.ToString();
        achievementsCountText.text = GM.instance.iloscOsiagniec.ToString();
        // Shows maxPrestigePoints rather than the points held now, with null passed as the sign.
        prestigePointsText.text = GM.instance.BigNumbers(PrestizController.instance.maxPrestigePoints, 6, null);
        cratesCountText.text = GM.instance.ileSkrzynek.ToString();
        crystalsCountText.text = GM.instance.totalCrystals.ToString();
    }
}
