/*
 * Maps a three-position selector onto Unity's AnisotropicFiltering setting, with GetValue and
 * SetValue converting between slider positions and Disable, Enable and ForceEnable.
 */
using UnityEngine;

public class AnisotropicSelector : CustomSelector
{
	protected override void Awake()
	{
		base.Awake();
		maxValue = 2;
		UpdateUI();
	}

	public AnisotropicFiltering GetValue()
	{
		// A value that matches none of the cases returns Disable.
		AnisotropicFiltering aniso = AnisotropicFiltering.Disable;
		switch ((AnisotropicType)(int)value) {
			case AnisotropicType.DISABLE:
				aniso = AnisotropicFiltering.Disable;
				break;
			case AnisotropicType.ENABLE:
				aniso = AnisotropicFiltering.Enable;
				break;
			case AnisotropicType.FORCE_ENABLE:
				aniso = AnisotropicFiltering.ForceEnable;
				break;
		}
		return aniso;
	}

	protected override int GetNumElements()
    {
		return 3;
	}

	protected override string GetCurrentText() {
		int curr = (int)value;
		return GameManager.instance.textManager.GetAnisotropic((AnisotropicType)curr);
	}

	internal void SetValue(AnisotropicFiltering aniso)
	{
		// Disable, Enable and ForceEnable set positions 0, 1 and 2; any other value leaves the
		// slider where it was.
		switch (aniso) {
			case AnisotropicFiltering.Disable:
				value = 0;
				break;
			case AnisotropicFiltering.Enable:
				value = 1;
				break;
			case AnisotropicFiltering.ForceEnable:
				value = 2;
				break;
		}
	}
}
