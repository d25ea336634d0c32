/*
 * Modal overlay with accept and cancel actions: each click handler raises its matching event only
 * when a listener is subscribed, then hides the overlay either way.
 */
using UnityEngine;


public class GameModeSettings_OverlayController : ModalOverlay
{
    public delegate void AcceptButtonCallback();
    public delegate void CancelButtonCallback();
    public event AcceptButtonCallback AcceptButton;
    public event CancelButtonCallback CancelButton;

    public void OnClickAcceptButton()
    {
        if (AcceptButton != null)
        {
            AcceptButton();
        }

        Hide();
    }

    public void OnClickCancelButton()
    {
        if (CancelButton != null)
        {
            CancelButton();
        }

        Hide();
    }
}
