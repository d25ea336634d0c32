/*
 * Base class for one settings tab. It caches the managers and settings, and gives subclasses empty
 * ApplyChanges, BackActions and RestoreDefaults hooks to override. Show and Hide switch the tab
 * header and note sprites along with the tab's active state, and Show also gives focus to the
 * first control.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsTabController : MonoBehaviour
{
    public SettingsTabType tabType;

    public AdvancedSlider firstSelected;

    public Image tabPlaceholder;
    public Sprite tabSelected;
    public Sprite tabUnselected;

    public Image tabNote;
    public Sprite tabNoteSelected;
    public Sprite tabNoteUnselected;

    public GameObject underline;

    [Header("Navigation")]
    public AdvancedButton prevButton;
    public AdvancedButton nextButton;
    
    protected AudioManager audioManager;
    protected GameSettings settings;
    protected TextManager textManager;

    /// <summary>
    /// Subclasses that override Awake must call this base method, or the cached references stay
    /// null.
    /// </summary>
    protected virtual void Awake() {
        audioManager = GameManager.instance.audioManager;
        settings = GameManager.instance.gameSettings;
        textManager = GameManager.instance.textManager;
    }

    protected virtual void OnEnable() { }

    internal virtual void ApplyChanges() { }

    internal virtual void BackActions() { }

    internal virtual void RestoreDefaults() { }

    internal void Hide() {
        HideUnderline();
        tabPlaceholder.sprite = tabUnselected;
        tabNote.sprite = tabNoteUnselected;
        // The underline is hidden before deactivation, but Show does not restore it; the caller
        // must call ShowUnderline.
        gameObject.SetActive(false);
    }

    internal void HideUnderline() {
        underline.SetActive(false);
    }

    internal void Show() {
        tabPlaceholder.sprite = tabSelected;
        tabNote.sprite = tabNoteSelected;
        gameObject.SetActive(true);
        GainFocus();
    }

    internal void ShowUnderline() {
        underline.SetActive(true);
    }

    /// <summary>
    /// Selecting the first control lets controller navigation start inside the tab; tabs without
    /// one are left unfocused.
    /// </summary>
    protected void GainFocus() {
        if (firstSelected != null) {
            firstSelected.Select();
        }
    }
}
