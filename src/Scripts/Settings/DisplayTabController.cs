/*
 * Options tab for visual settings. Aberration, bloom, brightness, fullscreen and the FPS counter
 * take effect as soon as they are changed. A resolution change is held behind an apply button
 * until ApplyResolutionChanges, and a display change is only stored when ApplyChanges runs.
 * ignoreValueChanges stops Initialize's programmatic values from playing sounds or marking
 * anything dirty. customResolutionIdx remembers the last applied resolution index, so picking it
 * again clears the pending change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public class DisplayTabController : OptionsTabController
{
    [Header("References")]
    public GameObject applyChangesButton;

    public OnOffSelector selAberration;
    public OnOffSelector selBloom;
    public AdvancedSlider selBrightness;
    public DisplaySelector selDisplay;
    public ResolutionSelector selResolution;
    public OnOffSelector selFullscreen;
    public OnOffSelector selShowFPS;

    [Header("Tab Localized text")]
    public Text txtAberration;
    public Text txtBloom;
    public Text txtBrightness;
    public Text txtFramesPerSecond;
    public Text txtFullscreen;
    public Text txtResolution;

    private Brightness brightness;
    private CameraController cameraController;
    private bool dirtyResolution = false;
    private bool dirtyDisplay = false;
    private bool ignoreValueChanges = false;
    /// <summary>
    /// Starts at -1 and is replaced in Initialize by the stored resolution index.
    /// </summary>
    private int customResolutionIdx = -1;
    private FPSCounter fpsCounter;

    protected override void Awake() {
        base.Awake(); 

        // Brightness is optional; if none is in the scene, brightness changes do nothing.
        if (FindObjectOfType<Brightness>() != null) {
            brightness = FindObjectOfType<Brightness>();
        }

        fpsCounter = GameManager.instance.fpsCounter;
    }

    protected override void OnEnable() {
        base.OnEnable();

        txtAberration.text = textManager.GetText("OPT_ABR");
        txtBloom.text = textManager.GetText("OPT_BLO");
        txtBrightness.text = textManager.GetText("OPT_BRI");
        txtFramesPerSecond.text = textManager.GetText("OPT_FPS");
        txtFullscreen.text = textManager.GetText("OPT_FSC");
        txtResolution.text = textManager.GetText("OPT_RES");

        // Looked up again on every enable because the camera may be in a different scene; the
        // handlers allow it to be null.
        cameraController = FindObjectOfType<CameraController>();

        Initialize();
    }

    /// <summary>
    /// Uses the selector value as an index into Screen.resolutions, keeps the current fullscreen
    /// choice, and stores the index in settings and in customResolutionIdx.
    /// </summary>
    public void ApplyResolutionChanges() {
        if (dirtyResolution) {
            int idx = selResolution.GetValue();
            Screen.SetResolution(Screen.resolutions[idx].width, Screen.resolutions[idx].height, selFullscreen.GetValue());
            customResolutionIdx = settings.display.resolution = selResolution.GetValue();
        }

        applyChangesButton.SetActive(false);

        ResetDirtyFlags();
    }

    public void OnAberrationChanged() {
        selAberration.UpdateUI();

        if (ignoreValueChanges) {
            return;
        }

        audioManager.PlayUI(Assets.ui.change);

        if (cameraController != null) {
            cameraController.EnableAberration(selAberration.GetValue());
        }
    }

    public void OnBloomChanged() {
        selBloom.UpdateUI();

        if (ignoreValueChanges) {
            return;
        }

        audioManager.PlayUI(Assets.ui.change);

        if (cameraController != null) {
            cameraController.EnableBloom(selBloom.GetValue());
        }
    }

    public void OnBrightnessChanged() {
        if (brightness == null) {
            return;
        }

        // Brightness is applied before the ignore check, so Initialize also pushes the stored
        // value to the scene. Without a Brightness object, the method returns before any sound
        // plays.
        brightness.SetValue(selBrightness.value);
        
        if (ignoreValueChanges) {
            return;
        }

        audioManager.PlayUI(Assets.ui.change);
    }

    public void OnDisplayChanged() {
        selDisplay.UpdateUI();
        // The list of available resolutions depends on the display chosen, so it is rebuilt on
        // every display change.
        selResolution.RefreshResolutions();

        if (ignoreValueChanges) {
            return;
        }

        audioManager.PlayUI(Assets.ui.change);

        dirtyDisplay = true;
    }

    public void OnResolutionChanged() {
        selResolution.UpdateUI();

        if (ignoreValueChanges) {
            return;
        }

        audioManager.PlayUI(Assets.ui.change);

        // Dirty only when the value differs from the last applied index: with 3 applied, choosing
        // 5 shows the apply button, and going back to 3 hides it.
        dirtyResolution = (customResolutionIdx == selResolution.GetValue()) ? false : true;
        applyChangesButton.SetActive(dirtyResolution);
    }

    public void OnFullscreenChanged() {
        selFullscreen.UpdateUI();

        if (ignoreValueChanges) {
            return;
        }

        audioManager.PlayUI(Assets.ui.change);

        UnityEngine.Resolution currentResolution = Screen.currentResolution;
        // Fullscreen is applied at the current resolution and written to settings at once, but
        // only reaches disk through SaveDisplaySettings.
        Screen.SetResolution(currentResolution.width, Screen.currentResolution.height, selFullscreen.GetValue());

        settings.display.fullscreen = selFullscreen.GetValue();
    }

    public void OnShowFPSChanged() {
        selShowFPS.UpdateUI();

        if (ignoreValueChanges) {
            return;
        }

        audioManager.PlayUI(Assets.ui.change);
        fpsCounter.gameObject.SetActive(selShowFPS.GetValue());
    }

    /// <summary>
    /// Resolution is not written here; only ApplyResolutionChanges sets it. The selected display
    /// index goes to PlayerPrefs only when it has changed.
    /// </summary>
    internal override void ApplyChanges() {
        settings.display.aberration = selAberration.GetValue();
        settings.display.bloom = selBloom.GetValue();
        settings.display.brightness = selBrightness.value;
        settings.display.showFps = selShowFPS.GetValue();

        if (dirtyDisplay) {
            PlayerPrefs.SetInt("UnitySelectMonitor", selDisplay.GetCurrent());
        }

        settings.SaveDisplaySettings();

        // The apply button is hidden and both dirty flags are cleared, so an unapplied resolution
        // choice is dropped.
        applyChangesButton.SetActive(false);

        ResetDirtyFlags();
    }

    internal override void RestoreDefaults() {
        settings.RestoreDisplayDefaults();
        Initialize();
        GainFocus();
    }

    private void Initialize() {
        ignoreValueChanges = true;

        selAberration.SetValue(settings.display.aberration);
        selBloom.SetValue(settings.display.bloom);
        selBrightness.value = settings.display.brightness;
        // The selector starts at settings.GetCurrentResolutionIdx(), while the applied index below
        // comes from settings.display.resolution.
        selResolution.SetValue(settings.GetCurrentResolutionIdx());
        selFullscreen.SetValue(settings.display.fullscreen);
        selShowFPS.SetValue(settings.display.showFps);

        ignoreValueChanges = false;

        customResolutionIdx = settings.display.resolution;

        fpsCounter.gameObject.SetActive(settings.display.showFps);
    }

    private void ResetDirtyFlags() {
        dirtyDisplay = false;
        dirtyResolution = false;
    }
}
