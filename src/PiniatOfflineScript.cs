/*
 * Shows one piniat's fill as icon fill and a percent label; Fill(0.005) shows 1% with the icon
 * kept at 0.1.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PiniatOfflineScript : MonoBehaviour
{
    public Image icon;
    public TextMeshProUGUI procentText;
    public GameObject piniatParticle;
    public void Fill(float percent)
    {
        float procent = Mathf.Clamp(percent, 0.01f, 1f) * 100;
        icon.fillAmount = Mathf.Clamp(percent, 0.1f, 1);
        procentText.text = ((int)procent) + "%";
    }

}
