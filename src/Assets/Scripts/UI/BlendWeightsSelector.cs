/*
 * Three-position selector for skinning quality, converting between slider positions and Unity's
 * BlendWeights of one, two or four bones.
 */
using UnityEngine;

public class BlendWeightsSelector : CustomSelector
{
	protected override void Awake()
	{
		base.Awake();
		maxValue = 2;
		UpdateUI();
	}

	public BlendWeights GetValue()
	{
		// Any value matching no case returns OneBone.
		BlendWeights bw = BlendWeights.OneBone;
		switch ((BlendWeightType)(int)value) {
			case BlendWeightType.BONE_1:
				bw = BlendWeights.OneBone;
				break;
			case BlendWeightType.BONE_2:
				bw = BlendWeights.TwoBones;
				break;
			case BlendWeightType.BONE_4:
				bw = BlendWeights.FourBones;
				break;
		}
		return bw;
	}

	protected override int GetNumElements()
    {
		return 3;
	}

	protected override string GetCurrentText()
    {
		int curr = (int)value;
		return GameManager.instance.textManager.GetBlendWeight((BlendWeightType)curr);
	}

	internal void SetValue(BlendWeights bw)
	{
		// OneBone, TwoBones and FourBones set positions 0, 1 and 2; other values leave the slider
		// unchanged.
		switch (bw) {
			case BlendWeights.OneBone:
				value = 0;
				break;
			case BlendWeights.TwoBones:
				value = 1;
				break;
			case BlendWeights.FourBones:
				value = 2;
				break;
		}
	}
}
