/*
 * Cycles through three CPU difficulty levels, storing the chosen level as the slider's float value
 * and showing its localized name through the text manager.
 */
using UnityEngine;

public class AILevelSelector : CustomSelector
{
	protected override void Awake()
	{
		base.Awake();
		maxValue = 2;
		UpdateUI();
	}

	public AILevel GetValue() {
		return (AILevel) ((int)value);
	}

	public void SetValue(AILevel cpuLevel) {
		value = (float) cpuLevel;
	}

	protected override int GetNumElements()
    {
		return 3;
	}

	protected override string GetCurrentText()
    {
		int curr = (int)value;
		return GameManager.instance.textManager.GetCPULevel((AILevel)curr);
	}
}
