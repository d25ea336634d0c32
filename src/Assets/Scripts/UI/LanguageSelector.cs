/*
 * Selector over seven languages whose index casts straight to the Language enum, with labels
 * localized through the text manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageSelector : CustomSelector
{
    protected override void Awake()
    {
        base.Awake();
        RefreshLanguages();
    }

    internal Language GetValue()
    {
        return (Language)((int)value);
    }

    internal void SetValue(Language language)
    {
        value = (int)language;
    }

    protected override int GetNumElements()
    {
        return 7;
    }

    protected override string GetCurrentText()
    {
        int optIdx = (int)value;
        return GameManager.instance.textManager.GetLanguage((Language)optIdx);
    }

    private void RefreshLanguages()
    {
        // The upper bound 6 pairs with the count of 7 from GetNumElements, so both must change
        // together.
        maxValue = 6;
        UpdateUI();
    }
}
