/*
 * Passes a chosen quality level or fixed DPI scaling factor to Unity's QualitySettings, and shows
 * or hides this component's own GameObject.
 */
using UnityEngine;

internal class QualityControlloer : MonoBehaviour
{
    public void SetQuality(int index)
    {
        QualitySettings.SetQualityLevel(index);
    }

    public void SetDPI(float dpiFactor)
    {
        QualitySettings.resolutionScalingFixedDPIFactor = dpiFactor;
    }

    public void OpenQuality()
    {
        gameObject.SetActive(true);
    }

    public void CloseQuality()
    {
        gameObject.SetActive(false);
    }
}
