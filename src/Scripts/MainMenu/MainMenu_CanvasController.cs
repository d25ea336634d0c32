/*
 * Drives the main menu canvas by moving between the title screen and its panels and overlays
 * (campaign, version, options, stats, profiles, quit). Server data can arrive before or after this
 * object starts. Start handles both cases by subscribing to the load event and also checking the
 * current load state, and both paths end in ProcessServerData. On the first processing in the
 * process's lifetime, it shows the version overlay if the version string differs from the built-in
 * one, or otherwise the campaign overlay when a campaign exists. Each button handler hides its
 * panel and then restores the title or the quit splash.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class MainMenu_CanvasController : MonoBehaviour {
    public GenericMessage_OverlayController campaignOverlay;
    public Quit_PanelController quitPanel;
    public GenericMessage_OverlayController versionOverlay;
    public OptionsMenuController optionsPanel;
    public StatsMenuController statsPanel;
    public QuitSplash_PanelController quitSplashPanel;
    public TitleMenu_PanelController titleController;
    public ProfileMenuController profilesPanel;

    /// <summary>
    /// Static, so it outlives this component; overlays are shown at most once per run even if the
    /// menu scene is reloaded.
    /// </summary>
    private static bool messageOverlayShown = false;

    private InputManager inputManager;
    private ServerDataManager serverDataManager;

    /// <summary>
    /// Awake caches the managers so Start and OnDestroy can use them; GameManager.instance must
    /// already exist at this point.
    /// </summary>
    private void Awake () {
        inputManager = GameManager.instance.inputManager;
        serverDataManager = GameManager.instance.serverDataManager;
    }

    private void Start() {
        // Subscribing before the check means data that finishes loading later still reaches
        // ProcessServerData.
        serverDataManager.ServerDataLoaded += OnServerDataLoaded;
        if (serverDataManager.dataLoaded == DataLoaded.Yes) {
            ProcessServerData();
        }
    }

    private void OnDestroy() {
        // Unsubscribing stops the manager from calling back into a destroyed menu.
        if (serverDataManager != null) {
            serverDataManager.ServerDataLoaded -= OnServerDataLoaded;
        }
    }

    /// <summary>
    /// Reapplies the main-menu input mapping every time the canvas is enabled, for example after
    /// returning from another menu.
    /// </summary>
    private void OnEnable() {
        LoadControllerMappings();
    }

    private void OnServerDataLoaded(Campaign campaign, VersionInfo versionInfo) {
        ProcessServerData();
    }

    public void OnClickCancelFromOptions() {
        // Applies pending option actions before hiding, then returns to the title.
        optionsPanel.ApplyActionsOnCancel();
        optionsPanel.Hide();
        titleController.ShowTitle();
    }

    public void OnClickCampaignAccept() {
        VisitCampaignURL();

        campaignOverlay.Hide();
        titleController.ShowTitle();
    }

    public void OnClickCampaignCancel() {
        campaignOverlay.Hide();
        titleController.ShowTitle();
    }

    public void OnClickQuitCancel() {
        quitPanel.Hide();
        titleController.ShowTitle();
    }

    public void OnClickQuitConfim() {
        quitPanel.Hide();
        quitSplashPanel.Show();
    }

    public void OnClickVersionAccept() {
        VisitDownloadURL();

        versionOverlay.Hide();
        titleController.ShowTitle();
    }

    public void OnClickVersionCancel() {
        versionOverlay.Hide();
        titleController.ShowTitle();
    }

    /// <summary>
    /// Disable (not HideTitle) is used for overlays and panels, while TransitionToQuit hides the
    /// title instead.
    /// </summary>
    internal void TransitionToCampaign() {
        titleController.Disable();
        campaignOverlay.Show();
    }

    internal void TransitionToOptions() {
        bool enableBackground = true;

        titleController.Disable();
        optionsPanel.Show(enableBackground);
    }

    internal void TransitionToProfiles() {
        bool enableBackground = true;

        titleController.Disable();
        profilesPanel.Show(enableBackground);
    }

    internal void TransitionToStats() {
        bool enableBackground = true;

        titleController.Disable();
        statsPanel.Show(enableBackground);
    }

    internal void TransitionToQuit() {
        titleController.HideTitle();
        quitPanel.Show();
    }

    internal void TransitionToTitleFromProfiles() {
        profilesPanel.Hide();
        titleController.ShowTitle();
    }

    internal void TransitionToTitleFromStats() {
        statsPanel.Hide();
        titleController.ShowTitle();
    }

    internal void TransitionToVersion() {
        titleController.Disable();
        versionOverlay.Show();
    }
    
    /// <summary>
    /// Uses the fixed fallback page unless the server campaign has a non-empty url. The chosen
    /// address is also sent as a "Campaign" analytics event, and a failed send is only logged.
    /// </summary>
    internal void VisitCampaignURL() {
        string url = "http://www.game-site.example/help";

        Campaign campaign = serverDataManager.campaign;
        if (campaign != null && campaign.url != string.Empty) {
            url = campaign.url;
        }

        Application.OpenURL(url);

        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("URL", url);
        AnalyticsResult result = Analytics.CustomEvent("Campaign", eventData);
        if (result != AnalyticsResult.Ok) {
            Debug.Log("Could not send Campaign data to UA, error: " + result);
        }
    }

    internal void VisitDownloadURL() {
        VersionInfo versionInfo = serverDataManager.versionInfo;

        // Any null or empty download address falls back to the built-in page.
        if (versionInfo != null && versionInfo.downloadUrl != string.Empty && versionInfo.downloadUrl != null) {
            Application.OpenURL(versionInfo.downloadUrl);
        }
        else {
            Application.OpenURL("http://www.game-site.example/demo");
        }
    }

    private void LoadControllerMappings() {
        inputManager.ApplyMapping(MappingType.MenuMain, -1);
    }

    /// <summary>
    /// Returns early only for DataLoaded.No. The campaign button is refreshed on every call, but
    /// the overlays are initialized and shown only once.
    /// </summary>
    private void ProcessServerData() {
        if (serverDataManager.dataLoaded == DataLoaded.No) {
            return;
        }

        Campaign campaign = serverDataManager.campaign;
        titleController.InitializeCampaignButton(campaign);

        if (!messageOverlayShown) {
            VersionInfo versionInfo = serverDataManager.versionInfo;

            (campaignOverlay.modalPanel as Campaign_PanelController).Initialize(campaign);
            (versionOverlay.modalPanel as Version_PanelController).Initialize(versionInfo);

            // The version overlay takes priority; when both apply, the campaign overlay is not
            // shown in the same pass.
            if (VersionChanged(versionInfo)) {
                TransitionToVersion();
            }
            else if (campaign != null) {
                TransitionToCampaign();
            }

            messageOverlayShown = true;
        }
    }

    /// <summary>
    /// Treats a null object or an empty version as unchanged. Any other string that is not exactly
    /// equal to the built-in version counts as changed, whether it is newer or older.
    /// </summary>
    private bool VersionChanged(VersionInfo versionInfo) {
        if (versionInfo == null) {
            return false;
        }
        else if (versionInfo.version == string.Empty) {
            return false;
        }

        return versionInfo.version != "v0.4.4";
    }
}
