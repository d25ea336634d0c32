/*
 * Four-position selector for the announcement mode, storing the AnnouncementModeType as the slider
 * value and showing its localized name.
 */
using UnityEngine;

public class AnnouncementsSelector : CustomSelector
{
	protected override void Awake()
	{
		base.Awake();
		maxValue = 3; //4 buttons left - right
		UpdateUI();
	}

	public AnnouncementModeType GetValue() {
		return (AnnouncementModeType)((int)value);
	}

    protected override int GetNumElements()
    {
		return 4;
	}

	protected override string GetCurrentText()
	{
		int curr = (int)value;
		return GameManager.instance.textManager.GetAnnouncementMode((AnnouncementModeType)curr);
	}

	internal void SetValue(AnnouncementModeType announcementType)
	{
		// Uses the enum's numeric value directly as the slider position.
		value = (float)announcementType;
	}
}
