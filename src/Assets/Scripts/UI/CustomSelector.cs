using UnityEngine;
using UnityEngine.UI;

public class CustomSelector : AdvancedSlider
{
	public Image nextArrow;
	public Image prevArrow;
	
	protected override void OnEnable()
	{
		base.OnEnable();
		if (!Application.isPlaying) {
			// If on edit mode do not update UI so that the default value is used
			return;
		}
		UpdateUI();
	}
	
	internal void UpdateUI()
	{
		int value = (int)this.value;
		int numElements = GetNumElements();
		// The base class reports 0 elements, so only subclasses that override it get updated.
		if (numElements <= 0) {
			return;
		}

		// With 4 elements, index 0 hides the prev arrow and index 3 hides the next one.
		prevArrow.enabled = value != 0;
		nextArrow.enabled = value != (numElements - 1);

		string currText = GetCurrentText();
		SetTextContents(currText);
	}
	
	protected virtual int GetNumElements()
	{
		return 0;
	}

    protected virtual string GetCurrentText()
    {
        return string.Empty;
    }
}
