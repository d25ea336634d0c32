/*
 * Two-state selector whose value 0 or 1 maps to a boolean. The label for each state is looked up
 * by its own configurable localization key.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnOffSelector : CustomSelector {

    [Header("Localized text")]
    public string txtKeyOff;
    public string txtKeyOn;

    protected override void Awake()
    {
        base.Awake();

        maxValue = 1;
        UpdateUI();
    }

    public bool GetValue()
    {
        return value == 1 ? true : false;
    }

    protected override int GetNumElements()
    {
        return 2;
    }

    protected override string GetCurrentText()
    {
        int idx = (int)value;
        // Any nonzero index shows the On label, while GetValue reports true only for exactly 1.
        string txtKey = idx != 0 ? txtKeyOn : txtKeyOff;
        return GameManager.instance.textManager.GetText(txtKey);
    }

    internal void SetValue(bool enabled)
    {
        value = enabled ? 1 : 0;
    }
}
