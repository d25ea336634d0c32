/*
 * Extends the basic profile panel with a two-step delete. OnClickDelete hides the main buttons and
 * opens a confirmation overlay. Confirming asks ProfileMenuController to delete the selected
 * profile and then shows a deleted message; accepting that message returns to the management
 * panel. Cancelling closes the confirmation, reselects the profile selector and brings the main
 * buttons back.
 */
using UnityEngine;

public class DeleteProfile_PanelController : BasicProfileEdition_PanelController
{
    public GenericMessage_OverlayController confirmationOverlay;
    public GenericMessage_OverlayController profileDeletedOverlay;

    public GameObject mainButtonsPanel;

    // Managers reference ///////////////////////////////////////////////////////

    private AudioManager audioManager;

    protected void Awake()
    {
        audioManager = GameManager.instance.audioManager;
    }

    protected void Start()
    {
        TextManager textManager = GameManager.instance.textManager;
        txtScreenTitle.text = textManager.GetText("DEP_TIT");
        txtHint.text = textManager.GetText("DEP_HNT");

        // The main buttons start visible; OnEnable restores them again on later activations,
        // because OnClickDelete leaves them hidden.
        mainButtonsPanel.SetActive(true);
    }

    protected void OnEnable()
    {
        mainButtonsPanel.SetActive(true);
    }

    // PUBLIC METHODS ///////////////////////////////////////////////////////////

    public void OnClickAcceptFromProfileDeleted()
    {
        profileDeletedOverlay.Disable();
        // The delete panel is hidden and the management panel shown.
        canvasController.TransitionFromDeleteProfileToMain();
    }

    public void OnClickCancelFromDeleteConfirmation()
    {
        audioManager.PlayUI(Assets.ui.submitCancel);
        confirmationOverlay.Hide();
        profileSelector.SilentSelect();
        mainButtonsPanel.SetActive(true);
    }

    public void OnClickConfirmFromDeleteConfirmation()
    {
        audioManager.PlayUI(Assets.ui.submitConfirm);
        confirmationOverlay.Disable();
        // The menu controller deletes whatever the profile selector currently points at. This
        // happens before the deleted message appears.
        canvasController.OnClickDeleteFromDeleteProfile();
        profileDeletedOverlay.Show();
    }

    public void OnClickDelete()
    {
        // Repeated delete presses are ignored while the confirmation overlay is still animating.
        if (confirmationOverlay.IsInTransition())
        {
            return;
        }

        mainButtonsPanel.SetActive(false);
        audioManager.PlayUI(Assets.ui.submitConfirm);
        confirmationOverlay.Show();
    }

    // PRIVATE METHODS //////////////////////////////////////////////////////////

    private void OnDeleteProfileConfirmationHide()
    {
        confirmationOverlay.Hide();
    }
}
