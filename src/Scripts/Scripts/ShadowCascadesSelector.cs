/*
 * Three-option selector mapping its index to a shadow cascade count: 0 to 0, 1 to 2 and 2 to 4.
 */
using UnityEngine;

public class ShadowCascadesSelector : CustomSelector  {

    protected override void Awake() {
        base.Awake();
        maxValue = 2;
        UpdateUI();
    }

    /// <summary>
    /// An index outside 0 to 2 falls through to 0 cascades.
    /// </summary>
    internal int GetValue() {
        int shadowCascades = 0;

        switch ((int)value) {
            case (0):
                shadowCascades = 0;
                break;
            case (1):
                shadowCascades = 2;
                break;
            case (2):
                shadowCascades = 4;
                break;
        }

        return shadowCascades;
    }

    protected override int GetNumElements() {
        return 3;
    }

    protected override string GetCurrentText() {
        int shadowIdx = (int)value;
        // The index is cast to ShadowCascadesType, so that enum's order must match the 0/2/4
        // mapping.
        return GameManager.instance.textManager.GetShadowCascade((ShadowCascadesType)shadowIdx);
    }

    /// <summary>
    /// Inverse of GetValue. Any count other than 0, 2 or 4 leaves value unchanged, so 3 keeps the
    /// previous choice.
    /// </summary>
    internal void SetValue(int shadowCascades) {
        switch (shadowCascades) {
            case (0):
                value = 0;
                break;
            case (2):
                value = 1;
                break;
            case (4):
                value = 2;
                break;
        }
    }
}
