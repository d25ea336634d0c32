/*
 * Runs one player card on the player-select screen, showing one of four panels (waiting, AI
 * waiting, settings, ready) chosen by a single state field. The canvas controller calls Initialize
 * with the slot number and teams, then AssignPlayer when a human or CPU takes the card and
 * UnassignPlayer when it is freed. The panels call back into the Modify and OnClick methods, and
 * most of these forward to the canvas controller. CPU setups skip the settings panel and go
 * straight to ready. Before a new voice clip plays, the previous one's game object is destroyed.
 */
using UnityEngine;
using Rewired;

public class Player_PanelNavigator : MonoBehaviour {

    public PlayerSelect_CanvasController canvasController;
    public Waiting_PanelController waitingPanel;
    public AITeams_PanelController aiWaitingPanel;
    public Settings_PanelController settingsPanel;
    public Ready_PanelController readyPanel;
    public SimpleButton readyButton;

    private AudioManager audioManager;
    private Rewired.Player player;
    private PlayerNumber playerNumber;
    private PlayerSetup playerSetup;
    private TeamsController teams;
    /// <summary>
    /// Read by the Is* queries; SetState is the only place that changes it.
    /// </summary>
    private PSPanelState state = PSPanelState.WaitingPlayer;
    private TextManager textManager;
    /// <summary>
    /// Handle to the last character voice played, kept so the next selection or unselection voice
    /// can remove it first instead of overlapping.
    /// </summary>
    private AudioSource playingVoice;

    protected void Awake() {
        audioManager = GameManager.instance.audioManager;
        textManager = GameManager.instance.textManager;

        // Leaves only the waiting panel visible at start, so the panel fields must already be
        // assigned in the inspector.
        SetState(PSPanelState.WaitingPlayer);
    }

    private void Update() {
        // AssigningPlayer is handled on the next frame: the card moves to settings, refreshes from
        // playerSetup, and a CPU then moves on to ready.
        if (PSPanelState.AssigningPlayer == state) {
            SetState(PSPanelState.PlayerSettings);
            // Needs playerSetup to be non-null, so AssigningPlayer is only valid after
            // AssignPlayer has stored a setup.
            SetPlayerSetup();

            // CPUs cards star ready by default, so refresh voices
            if (playerSetup.playerType == PlayerType.CPU) {
                if (playingVoice != null) {
                    Destroy(playingVoice.gameObject);
                }
                playingVoice = audioManager.PlaySfx(playerSetup.characterSetup.selectPlayer);

                SetState(PSPanelState.PlayerReady);
            }
        }
    }

    /// <summary>
    /// The four colour handlers only forward to the canvas controller and change nothing on this
    /// card.
    /// </summary>
    public void OnBlueCPU() {
        canvasController.OnBlueCPU();
    }
    public void OnGreenCPU() {
        canvasController.OnGreenCPU();
    }
    public void OnRedCPU() {
        canvasController.OnRedCPU();
    }
    public void OnYellowCPU() {
        canvasController.OnYellowCPU();
    }

    //
    // 1 - MIME SETTERS - "INTO THE CARD LIST OF PANELS"
    // ==========================================

    internal bool AreFreeAvailableSlots() {
        return canvasController.HasAvailableSlots();
    }

    internal void AssignPlayer(PlayerSetup playerSetup) {
        // A negative id leaves player unset, so IsPlayerAssigned and IsUsing return false for a
        // CPU card, but the panels are still initialized with that id.
        int playerId = playerSetup.inputSetup.playerId;
        if (playerId >= 0) {
            player = Rewired.ReInput.players.GetPlayer(playerId);
        }

        settingsPanel.Initialize(playerId);
        readyPanel.Initialize(playerId);

        // Stored before SetPlayerSetup, which reads it to fill the settings panel and header.
        this.playerSetup = playerSetup;
        audioManager.PlayUI(Assets.ui.folderUnfold);

        SetPlayerSetup();

        // CPUs cards start ready by default, so refresh voices
        if (playerSetup.playerType == PlayerType.CPU) {
            if (playingVoice != null) {
                Destroy(playingVoice.gameObject);
            }
            playingVoice = audioManager.PlaySfx(playerSetup.characterSetup.selectPlayer);

            // A CPU setup lands in PlayerReady with its select voice playing, while a human lands
            // in PlayerSettings to choose first.
            SetState(PSPanelState.PlayerReady);
        } else {
            SetState(PSPanelState.PlayerSettings);
        }
    }

    internal void EnableHelp(Rewired.ControllerType type, bool enable) {
        waitingPanel.EnableHelp(type, enable);
    }

    internal PlayerNumber GetPlayerNumber() {
        return playerNumber;
    }

    internal PlayerSetup GetPlayerSetup() {
        return playerSetup;
    }

    internal bool IsConfiguring() {
        // AssigningPlayer counts as configuring even though no panel switch is made for it.
        return state == PSPanelState.AssigningPlayer ||
            state == PSPanelState.PlayerSettings;
    }

    internal bool IsPlayerAssigned(int playerId) {
        // With no player, false for every id, including a negative one.
        return player != null && playerId == player.id;
    }

    internal bool IsPlayerSettings() {
        return state == PSPanelState.PlayerSettings;
    }

    internal bool IsPlayerReady() {
        return state == PSPanelState.PlayerReady;
    }

    /// <summary>
    /// Keyboard is answered by the WASD check and Mouse by the arrow-keys check; any other
    /// controller type returns false.
    /// </summary>
    internal bool IsUsing(Rewired.ControllerType type) {
        if (player == null) {
            return false;
        }
        bool anyType = false;
        switch (type) {
            case Rewired.ControllerType.Keyboard:
                anyType = InputUtils.HasKeyboardWASD(player.id);
                break;
            case Rewired.ControllerType.Mouse:
                anyType = InputUtils.HasKeyboardArrows(player.id);
                break;
            case Rewired.ControllerType.Joystick:
                anyType = InputUtils.HasJoystick(player.id);
                break;
        }
        return anyType;
    }

    internal bool IsWaiting() {
        return IsWaitingPlayer() || IsWaitingAI();
    }

    internal bool IsWaitingAI() {
        return PSPanelState.WaitingAI == state;
    }

    internal bool IsWaitingPlayer() {
        return PSPanelState.WaitingPlayer == state;
    }

    internal void SetCharacterType(CharacterType characterType) {
        settingsPanel.SetCharacterType(characterType);
    }

    internal void Initialize(PlayerNumber playerNumber, TeamsController teams) {
        this.playerNumber = playerNumber;
        this.teams = teams;
    }

    internal void SetPlayerTeam(TeamController team) {
        settingsPanel.SetPlayerTeam(team);
    }

    //
    // 1 - CALLED IN THE WAITING CAIR CARD
    internal void HideHowToAddAI() {
        SetState(PSPanelState.WaitingPlayer);
    }

    //
    // 2 - CALLED IN EITHER WAITING OR SETTINGS CARDS
    internal void ModifyCharacter(TeamColor teamColor, CharacterType characterType) {
        canvasController.SwitchPlayerCharacter(teamColor, playerNumber, characterType);
    }

    //
    // 3 - CALLED FROM THE SETTINGS CARD
    internal void ModifyTeam(TeamColor teamColor) {
        canvasController.SwitchTeam(teamColor, playerSetup);
    }

    internal void ModifyProfile(TeamColor teamColor, ProfileData profile) {
        // The profile's character type picks the character setup passed to the canvas, and the
        // name is copied onto playerSetup first.
        CharactersSetup charactersSetup = Database.instance.characters;
        CharacterSetup profileSetup = charactersSetup.GetCharacterSetup(profile.type);

        playerSetup.playerName = profile.name;
        canvasController.SwitchProfile(teamColor, playerSetup, profileSetup);

        // Refresh initial header
        SetPlayerHeader();
    }

    internal void OnClickConfirmFromSettings() {
        audioManager.PlayUI(Assets.ui.folderFold);
        audioManager.PlayUI(Assets.ui.submitConfirm);

        if (playingVoice != null) {
            Destroy(playingVoice.gameObject);
        }
        // The select voice replaces any clip still playing before the card turns to ready.
        playingVoice = audioManager.PlaySfx(playerSetup.characterSetup.selectPlayer);

        SetState(PSPanelState.PlayerReady);
    }
    internal void OnClickCancelFromSettings() {
        audioManager.PlayUI(Assets.ui.folderFold);
        audioManager.PlayUI(Assets.ui.submitCancel);
        canvasController.RemovePlayer(this);
    }
    internal void OnClickCancelFromReady() {
        // When the canvas disallows editing, cancel is ignored completely, with no sound and no
        // state change.
        if (!canvasController.IsEditionAllowed()) {
            return;
        }
        audioManager.PlayUI(Assets.ui.folderUnfold);
        audioManager.PlayUI(Assets.ui.submitCancel);

        if (playingVoice != null) {
            Destroy(playingVoice.gameObject);
        }
        // Leaving ready plays the unselect voice and reopens the settings panel.
        playingVoice = audioManager.PlaySfx(playerSetup.characterSetup.unselectPlayer);

        SetState(PSPanelState.PlayerSettings);
    }

    // CALLED IN GENERAL, ANY CARD DOING ANYTHING WHERE CAN CHANGE TEAMS COUNT (POSSIBILITIES FOR JOIN)
    internal void ShowFullTeamIfApplies() {
        // When the settings panel reports the team as overloaded, the ready button is hidden so
        // the player cannot confirm.
        bool fullCompanions = settingsPanel.EnableFullModeIfOverloaded(teams);

        readyButton.gameObject.SetActive(!fullCompanions);
    }

    internal void ShowHowToAddAI(int playerId) {
        SetState(PSPanelState.WaitingAI);
        aiWaitingPanel.SetPlayerId(playerId);
    }

    internal void UnassignPlayer() {
        // Requires a non-null playerSetup; only CPU cards play the unselect voice here, because a
        // human's voice is handled by their own cancel actions.
        if (playerSetup.playerType == PlayerType.CPU) {
            if (playingVoice != null) {
                Destroy(playingVoice.gameObject);
            }
            playingVoice = audioManager.PlaySfx(playerSetup.characterSetup.unselectPlayer);
        }

        settingsPanel.Reset();
        // Clearing both fields makes IsPlayerAssigned and IsUsing return false until the next
        // AssignPlayer.
        playerSetup = null;

        player = null;

        SetState(PSPanelState.WaitingPlayer);
    }

    //
    // 1 - PRIVATE METHODS ==========================================
    private void SetPlayerHeader() {
        // The same text goes to the settings and ready panels so both cards show matching number
        // and name.
        string playerData = textManager.GetPlayerNumberAndName(playerSetup.playerNumber, playerSetup.playerType, settingsPanel.GetCurrentProfile());
        settingsPanel.SetCardHeader(playerData);
        readyPanel.SetCardHeader(playerData);
    }
    private void SetPlayerSetup() {
        settingsPanel.SetData(teams, playerSetup);
        SetPlayerHeader();
    }

    /// <summary>
    /// Each handled state turns the other panels off before turning its own on; AssigningPlayer has
    /// no case and leaves the panels as they were.
    /// </summary>
    private void SetState(PSPanelState state) {
        this.state = state;

        switch (state) {
            case PSPanelState.WaitingPlayer:
                aiWaitingPanel.SetActive(false);
                readyPanel.SetActive(false);
                settingsPanel.SetActive(false);
                waitingPanel.SetActive(true);
                break;
            case PSPanelState.PlayerSettings:
                aiWaitingPanel.SetActive(false);
                readyPanel.SetActive(false);
                waitingPanel.SetActive(false);
                settingsPanel.SetActive(true);
                break;
            case PSPanelState.PlayerReady:
                aiWaitingPanel.SetActive(false);
                settingsPanel.SetActive(false);
                waitingPanel.SetActive(false);
                readyPanel.SetActive(true);
                // Ready data is read from the settings panel's current image and the team's normal
                // colour, so playerSetup and its teamSetup must be set before entering
                // PlayerReady.
                readyPanel.SetData(settingsPanel.GetCurrentCharacterImg(), playerSetup.teamSetup.uiColors.normal);
                break;
            case PSPanelState.WaitingAI:
                readyPanel.SetActive(false);
                settingsPanel.SetActive(false);
                waitingPanel.SetActive(false);
                aiWaitingPanel.SetActive(true);
                break;
        }
    }
}
