/*
 * Confirmation panel for going to trial select. On enable it sets its message from key
 * OPT_TRI_SLC. Cancel sounds and reopens the pause menu, and confirm goes to the pause canvas.
 */
using UnityEngine;

public class TrialSelectOverlay_PanelController : ConfirmationPanel {
	public Pause_CanvasController pauseCanvasController;

	void OnEnable() {
		// The text lookup is skipped outside play mode.
		if (!Application.isPlaying) return;
		var textManager = GameManager.instance.textManager;
		txtMessage.text = textManager.GetText("OPT_TRI_SLC");
	}

	public void OnClickCancel() {
		GameManager.instance.audioManager.PlayUI(Assets.ui.submitCancel);
		pauseCanvasController.ReturnToPauseMenuFromTrialSelectConfirmation();
	}

	public void OnClickConfirm() {
		pauseCanvasController.OnConfirmTrialSelect();
	}
}
