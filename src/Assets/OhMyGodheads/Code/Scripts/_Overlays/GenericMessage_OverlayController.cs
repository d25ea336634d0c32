using UnityEngine;


/// <summary>
/// Generic message overlay controller. When accept is pressed, it fires AcceptButton event. You can remove listeners when the overlay is hiding if needed.
/// </summary>
public class GenericMessage_OverlayController : ModalOverlay
{
    public delegate void AcceptButtonCallback();
    public event AcceptButtonCallback AcceptButton;

    public void OnClickAcceptButton()
    {
        if (AcceptButton != null)
        {
            AcceptButton();
        }

        // Hide runs after the handlers and also when there are no subscribers.
        Hide();
    }
}
