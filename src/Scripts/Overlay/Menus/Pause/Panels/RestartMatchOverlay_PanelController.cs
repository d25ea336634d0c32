/*
 * Confirmation panel for restarting the match. On enable it sets its message from text key
 * OPT_RSM. Cancel plays a cancel sound and returns to the pause menu, and confirm is handed to the
 * pause canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestartMatchOverlay_PanelController : ConfirmationPanel {
	public Pause_CanvasController pauseCanvasController;

	void OnEnable() {
		var textManager = GameManager.instance.textManager;
		txtMessage.text = textManager.GetText("OPT_RSM");
	}

	public void OnClickCancel() {
		GameManager.instance.audioManager.PlayUI(Assets.ui.submitCancel);
		pauseCanvasController.ReturnToPauseMenuFromRestartMatchConfirmation();
	}

	public void OnClickConfirm() {
		pauseCanvasController.OnConfirmRestartMatch();
	}
}
