/*
 * Confirmation panel for restarting the point. On enable it sets its message from key OPT_RSP.
 * Cancel plays a cancel sound and goes back to the pause menu, and confirm goes to the pause
 * canvas.
 */
using UnityEngine;

public class RestartPointOverlay_PanelController : ConfirmationPanel {
	public Pause_CanvasController pauseCanvasController;

	void OnEnable() {
		var textManager = GameManager.instance.textManager;
		txtMessage.text = textManager.GetText("OPT_RSP");
	}

	public void OnClickCancel() {
		GameManager.instance.audioManager.PlayUI(Assets.ui.submitCancel);
		pauseCanvasController.ReturnToPauseMenuFromRestartPointConfirmation();
	}

	public void OnClickConfirm() {
		pauseCanvasController.OnConfirmRestartPoint();
	}
}
