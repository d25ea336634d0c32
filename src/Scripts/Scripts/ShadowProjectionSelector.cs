/*
 * Two-option selector translating its index, read as ShadowProjectionType, into Unity's
 * ShadowProjection setting.
 */
using UnityEngine;

public class ShadowProjectionSelector : CustomSelector {

    protected override void Awake()
    {
        base.Awake();
        maxValue = 1;
        UpdateUI();
    }

    public ShadowProjection GetValue() {
        // CloseFit is also the result when the index matches neither case.
        ShadowProjection shadowProjection = ShadowProjection.CloseFit;

        ShadowProjectionType shadowProjectionType = (ShadowProjectionType)((int)value);
        switch (shadowProjectionType) {
            case ShadowProjectionType.CloseFit:
                shadowProjection = ShadowProjection.CloseFit;
                break;
            case ShadowProjectionType.StableFit:
                shadowProjection = ShadowProjection.StableFit;
                break;
        }    

        return shadowProjection;
    }

    protected override int GetNumElements() {
        return 2;
    }

    protected override string GetCurrentText() {
        int shadowIdx = (int)value;
        return GameManager.instance.textManager.GetShadowProjection((ShadowProjectionType)shadowIdx);
    }

    /// <summary>
    /// Stores index 1 for CloseFit and 0 for StableFit. UpdateUI is not called here. GetValue and
    /// the label read that index back through ShadowProjectionType.
    /// </summary>
    internal void SetValue(ShadowProjection shadowProjection) {
        switch (shadowProjection) {
            case ShadowProjection.CloseFit:
                value = 1;
                break;
            case ShadowProjection.StableFit:
                value = 0;
                break;
        }
    }
}
