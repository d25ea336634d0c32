using UnityEngine;

public class ModalPanel : MonoBehaviour
{
    /// <summary>
    /// Null until Awake; Disable checks for that.
    /// </summary>
    protected AudioManager audioManager;

    public AdvancedButton firstSelectedButton;
    public AdvancedSlider firstSelectedSlider;

    // Flag to control when a transition is happening.
    bool inTransition;

    // Work order object.
    private EasingController ecModal;

    // ----------------------------------------------------------------------
    // Setup
    // ----------------------------------------------------------------------

    protected virtual void Awake()
    {
        audioManager = GameManager.instance.audioManager;
        ecModal = GetComponent<EasingController>();
        // Selection is applied in both Awake and OnEnable, so the first control looks selected
        // each time the panel is shown.
        SelectFirst();
    }

    protected virtual void OnEnable()
    {
        SelectFirst();
    }

    // ----------------------------------------------------------------------
    // Methods
    // ----------------------------------------------------------------------

    /// <summary>
    /// Hide the panel.
    /// </summary>
    public void Hide()
    {
        // Set flag a transition is happening.
        inTransition = true;
        audioManager.PlayUI(Assets.ui.transitionOut);
        // inTransition clears only when the easing completes. Until then ModalOverlay.Hide ignores
        // requests.
        EasingHelpers.HideComponent(ref ecModal, UnsetOnTransitionFlag);
    }

    /// <summary>
    /// Show the panel.
    /// </summary>
    public virtual void Show()
    {
        audioManager.PlayUI(Assets.ui.transitionIn);

        // Disable the effect if the component isn't set.
        if (ecModal != null)
        {
            // Set flag a transition is happening.
            inTransition = true;
            // Without an EasingController, inTransition stays false and the panel appears without
            // animation.
            EasingHelpers.ShowComponent(ref ecModal, UnsetOnTransitionFlag);
        }
    }

    internal virtual void ResetContents()
    {
    }

    /// <summary>
    /// Disable the panel.
    /// </summary>
    internal void Disable()
    {
        // Disable can run before Awake has set audioManager; the sound is skipped then.
        if (audioManager != null)
        {
            audioManager.PlayUI(Assets.ui.transitionOut);
        }

        gameObject.SetActive(false);
    }

    internal virtual void Enable()
    {
        gameObject.SetActive(true);
    }

    internal bool IsInTransition()
    {
        return inTransition;
    }

    protected virtual void SelectFirst()
    {
        if (firstSelectedButton != null)
        {
            // If both are assigned, both get the selected look.
            firstSelectedButton.SilentSelect();
        }
        if (firstSelectedSlider != null)
        {
            firstSelectedSlider.SilentSelect();
        }
    }

    private void UnsetOnTransitionFlag()
    {
        inTransition = false;
    }
}
