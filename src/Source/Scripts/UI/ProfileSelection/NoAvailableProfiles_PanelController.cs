/*
 * Message panel shown by ProfileMenuController when edit or delete is chosen with no saved
 * profiles. Enabling it caches the audio manager and fills the localized title and description.
 * Show and Hide switch the object on or off and play the transition sounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoAvailableProfiles_PanelController : MonoBehaviour
{
    // UI localized texts
    [Header("Localized text")]
    public Text txtTitle;
    public Text txtDescription;

    // Managers reference ///////////////////////////////////////////////////////

    protected AudioManager audioManager;

    // MONOBEHAVIOUR METHODS ////////////////////////////////////////////////////

    private void OnEnable()
    {
        // Show calls SetActive(true) before PlayUI, so when the object becomes active, this
        // assignment has already run. Hide plays its sound through the cached reference after
        // deactivation.
        audioManager = GameManager.instance.audioManager;
        TextManager textManager = GameManager.instance.textManager;

        txtTitle.text = textManager.GetText("PRM_NPA_TIT");
        txtDescription.text = textManager.GetText("PRM_NPA_DSC");
    }

    // PUBLIC METHODS /////////////////////////////////////////////////////////

    internal void Hide()
    {
        gameObject.SetActive(false);
        audioManager.PlayUI(Assets.ui.transitionOut);
    }

    internal void Show()
    {
        gameObject.SetActive(true);
        audioManager.PlayUI(Assets.ui.transitionIn);
    }
}
