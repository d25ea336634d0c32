/*
 * Turns the game-mode buttons and the navigation bar on and off, and remembers which mode button
 * had focus so that showing again restores that focus silently.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameModeSelect_PanelController : MonoBehaviour
{
    public GameModeSelectController canvasController;
    public AdvancedButton[] gameModeButtons;
    public GameObject navigationButtons;

    public EasingController[] animatedComponents;

    AdvancedButton lastSelected;

    #region Canvas

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    internal void HideNavigationButtons()
    {
        for (int b = 0; b < gameModeButtons.Length; b++)
        {
            // Makes each mode button non-interactable so it cannot be used while hidden.
            gameModeButtons[b].interactable = false;
        }

        navigationButtons.SetActive(false);
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);

        EasingHelpers.ShowComponents(ref animatedComponents);

        ShowNavigationButtons();
    }

    internal void ShowNavigationButtons()
    {
        for (int b = 0; b < gameModeButtons.Length; b++)
        {
            gameModeButtons[b].interactable = true;
        }

        navigationButtons.SetActive(true);

        // Falls back to the first mode button when nothing was stored; this needs at least one
        // button.
        if (lastSelected == null)
            gameModeButtons[0].SilentSelect();
        else
            this.lastSelected.SilentSelect();
    }

    internal void StoreLastSelected()
    {
        // Reset first so that, when no button is selected, the next show falls back to the first
        // button.
        this.lastSelected = null;

        for (int b = 0; b < gameModeButtons.Length; b++)
        {
            if (gameModeButtons[b].IsSelected())
            {
                this.lastSelected = gameModeButtons[b];
                break;
            }
        }
    }

    #endregion
}
