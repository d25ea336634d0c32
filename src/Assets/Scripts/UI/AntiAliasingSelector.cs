/*
 * Anti-aliasing selector that turns the slider position into a sample count of 0, 2, 4 or 8
 * through AntiAliasingType, and back.
 */
using UnityEngine;

public class AntiAliasingSelector : CustomSelector
{
	protected override void Awake()
	{
		base.Awake();
		maxValue = 3; //4 buttons left - right
		UpdateUI();
	}

	public int GetValue()
	{
		// Any value matching no case returns 0 samples.
		int aniso = 0;
		switch ((AntiAliasingType)(int)value) {
			case AntiAliasingType.DISABLED:
				aniso = 0;
				break;
			case AntiAliasingType.X2:
				aniso = 2;
				break;
			case AntiAliasingType.X4:
				aniso = 4;
				break;
			case AntiAliasingType.X8:
				aniso = 8;
				break;
		}
		return aniso;
	}

	protected override int GetNumElements()
    {
		return 4;
	}

	protected override string GetCurrentText()
    {
		int curr = (int)value;
		return GameManager.instance.textManager.GetAntialiasing((AntiAliasingType)curr);
	}

	internal void SetValue(int antialiasing)
	{
		// Example: 4 samples sets position 2; a count other than 0, 2, 4 or 8 leaves the position
		// unchanged.
		switch (antialiasing) {
			case 0:
				value = 0;
				break;
			case 2:
				value = 1;
				break;
			case 4:
				value = 2;
				break;
			case 8:
				value = 3;
				break;
		}
	}
}
