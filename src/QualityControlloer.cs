using UnityEngine;

internal class QualityControlloer : MonoBehaviour
{
    public void SetQuality(int index)
    {
        // The index is passed straight to Unity, so it must fall within the project's quality
        // levels.
        QualitySettings.SetQualityLevel(index);
    }

    public void SetDPI(float index)
    {
        // Unity applies this factor only while resolution scaling uses fixed DPI.
        QualitySettings.resolutionScalingFixedDPIFactor = index;
    }

    public void OpenQuality()
    {
        gameObject.SetActive(value: true);
    }

    public void CloseQuality()
    {
        gameObject.SetActive(value: false);
    }
}
