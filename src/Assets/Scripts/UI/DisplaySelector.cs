/*
 * Lets the player pick a connected display by index.
 */
using UnityEngine;

public class DisplaySelector : CustomSelector
{
	protected override void Awake()
	{
		base.Awake();
		maxValue = Display.displays.Length - 1;
		UpdateUI();
	}

	public int GetCurrent() {
		return (int)value;
	}	

	protected override int GetNumElements()
	{
		return Display.displays.Length;
	}

	protected override string GetCurrentText() {
        int currIdx = (int)value;
        Display disp = Display.displays[currIdx];
        // Example: index 1 on a 1920 by 1080 display reads 1: 1920 X 1080.
        return currIdx + ": " + disp.systemWidth + " X " + disp.systemHeight;
	}
}
