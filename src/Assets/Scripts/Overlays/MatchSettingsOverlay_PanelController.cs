/*
 * Confirmation panel asking about going back to match settings; cancel returns to the pause menu
 * with a sound, confirm hands off to the pause canvas.
 */
using UnityEngine;

public class MatchSettingsOverlay_PanelController : ConfirmationPanel
{
  public Pause_CanvasController pauseCanvasController;

  private void OnEnable()
  {
    TextManager textManager = GameManager.instance.textManager;
    txtMessage.text = textManager.GetText("OPT_RMS");
  }

  public void OnClickCancel()
  {
    GameManager.instance.audioManager.PlayUI(Assets.ui.submitCancel);
    pauseCanvasController.ReturnToPauseMenuFromMatchSettingsConfirmation();
  }

  public void OnClickConfirm()
  {
    pauseCanvasController.OnConfirmReturnMatchSettings();
  }
}
