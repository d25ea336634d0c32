using UnityEngine;

/// <summary>
/// Full-screen backdrop for a ModalPanel. It shows and hides the panel and blocks new requests
/// while the panel is animating.
/// </summary>
public class ModalOverlay : MonoBehaviour
{
    public ModalPanel modalPanel;

    private EasingController ecOverlay;

    void Awake()
    {
        ecOverlay = GetComponent<EasingController>();
    }

    /// <summary>
    /// Hide the overlay.
    /// </summary>
    internal void Disable()
    {
        // The panel is disabled before the overlay object is deactivated.
        modalPanel.Disable();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Show the overlay.
    /// </summary>
    protected void Enable()
    {
        // The overlay is activated before the panel is enabled under it.
        gameObject.SetActive(true);
        modalPanel.Enable();
    }

    /// <summary>
    /// Hide the panel if not in transition.
    /// </summary>
    public void Hide()
    {
        // Nothing to do if the overlay is in transition.
        if (IsInTransition()) return;

        // Hide the modal panel animated.
        modalPanel.Hide();

        // Hide the overlay animated.
        EasingHelpers.HideComponent(ref ecOverlay, Disable);
    }

    /// <summary>
    /// Returns true if the modal panel is in the middle of a transition.
    /// </summary>
    public bool IsInTransition()
    {
        return modalPanel.IsInTransition();
    }

    public bool IsVisible()
    {
        // activeSelf ignores the parents, so this can be true while a parent is hidden.
        return gameObject.activeSelf;
    }

    /// <summary>
    /// Reset the overlay contents.
    /// </summary>
    internal void ResetContents()
    {
        modalPanel.ResetContents();
    }

    /// <summary>
    /// Show the panel.
    /// </summary>
    public void Show()
    {
        // Enable the overlay.
        Enable();
        
        // Show the overlay animated.
        EasingHelpers.ShowComponent(ref ecOverlay, null);

        // Then show the modal panel.
        modalPanel.Show();
    }
}
