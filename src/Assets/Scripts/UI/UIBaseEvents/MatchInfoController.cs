/*
 * Shows the match info panel by activating it, and hides it through the panel's hide animation.
 */
using UnityEngine;

public class MatchInfoController : MonoBehaviour
{
	public MatchInfoPanelController infoPanelController;

	internal void Hide()
	{
		infoPanelController.TriggerHideAnimation();		
	}

	internal void Show()
	{
		infoPanelController.gameObject.SetActive(true);
	}
}
