/*
 * Confirmation panel for returning to the title screen. On enable it sets its message from key
 * OPT_RTI. Cancel plays a cancel sound and reopens the pause menu, and confirm goes to the pause
 * canvas.
 */
using UnityEngine;

public class ReturnToTitleOverlay_PanelController : ConfirmationPanel {
	public Pause_CanvasController pauseCanvasController;

	void OnEnable() {
		var textManager = GameManager.instance.textManager;
		txtMessage.text = textManager.GetText("OPT_RTI");
	}

	public void OnClickCancel() {
		GameManager.instance.audioManager.PlayUI(Assets.ui.submitCancel);
		pauseCanvasController.ReturnToPauseMenuFromReturnToTitleConfirmation();
	}

	public void OnClickConfirm() {
		pauseCanvasController.OnConfirmReturnToTitle();
	}
}
