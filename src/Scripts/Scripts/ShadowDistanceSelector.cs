/*
 * Slider for shadow distance whose arrows disappear at the range ends and whose label defaults to
 * the raw value.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShadowDistanceSelector : AdvancedSlider {

    public Image nextArrow;
    public Image prevArrow;

    internal void UpdateUI() {
        int idx = (int)value;

        // The arrow tests use the truncated value: 0.6 with minValue 0 gives idx 0 and hides the
        // previous arrow.
        prevArrow.enabled = minValue < idx;
        nextArrow.enabled = idx < maxValue;

        string text = GetCurrentText();
        SetTextContents(text);
    }

    protected virtual string GetCurrentText() {
        return value.ToString();
    }

    internal float GetValue() {
        return value;
    }

    internal void SetValue(float shadowDistance) {
        value = shadowDistance;
    }
}
