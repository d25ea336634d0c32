/*
 * Confirmation panel for restarting the trial. On enable it sets its message from key OPT_TRI_RST.
 * Cancel plays a cancel sound and reopens the pause menu, and confirm goes to the pause canvas.
 */
using UnityEngine;

public class RestartTrialOverlay_PanelController : ConfirmationPanel {
	public Pause_CanvasController pauseCanvasController;

	void OnEnable() {
		var textManager = GameManager.instance.textManager;
		txtMessage.text = textManager.GetText("OPT_TRI_RST");
	}

	public void OnClickCancel() {
		GameManager.instance.audioManager.PlayUI(Assets.ui.submitCancel);
		pauseCanvasController.ReturnToPauseMenuFromRestartTrialConfirmation();
	}

	public void OnClickConfirm() {
		pauseCanvasController.OnConfirmRestartTrial();
	}
}
