/*
 * Base for sliders whose integer value indexes a list of elements; subclasses supply the element
 * count.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class AdvancedSliderSelector : AdvancedSlider
{
	public Image prevButton;
	public Image nextButton;

	private int currentIdx;

	public abstract int GetNumOfElements();

	public virtual void UpdateUI()
	{
		int prevIdx = currentIdx;
		currentIdx = (int)value;

		int numElem = GetNumOfElements();
		prevButton.enabled = currentIdx > 0;
		nextButton.enabled = currentIdx < (numElem - 1);

		// currentIdx starts at 0, so a first call with value 0 plays no sound.
		if (prevIdx != currentIdx) {
			audioManager.PlayUI(Assets.ui.change);
		}
	}
}
