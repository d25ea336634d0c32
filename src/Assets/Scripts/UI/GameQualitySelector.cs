/*
 * Lets the player step through Unity's quality levels. The range comes from QualitySettings.names,
 * and each option's label is a localized preset looked up by the level name in upper case.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameQualitySelector : CustomSelector {

    protected override void Awake()
    {
        base.Awake();

        // The highest index is the count minus one, so six levels give indices 0 to 5.
        maxValue = QualitySettings.names.Length - 1;
        UpdateUI();
    }

    public int GetValue()
    {
        return (int)value;
    }

    internal int GetCustomQualityIdx()
    {
        for (int q = 0, numQualities = QualitySettings.names.Length; q < numQualities; ++q)
        {
            // Returns the first level named exactly "Custom", or -1 if no level has that name.
            if (QualitySettings.names[q].CompareTo("Custom") == 0) return q;
        }

        return -1;
    }

    protected override int GetNumElements()
    {
        return QualitySettings.names.Length;
    }

    protected override string GetCurrentText()
    {
        int optIdx = (int)value;
        string optKey = QualitySettings.names[optIdx].ToUpper();

        return GameManager.instance.textManager.GetPreset(optKey);
    }

    internal void SetValue(int customQualityIdx)
    {
        value = customQualityIdx;
    }
}
