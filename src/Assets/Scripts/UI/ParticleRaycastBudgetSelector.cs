/*
 * Selector over four particle raycast budget levels. It converts between the selected enum index
 * and a raycast count: Low is 16, Medium 256, High 1024 and Unlimited 4096. GetValue and SetValue
 * map in opposite directions over exactly these four pairs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParticleRaycastBudgetSelector : CustomSelector {

    protected override void Awake()
    {
        base.Awake();

        // Gives indices 0 to 3 for the four budget levels.
        maxValue = 3;
        UpdateUI();
    }

    /// <summary>
    /// Manual conversion of enum value to integer.
    /// </summary>
    internal int GetValue()
    {
        // Stays 0 if the current index matches none of the four enum cases.
        int value = 0;
        switch ((int)this.value)
        {
            case (int)ParticleRaycastBudgetType.Low:
                value = 16;
                break;

            case (int)ParticleRaycastBudgetType.Medium:
                value = 256;
                break;

            case (int)ParticleRaycastBudgetType.High:
                value = 1024;
                break;

            case (int)ParticleRaycastBudgetType.Unlimited:
                value = 4096;
                break;

        }

        return value;
    }

    protected override int GetNumElements()
    {
        return 4;
    }

    protected override string GetCurrentText()
    {
        int optIdx = (int)value;
        return GameManager.instance.textManager.GetParticleBudget((ParticleRaycastBudgetType)optIdx);
    }

    internal void SetValue(int numRaycasts)
    {
        // A count other than the four listed leaves the current selection unchanged, so 512 keeps
        // whatever was selected before.
        switch (numRaycasts)
        {
            case 16:
                this.value = (int)ParticleRaycastBudgetType.Low;
                break;

            case 256:
                this.value = (int)ParticleRaycastBudgetType.Medium;
                break;

            case 1024:
                this.value = (int)ParticleRaycastBudgetType.High;
                break;

            case 4096:
                this.value = (int)ParticleRaycastBudgetType.Unlimited;
                break;
        }
    }
}
