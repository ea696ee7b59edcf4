using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a value between min and max as the fill of an Image.
/// </summary>
public class StatBar : MonoBehaviour
{
    public Image fill;
    public float min = 0;
    public float max = 100;
    public float current = 100;

    public void SetMin(float value)
    {
        min = value;
        UpdateFill();
    }

    public void SetMax(float value)
    {
        max = value;
        UpdateFill();
    }

    public void SetCurrent(float value)
    {
        current = value;
        UpdateFill();
    }

    void UpdateFill()
    {
        fill.fillAmount = Mathf.Clamp01((current - min) / (max - min));
    }
}
