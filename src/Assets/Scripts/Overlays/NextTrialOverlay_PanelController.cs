/*
 * Confirmation panel for moving on to the next trial; cancel returns to the pause menu with a
 * sound, confirm hands off to the pause canvas.
 */
using UnityEngine;

public class NextTrialOverlay_PanelController : ConfirmationPanel
{
  public Pause_CanvasController pauseCanvasController;

  private void OnEnable()
  {
    var textManager = GameManager.instance.textManager;
    txtMessage.text = textManager.GetText("OPT_TRI_NXT");
  }

  public void OnClickCancel()
  {
    GameManager.instance.audioManager.PlayUI(Assets.ui.submitCancel);
    pauseCanvasController.ReturnToPauseMenuFromNextTrialConfirmation();
  }

  public void OnClickConfirm()
  {
    pauseCanvasController.OnConfirmNextTrial();
  }
}
