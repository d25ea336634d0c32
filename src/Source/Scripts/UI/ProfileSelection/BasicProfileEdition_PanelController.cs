/*
 * Base panel for profile screens built around one profile selector. Show activates the panel and
 * selects the selector without sound; a profile change plays the UI change sound and refreshes the
 * selector's display.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasicProfileEdition_PanelController : MonoBehaviour
{
    public ProfileMenuController canvasController;

    public Animator animator;

    [Header("Navigation elements")]
    public ProfileSelector profileSelector;

    [Header("Localized text")]
    public Text txtScreenTitle;
    public Text txtHint;

    public void Show()
    {
        gameObject.SetActive(true);
        profileSelector.SilentSelect();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnProfileChanged()
    {
        GameManager.instance.audioManager.PlayUI(Assets.ui.change);
        profileSelector.UpdateUI();
    }
}
