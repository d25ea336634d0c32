/*
 * Selector over five item-amount options whose numeric value casts straight to the ItemAmount enum
 * and is shown as localized text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemAmountSelector : CustomSelector
{
    protected override void Awake()
    {
        base.Awake();

        // Gives indices 0 to 4, which must stay in step with the count of 5 below.
        maxValue = 4;
        UpdateUI();
    }

    public ItemAmount GetValue()
    {
        return (ItemAmount)((int)value);
    }

    public void SetValue(ItemAmount amount)
    {
        value = (int)amount;
    }

    protected override int GetNumElements()
    {
        return 5;
    }

    protected override string GetCurrentText()
    {
        int optIdx = (int)value;
        return GameManager.instance.textManager.GetItemAmount((ItemAmount)optIdx);
    }
}
