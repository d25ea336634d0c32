using UnityEngine;

public class VSyncSelector : CustomSelector {

    protected override void Awake() {
        base.Awake();
        maxValue = 1;
        UpdateUI();
    }

    // Value for QualitySettings.vSyncCount
    internal int GetValue() {
        return (int)value;
    }

    protected override int GetNumElements() {
        return 2;
    }

    protected override string GetCurrentText() {
        return GameManager.instance.textManager.GetVSync((VSyncType)(int)value);
    }

    internal void SetValue(int vSync) {
        value = vSync == 0 ? 0 : 1;
    }
}
