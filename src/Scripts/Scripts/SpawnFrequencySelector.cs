/*
 * Three-option selector whose index is cast straight to SpawnFrequency, so that enum's values must
 * be 0, 1 and 2.
 */
using UnityEngine;

public class SpawnFrequencySelector : CustomSelector {

    protected override void Awake() {
        base.Awake();
        maxValue = 2;
        UpdateUI();
    }

    public SpawnFrequency GetValue() {
        return (SpawnFrequency)((int)value);
    }

    public void SetValue(SpawnFrequency frequency) {
        value = (int)frequency;
    }

    protected override int GetNumElements() {
        return 3;
    }

    protected override string GetCurrentText() {
        int spawnFreqIdx = (int)value;
        return GameManager.instance.textManager.GetSpawnFrequency((SpawnFrequency)spawnFreqIdx);
    }
}
