/*
 * Quit confirmation panel. Each enable caches the audio manager and shows a localized message;
 * Show and Hide switch the object on or off and play the transition sounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Quit_PanelController : MonoBehaviour
{
    // UI localized texts
    [Header("Localized text")]
    public Text txtDescription;

    // Managers reference ///////////////////////////////////////////////////////

    protected AudioManager audioManager;

    // MONOBEHAVIOUR METHODS ////////////////////////////////////////////////////

    private void OnEnable()
    {
        audioManager = GameManager.instance.audioManager;
        TextManager textManager = GameManager.instance.textManager;

        txtDescription.text = textManager.GetText("TIT_QUT_MSG");
    }

    // PUBLIC METHODS /////////////////////////////////////////////////////////

    internal void Hide()
    {
        gameObject.SetActive(false);
        // The sound plays after deactivation through the reference cached in OnEnable, so the
        // panel must have been enabled once before.
        audioManager.PlayUI(Assets.ui.transitionOut);
    }

    internal void Show()
    {
        gameObject.SetActive(true);
        audioManager.PlayUI(Assets.ui.transitionIn);
    }
}
