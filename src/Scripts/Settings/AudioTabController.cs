/*
 * Options tab for announcer, music and effects volume. Sliders run from 0 to AUDIO_SLIDERS_SIZE
 * and map to volumes from 0 to 1. Moving a slider changes the audio manager's volume at once, but
 * GameSettings only receives the values and saves them in ApplyChanges. Initialize reads the
 * current volumes back into the sliders with change handling turned off.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioTabController : OptionsTabController
{
    // The size of the Announcer / Music / SFX Sliders components
    private const float AUDIO_SLIDERS_SIZE = 10;

    [Header("References")]
    // Sliders
    public Slider selAnnouncer;
    public Slider selMusic;
    public Slider selSFX;

    [Header("Tab Localized text")]
    // Texts
    public Text txtAnnouncer;
    public Text txtMusic;
    public Text txtSFX;
    
    private bool ignoreValueChanges = false;

    protected override void Awake() {
        base.Awake();
    }

    protected override void OnEnable() {
        base.OnEnable();

        txtAnnouncer.text = textManager.GetText("OPT_ANN");
        txtMusic.text = textManager.GetText("OPT_MUS");
        txtSFX.text = textManager.GetText("OPT_SFX");

        Initialize();
    }

    /// <summary>
    /// Divides by the slider size, so slider value 7 sets volume 0.7.
    /// </summary>
    public void OnAnnouncerChanged() {
        if (ignoreValueChanges) {
            return;
        }

        GameManager.instance.audioManager.PlayUI(Assets.ui.change);
        audioManager.SetAnnouncerVolume(selAnnouncer.value / AUDIO_SLIDERS_SIZE);
    }

    public void OnMusicChanged() {
        if (ignoreValueChanges) {
            return;
        }

        GameManager.instance.audioManager.PlayUI(Assets.ui.change);
        audioManager.SetMusicVolume(selMusic.value / AUDIO_SLIDERS_SIZE);
    }

    public void OnSFXChanged() {
        if (ignoreValueChanges) {
            return;
        }

        GameManager.instance.audioManager.PlayUI(Assets.ui.change);
        audioManager.SetSFXVolume(selSFX.value / AUDIO_SLIDERS_SIZE);
    }

    /// <summary>
    /// Reads the volumes from the audio manager rather than the sliders, so it saves whatever is
    /// currently playing.
    /// </summary>
    internal override void ApplyChanges() {
        settings.audio.announcerVolume = audioManager.GetAnnouncerVolume();
        settings.audio.sfxVolume = audioManager.GetSFXVolume();
        settings.audio.music = audioManager.GetMusicVolume();

        settings.SaveAudioSettings();
    }

    /// <summary>
    /// Defaults are reset in settings first, then loaded into the audio manager, and only then read
    /// back into the sliders; a different order would show stale values.
    /// </summary>
    internal override void RestoreDefaults() {
        settings.RestoreAudioDefaults();
        audioManager.LoadVolumeSettings();

        Initialize();
        GainFocus();
    }

    private void Initialize() {

        ignoreValueChanges = true;

        // Truncates when casting to int: a volume of 0.75 gives 7.5 and then 7, so the slider can
        // land one step below the stored volume.
        selAnnouncer.value = (int)(audioManager.GetAnnouncerVolume() * AUDIO_SLIDERS_SIZE);
        selMusic.value = (int)(audioManager.GetMusicVolume() * AUDIO_SLIDERS_SIZE);
        selSFX.value = (int)(audioManager.GetSFXVolume() * AUDIO_SLIDERS_SIZE);

        ignoreValueChanges = false;
    }
}
