/*
 * Selector over the display resolutions Screen.resolutions reports. value is the array index, and
 * the text reads like "1920 X 1080".
 */
using UnityEngine;

public class ResolutionSelector : CustomSelector {

    private bool resolutionsInitialized;

    protected override void Awake() {
        base.Awake();
        RefreshResolutions();
    }

    public int GetValue() {
        return (int)value;
    }

    internal void RefreshResolutions() {
        maxValue = Screen.resolutions.Length - 1;
        
        resolutionsInitialized = true;
        UpdateUI();
    }

    /// <summary>
    /// Refreshes first if needed, so maxValue reflects the resolution count before value is
    /// assigned. UpdateUI is not called here.
    /// </summary>
    internal void SetValue(int resolution) {
        if (!resolutionsInitialized) {
            RefreshResolutions();
        }

        value = resolution;
    }

    protected override int GetNumElements() {
        return Screen.resolutions.Length;
    }

    protected override string GetCurrentText() {
        int idx = (int)value;
        return Screen.resolutions[idx].width.ToString() + " X " + Screen.resolutions[idx].height.ToString();
    }
}
