/*
 * Front for the fade and mask transitions. It remembers which one ran last so IsTransitioning can
 * report on it, and it returns false before any has run.
 */
using UnityEngine;

public class UITransitionController : MonoBehaviour {

	public UITransition fadeInOut;
	public UITransition maskInOut;

	private UITransition currTransition;

	internal bool IsTransitioning()
	{
		if (currTransition == null) {
			return false;
		}
		return currTransition.IsTransitioning();
	}

	internal void Mask(string scene, MaskType maskType)
	{
		currTransition = maskInOut;
		// The cast throws if maskInOut is not a MaskTransition.
		MaskTransition mTransition = (MaskTransition)currTransition;
		mTransition.Transition(scene, maskType);
	}

	internal void Fade(string scene, Color color)
	{
		currTransition = fadeInOut;
		FadeInOutTransition fTransition = (FadeInOutTransition)currTransition;
		fTransition.Transition(scene, color);
	}
}
