/*
 * Runs the player-select screen: each frame it polls input for humans joining with START, for the
 * add-AI hint and for CPU removal, and it places PlayerSetups on the panel cards. A
 * TeamsController tracks which players and characters each team holds. Cards call back through the
 * internal methods (SwitchTeam, SwitchProfile, RemovePlayer, SetTeam) so that this team data and
 * the card UI stay in step. Once everyone is ready, a half-second delay starts; after it, SUBMIT
 * from a player who owns a card stores the setups in MatchSettings and fades to level select.
 * Awake must run before OnEnable, because InitializePlayerCards hands each card the teams
 * controller created in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelect_CanvasController : MonoBehaviour {

    public Player_PanelNavigator[] playerPanels;
    public GameObject allReadyPanel;
    public GameObject addCPUButton;
    public GameObject removeCPUButton;
    public GameObject prevNextProfileButtons;
    public GameObject atLeastOnePlayer;

    [Header("Localized text")]
    public Text txtEverbodyReadyHold;
    public Text txtEverbodyReadyToPlay;
    public Text txtAtLeastOnePlayer;

    /// <summary>
    /// Set true in Start and false as soon as a scene transition starts; cards read it through
    /// IsEditionAllowed.
    /// </summary>
    private bool canEdit;
    /// <summary>
    /// float.MaxValue means no readiness window is open, so CheckSceneTransitionRequest ignores
    /// SUBMIT until Time.time reaches this value.
    /// </summary>
    private float delayTime = float.MaxValue;
    private bool playersAreReady;
    /// <summary>
    /// Holds the previous frame's readiness so the delay restarts only when readiness goes from
    /// false to true.
    /// </summary>
    private bool playersWereReady;
    private bool hasProfiles;

    /// <summary>
    /// Selectable characters in database order; GetNextCharacter cycles through this list by index.
    /// </summary>
    private List<CharacterSetup> characters;
    private AudioManager audioManager;
    private InputManager inputManager;
    private LevelManager levelManager;
    private TeamData team;
    private TeamsController teams;
    private TextManager textManager;

    private void Awake() {
        audioManager = GameManager.instance.audioManager;
        inputManager = GameManager.instance.inputManager;
        levelManager = GameManager.instance.levelManager;
        textManager = GameManager.instance.textManager;

        //
        // 3 - Get characters data
        CharactersSetup charactersSetup = Database.instance.characters;
        characters = charactersSetup.selectable;

        TeamsSetup teamsSetup = Database.instance.teams;
        List<TeamSetup> teamSetups = teamsSetup.selectable;

        teams = new TeamsController();
        teams.AddTeams(teamSetups);

        // Removed again in OnDestroy so the input manager does not call back into a destroyed
        // canvas.
        inputManager.ControllerPreDisconnected += PlayerPreDisconnected;
    }
    private void OnEnable() {
        // Cards are numbered 1..N by array position, and the assign methods rely on card index
        // being playerNumber - 1.
        InitializePlayerCards();

        txtEverbodyReadyHold.text = textManager.GetText("PLS_EBR_HLD");
        txtEverbodyReadyToPlay.text = textManager.GetText("PLS_EBR_TPL");
        txtAtLeastOnePlayer.text = textManager.GetText("PLS_CNT_PLY");
    }

    private void Start() {
        // 1 - Able to edit
        canEdit = true;

        // 2 - We need to get profiles data
        ProfileManager profileManager = GameManager.instance.profileManager;
        hasProfiles = profileManager.HasProfiles();
        // 2.A - Enable switch profile if needed
        prevNextProfileButtons.SetActive(hasProfiles);

        // 2- Mapping
        inputManager.ApplyMapping(MappingType.PlayerSelect, -1);

        // 4 - Always allow CPU 
        addCPUButton.SetActive(true);

        // 5 - Checking for previous players data
        if (MatchSettings.instance.IsPlayerConfigAvailable()) {
            // Restores the previous match's players onto their former cards, for example when
            // coming back from level select.
            List<PlayerSetup> playerSetups = MatchSettings.instance.playerSetups;
            for (int i = 0; i < playerSetups.Count; i++) {
                PlayerSetup playerSetup = playerSetups[i];
                if (playerSetup.playerType == PlayerType.Human) {
                    bool accept = true;
                    // A human on a joystick is dropped if that joystick is no longer present;
                    // players on other controller types are restored as they were.
                    if (playerSetup.inputSetup.type == Rewired.ControllerType.Joystick && !InputUtils.HasJoystick(playerSetup.inputSetup.playerId)) {
                        accept = false;
                    }
                    if (accept) {
                        AssignPlayerToCard(playerSetup.inputSetup.playerId, playerSetup);
                    }
                } else {
                    // CPUs are restored by their team colour, and AssignCPUToCard may still skip
                    // one whose team is unavailable or full.
                    AssignCPUToCard(playerSetup.teamSetup.teamColor, playerSetup);
                }
            }
        }
    }
    private void OnDestroy() {
        inputManager.ControllerPreDisconnected -= PlayerPreDisconnected;
    }

    //
    // FOR AI
    // ==========================================
    private void CheckForAIRequests() {
        Rewired.Player player = null;
        // While any player holds RESET, the hint shows on the first waiting human card; once RESET
        // is released, it is hidden.
        if (InputUtils.IsButtonHeldForAnyPlayer((int)GameInput.RESET, out player)) {
            ShowHowToAddAI(player.id);
        } else {
            HideHowToAddAI();
        }
    }
    public void OnBlueCPU() {
        AssignCPUToCard(TeamColor.Blue);
    }
    public void OnGreenCPU() {
        AssignCPUToCard(TeamColor.Green);
    }
    public void OnRedCPU() {
        AssignCPUToCard(TeamColor.Red);
    }
    public void OnYellowCPU() {
        AssignCPUToCard(TeamColor.Yellow);
    }
    private void CheckForAIRemoval() {
        // Any player pressing REMOVE_AI removes the CPU on the highest-numbered card that holds
        // one.
        if (InputUtils.IsButtonDownForAnyPlayer((int)GameInput.REMOVE_AI)) {
            RemoveLastBotFromCard();
        }
    }

    private void CheckForJoiningPlayers() {
        Rewired.Player player = null;
        if (InputUtils.IsButtonDownForAnyPlayer((int)GameInput.START, out player)) {
            if (HasAlreadyCardAssigned(player.id)) {
                return;
            }
            // START pressed as part of a RESET or REMOVE_AI chord does not join, so AI controls
            // don't also claim a card.
            if (player.GetButton((int)GameInput.RESET) ||
                player.GetButton((int)GameInput.REMOVE_AI)) {
                return;
            }
            AssignPlayerToCard(player.id);
            RefreshJoiningHints(player.id, true);
            Debug.Log("Assigning player id:" + player.id);
        }
    }
    /// <summary>
    /// Joystick players get no hint change; WASD players map to the Keyboard help type and
    /// arrow-key players to the Mouse help type.
    /// </summary>
    private void RefreshJoiningHints(int playerId, bool joining) {
        if (InputUtils.HasJoystick(playerId)) {
            return;
        }
        if (InputUtils.HasKeyboardWASD(playerId)) {
            UpdateHelp(Rewired.ControllerType.Keyboard, joining);
        } else if (InputUtils.HasKeyboardArrows(playerId)) {
            UpdateHelp(Rewired.ControllerType.Mouse, joining);
        }
    }
    /// <summary>
    /// Acts only if some assigned card already uses that controller type; the help is then hidden
    /// when a player joins and shown when one leaves (enable is the opposite of joining). On a
    /// leave, RemovePlayer calls this before UnassignPlayer, so the leaving card itself still
    /// counts as using the device.
    /// </summary>
    private void UpdateHelp(Rewired.ControllerType type, bool joining) {
        //
        // Having the disconnected player register, is there any player using the same device?
        bool anyoneUsingDevice = false;
        for (int i = 0; i < playerPanels.Length && !anyoneUsingDevice; i++) {
            if (!(playerPanels[i].IsWaiting()) &&
                playerPanels[i].IsUsing(type)) {
                anyoneUsingDevice = true;
            }
        }
        if (!anyoneUsingDevice) {
            return;
        }
        EnableHelp(type, !joining);
    }
    private void EnableHelp(Rewired.ControllerType type, bool enable = true) {
        for (int i = 0; i < playerPanels.Length; i++) {
            playerPanels[i].EnableHelp(type, enable);
        }
    }


    //
    // TRANSFORM BUTTONS IN ORDER TO INFORM THE PLAYER CAN START DOING SOMETHING ;)
    // ==========================================
    private void UpdateButtonInfo() {
        // The remove-CPU button stays visible only while at least one card holds a CPU.
        removeCPUButton.SetActive(GetNumOfBots() != 0);

        if (!hasProfiles) {
            return;
        }
        // With profiles present, the profile buttons show only while at least one card is in its
        // settings state.
        prevNextProfileButtons.SetActive(GetNumOfSettingCards() != 0);
    }

    private void Update() {
        // This readiness check also restarts or clears delayTime, which
        // CheckSceneTransitionRequest reads in the same frame.
        allReadyPanel.SetActive(CheckIfEverybodyIsReady());
        CheckSceneTransitionRequest();

        bool hasEnoughSlots = HasAvailableSlots();
        // IMPORTANT: Only able to request for new players while there is still room
        if (hasEnoughSlots) {
            CheckForAIRequests();
            CheckForJoiningPlayers();
        }
        // Only able to request for new cpus while there is still room
        // Only able to hide the button when unable to request new cpu when no room anymore, 
        // => then, based on that info, we can be sure there will be room at least for one cpu
        if (addCPUButton.activeInHierarchy) {
            if (!hasEnoughSlots) {
                addCPUButton.SetActive(false);
            }
        } else if (hasEnoughSlots) {
            addCPUButton.SetActive(true);
        }

        CheckForAIRemoval();
        UpdateButtonInfo();
        UpdateNoHumanPlayersInfo();
    }

    private void UpdateNoHumanPlayersInfo() {
        // Shown when exactly four cards hold CPUs, which is the case that also fails the ready
        // rule's demand for a human.
        atLeastOnePlayer.SetActive(GetNumOfBots() == 4);
    }

    //
    // 1 - ACCESS TO THIS CANVAS
    // ==========================================
    public bool IsEditionAllowed() {
        return canEdit;
    }

    //
    // 2 - HERE YOU CAN GO TO ANOTHER SCENE OR BACK
    // ==========================================
    public void TransitionToNextScene() {
        // Cleared before storing and fading so cards stop accepting edits during the transition.
        canEdit = false;

        StorePlayerSetups();

        // The confirm sound plays only when FadeTo returns true.
        if (levelManager.FadeTo(Levels.LevelSelect)) {
            audioManager.PlayUI(Assets.ui.submitConfirm);
        }
    }
    public void TransitionToPreviousScene() {
        canEdit = false;

        if (levelManager.FadeTo(Levels.Title)) {
            audioManager.PlayUI(Assets.ui.submitCancel);
        }
    }

    //
    // 3 - REFRESH CARD INFO
    // ==========================================
    internal bool HasAvailableSlots() {
        // True as soon as any card waits for either a human or an AI; the loop stops at the first
        // such card.
        bool available = false;
        for (int i = 0; i < playerPanels.Length && !available; i++) {
            available |= playerPanels[i].IsWaitingPlayer() || playerPanels[i].IsWaitingAI();
        }
        return available;
    }
    internal void SwitchPlayerCharacter(TeamColor teamColor, PlayerNumber playerNumber, CharacterType newType) {
        TeamController team = teams.GetTeam(teamColor);
        team.SetNewPlayerCharacterType(playerNumber, newType);
    }
    /// <summary>
    /// Runs only when the new profile's character differs from the current one. If a teammate
    /// already has that character, the next available type is used instead. For example, if the
    /// profile asks for type X and a teammate plays X, the card gets GetNextAvailableCharacter(X).
    /// </summary>
    internal void SwitchProfile(TeamColor teamColor, PlayerSetup playerSetup, CharacterSetup newSetup) {
        TeamController team = teams.GetTeam(teamColor);
        CharacterType typeFound = newSetup.type;

        CharacterType currentType = playerSetup.characterSetup.type;
        bool hayCambio = currentType != typeFound;
        if (hayCambio) {
            // Check if searching character is available
            if (team.HasCharacter(typeFound)) {
                // Get next available character, we have already checked for available characters 
                typeFound = team.GetNextAvailableCharacter(typeFound);
            }

            //
            // 1.2 - SWITCH THE PLAYER CHARACTER TYPE
            PlayerNumber playerNumber = playerSetup.playerNumber;
            SwitchPlayerCharacter(teamColor, playerNumber, typeFound);

            //
            // 1.3 - REFRESH PLAYER CARD UI
            RefreshCardUI(playerNumber, typeFound);
        }
    }
    /// <summary>
    /// The player is removed from the old team before the destination is checked for a clash and
    /// before being added, so their own character never counts against them. typeFound staying None
    /// means the player keeps their current character. After that the card's team is updated and
    /// configuring cards recheck which teams are full.
    /// </summary>
    internal void SwitchTeam(TeamColor newTeam, PlayerSetup playerSetup) {
        PlayerNumber playerNumber = playerSetup.playerNumber;
        TeamController destinyTeam = teams.GetTeam(newTeam);

        //
        // 1.1.- REMOVE PLAYER FROM TEAM
        teams.RemovePlayer(playerSetup);

        CharacterType typeFound = CharacterType.None;
        CharacterType type = playerSetup.characterSetup.type;
        if (destinyTeam.HasCharacter(type)) {
            typeFound = destinyTeam.GetNextAvailableCharacter(type);
        }

        //
        // 1.2.- ADD PLAYER TO NEW TEAM
        teams.AddPlayer(newTeam, playerSetup);

        //
        // 1.3 - REFRESH PLAYER CARD UI
        if (typeFound != CharacterType.None) {
            SwitchPlayerCharacter(newTeam, playerNumber, typeFound);
            RefreshCardUI(playerNumber, typeFound);
        }

        // First step, update teamName
        SetPlayerTeam(playerNumber, destinyTeam);
        // Alert other panels if owning teams are full, so they can't join it
        ShowFullTeamsIfApplies();
    }
    /// <summary>
    /// Hints are refreshed before UnassignPlayer so UpdateHelp still sees the leaving card using
    /// its device; then configuring cards recheck which teams are full.
    /// </summary>
    internal void RemovePlayer(Player_PanelNavigator card) {
        PlayerSetup playerSetup = card.GetPlayerSetup();

        // Remove player from team controller just in case
        TeamController team = teams.GetTeam(playerSetup.teamSetup.teamColor);
        team.RemovePlayer(playerSetup);
        // Extra steps
        RefreshJoiningHints(playerSetup.inputSetup.playerId, false);

        card.UnassignPlayer();

        // Alert other panels if owning teams are full, so they can't join it
        ShowFullTeamsIfApplies();
    }
    /// <summary>
    /// Only adds the setup to the team; removing it from any earlier team is left to the caller.
    /// </summary>
    internal void SetTeam(TeamColor teamColor, PlayerSetup playerSetup) {
        TeamController team = teams.GetTeam(teamColor);
        team.AddPlayer(playerSetup);
    }

    //
    // 4 - PRIVATE METHODS
    // ==========================================
    private void AssignCPUToCard(TeamColor teamColor, PlayerSetup playerSetup = null) {
        //
        // 1 - CHECK IF TEAM IS AVAILABLE OR IS FULL
        if (!teams.IsTeamAvailable(teamColor) || !teams.HasFreeSlots(teamColor)) {
            return;
        }

        //
        // 1 - CREATE PLAYER SETUP
        int index = -1;

        PlayerSetup newSetup = playerSetup;
        if (newSetup == null) {
            // NEW PLAYER => CREATE SETUP FROM SCRATCH
            index = GetFirstWaitingCard(PlayerType.CPU);
            PlayerNumber playerNumber = playerPanels[index].GetPlayerNumber();
            TeamController team = teams.GetTeam(teamColor);
            // New CPUs get the default behaviour for the current match type and Normal difficulty.
            AIBehaviour behaviour = AIHelpers.GetDefaultBehaviour(MatchSettings.instance.matchType);
            newSetup = team.AddNewCPUSetupToTeam(playerNumber, behaviour, AILevel.Normal);
        } else {
            // PROFILE PLAYER => USE SETUP FROM PROFILE
            index = (int)playerSetup.playerNumber - 1;
            TeamController team = teams.GetTeam(newSetup.teamSetup.teamColor);
            team.AddPlayer(newSetup);
        }

        //
        // 2 - ASSIGN CARD TO PLAYER
        playerPanels[index].AssignPlayer(newSetup);

        // Alert other panels if owning teams are full, so they can't join it
        ShowFullTeamsIfApplies();
    }

    private void AssignPlayerToCard(int playerId, PlayerSetup playerSetup = null) {
        //
        // 1 - CREATE PLAYER SETUP
        int index = -1;

        PlayerSetup newSetup = playerSetup;
        if (newSetup == null) {
            // NEW PLAYER => CREATE SETUP FROM SCRATCH

            index = GetFirstWaitingCard(PlayerType.Human);
            PlayerNumber playerNumber = playerPanels[index].GetPlayerNumber();
            // New humans are placed on the team with the fewest players, which balances teams as
            // people join.
            TeamController team = teams.GetTeamWithLessPlayers();
            newSetup = team.AddNewPlayerSetupToTeam(playerNumber, playerId);
        } else {
            // PROFILE PLAYER => USE SETUP FROM PROFILE
            index = (int)playerSetup.playerNumber - 1;
            TeamController team = teams.GetTeam(newSetup.teamSetup.teamColor);
            team.AddPlayer(newSetup);
        }

        //
        // 2 - ASSIGN CARD TO PLAYER
        playerPanels[index].AssignPlayer(newSetup);

        // Alert other panels if owning teams are full, so they can't join it
        ShowFullTeamsIfApplies();
    }

    //
    // Check if every card (assigned or not) is ready
    private bool CheckIfEverybodyIsReady() {
        // Ready requires no card still configuring, at least one ready card, at least one human,
        // and players on more than one team. For example, two ready humans on Red and Blue pass;
        // if both are on Red, only one team has players and the check fails.
        playersAreReady = false;

        int localPlayers = GetNumOfPlayers(); // Only players make sense
        int numOfReadyCards = GetNumOfReadyCards();
        int numOfConfiguringCards = GetNumOfConfiguringCards();
        playersAreReady = numOfConfiguringCards == 0 &&
                          numOfReadyCards != 0 &&
                          localPlayers != 0 && // Only players make sense
                          teams.GetNumOfTeamsWithPlayers() > 1;

        //
        // Restart delay time to allow player to stop pressing start when they are not sure
        if (!playersWereReady && playersAreReady) {
            // Opens the submit window half a second after readiness begins, so a START still held
            // from joining doesn't submit at once.
            delayTime = Time.time + 0.5f;
        }
        if (!playersAreReady) {
            delayTime = float.MaxValue;
        }

        playersWereReady = playersAreReady;
        return playersAreReady;
    }
    private void CheckSceneTransitionRequest() {
        Rewired.Player player = null;
        // Submission needs the delay to have passed, the all-ready panel to be visible and
        // readiness to still hold.
        if (Time.time < delayTime) {
            return;
        }
        if (!allReadyPanel.activeInHierarchy) {
            return;
        }
        if (!CheckIfEverybodyIsReady()) {
            return;
        }
        if (InputUtils.IsButtonDownForAnyPlayer((int)GameInput.SUBMIT, out player)) {
            // Only a player who owns a card may submit.
            if (!HasAlreadyCardAssigned(player.id)) {
                return;
            }
            if (!CheckIfEverybodyIsReady()) {
                return;
            }
            if (player.GetButton((int)GameInput.RESET)) {
                //
                // To avoid unexpected submission from remove ai CPUs, since the buttons are very close to each other
                return;
            }
            TransitionToNextScene();
        }
    }

    /// <summary>
    /// Returns the index of the first card waiting for the given player type, or -1 if none is
    /// waiting.
    /// </summary>
    private int GetFirstWaitingCard(PlayerType playerType) {
        Player_PanelNavigator wcc = null;
        for (int i = 0; i < playerPanels.Length; i++) {
            wcc = playerPanels[i];
            if ((playerType == PlayerType.Human && wcc.IsWaitingPlayer()) ||
                 (playerType == PlayerType.CPU && wcc.IsWaitingAI())) {
                return i;
            }
        }
        return -1;
    }


    //
    // 1 - PLAYER SETUP DATA FOR NEXT SCENE => It's already updated as we go!
    // ==========================================
    private void StorePlayerSetups() {
        PlayerSetup playerSetup = null;
        List<PlayerSetup> playerSetups = new List<PlayerSetup>();

        // IMPORTANT, GET TEAM DATA FROM CONTROLLER, SINCE IT HOLDS NON-(READY) PLAYERS AS WELL
        Teams teamsData = teams.GetTeamsData();
        for (int i = 0; i < playerPanels.Length; i++) {
            if (playerPanels[i].IsPlayerReady()) {
                playerSetup = playerPanels[i].GetPlayerSetup();
                if (playerSetup != null) {
                    TeamData team = teamsData.GetTeam(playerSetup.teamSetup.teamColor);
                    team.AddPlayer(playerSetup);
                    playerSetups.Add(playerSetup);
                }
            }
        }
        MatchSettings.instance.SetPlayers(playerSetups, teamsData); // DATA SAVED IN STATIC INSTANCE
    }

    //
    // 1 - GET CHARACTER DATA
    // ==========================================
    private CharacterSetup GetFirstCharacter() {
        return characters[0];
    }
    /// <summary>
    /// A null character gives the first one; otherwise the next in the list, wrapping from the last
    /// to index 0. A character not in the list gets FindIndex -1, which becomes 0, so the first
    /// character is returned.
    /// </summary>
    private CharacterSetup GetNextCharacter(CharacterSetup character) {
        CharacterSetup characterFound = null;
        if (character == null) {
            characterFound = GetFirstCharacter();
        } else {
            int index = characters.FindIndex(delegate (CharacterSetup x) {
                return x == character;
            });
            index++;
            if (index == characters.Count) {
                index = 0;
            }
            characterFound = characters[index];
        }
        return characterFound;
    }

    //
    // 2 - PLAYERS BY CARDS (WTF)
    // ==========================================
    private int GetNumOfBots() {
        int total = 0;
        for (int i = 0; i < playerPanels.Length; i++) {
            PlayerSetup playerSetup = playerPanels[i].GetPlayerSetup();
            if (playerSetup != null &&
                playerSetup.playerType == PlayerType.CPU) {
                total++;
            }
        }
        return total;
    }
    private int GetNumOfPlayers() {
        int total = 0;
        for (int i = 0; i < playerPanels.Length; i++) {
            PlayerSetup playerSetup = playerPanels[i].GetPlayerSetup();
            if (playerSetup != null &&
                playerSetup.playerType == PlayerType.Human) {
                total++;
            }
        }
        return total;
    }
    private int GetNumOfReadyCards() {
        int total = 0;
        for (int i = 0; i < playerPanels.Length; i++) {
            if (playerPanels[i].IsPlayerReady()) {
                total++;
            }
        }
        return total;
    }
    private int GetNumOfConfiguringCards() {
        int total = 0;
        for (int i = 0; i < playerPanels.Length; i++) {
            if (playerPanels[i].IsConfiguring()) {
                total++;
            }
        }
        return total;
    }
    private int GetNumOfSettingCards() {
        int total = 0;
        for (int i = 0; i < playerPanels.Length; i++) {
            if (playerPanels[i].IsPlayerSettings()) {
                total++;
            }
        }
        return total;
    }

    //
    // 3 - GET CARD
    // ==========================================
    private Player_PanelNavigator GetCard(PlayerNumber playerNumber) {
        // Returns the last card whose number matches, or null if none matches.
        Player_PanelNavigator card = null;
        for (int i = 0; i < playerPanels.Length; i++) {
            PlayerNumber otherPlayerNumber = playerPanels[i].GetPlayerNumber();
            if (otherPlayerNumber == playerNumber) {
                card = playerPanels[i];
            }
        }
        return card;
    }

    private void InitializePlayerCards() {
        for (int i = 0; i < playerPanels.Length; i++) {
            playerPanels[i].Initialize((PlayerNumber)(i + 1), teams);
        }
    }

    private bool HasAlreadyCardAssigned(int playerId) {
        bool hasAssigned = false;
        for (int i = 0; i < playerPanels.Length; i++) {
            if (playerPanels[i].IsPlayerAssigned(playerId)) {
                hasAssigned = true;
                break;
            }
        }
        return hasAssigned;
    }

    /// <summary>
    /// Removes the first card whose setup uses the disconnected player id, running the full
    /// RemovePlayer steps.
    /// </summary>
    private void PlayerPreDisconnected(int disconnectedPlayerId) {
        for (int i = 0; i < playerPanels.Length; i++) {
            PlayerSetup playerSetup = playerPanels[i].GetPlayerSetup();
            if (playerSetup == null) {
                continue;
            }

            if (playerSetup.inputSetup.playerId == disconnectedPlayerId) {
                RemovePlayer(playerPanels[i]);
                break;
            }
        }
    }

    private void RefreshCardUI(PlayerNumber playerNumber, CharacterType characterType) {
        Player_PanelNavigator card = GetCard(playerNumber);
        card.SetCharacterType(characterType);
    }

    private void RemoveLastBotFromCard() {
        Player_PanelNavigator wcc = null;
        // Scans from the last card backwards, skipping waiting and human cards, so the
        // highest-numbered CPU is removed first and at most one per call.
        for (int i = playerPanels.Length - 1; 0 <= i; i--) {
            wcc = playerPanels[i];
            if (wcc.IsWaiting()) {
                continue;
            }
            if (wcc.GetPlayerSetup().playerType != PlayerType.CPU) {
                continue;
            }
            audioManager.PlayUI(Assets.ui.submitCancel);
            RemovePlayer(playerPanels[i]);
            break;
        }
    }

    private void SetPlayerTeam(PlayerNumber playerNumber, TeamController team) {
        Player_PanelNavigator wcc = null;
        for (int i = 0; i < playerPanels.Length; i++) {
            wcc = playerPanels[i];
            if (playerNumber == wcc.GetPlayerNumber()) {
                wcc.SetPlayerTeam(team);
                break;
            }
        }
    }

    /// <summary>
    /// Only cards still configuring refresh their full-team markers, since only they can still pick
    /// a team.
    /// </summary>
    private void ShowFullTeamsIfApplies() {
        Player_PanelNavigator wcc = null;
        for (int i = 0; i < playerPanels.Length; i++) {
            wcc = playerPanels[i];
            if (wcc.IsConfiguring()) {
                wcc.ShowFullTeamIfApplies();
            }
        }
    }

    /// <summary>
    /// Hides the hint only on the first card waiting for an AI.
    /// </summary>
    private void HideHowToAddAI() {
        Player_PanelNavigator wcc = null;
        for (int i = 0; i < playerPanels.Length; i++) {
            wcc = playerPanels[i];
            if (wcc.IsWaitingAI()) {
                wcc.HideHowToAddAI();
                break;
            }
        }
    }

    /// <summary>
    /// Shows the hint on the first card waiting for a human, but only if it comes before any card
    /// waiting for an AI. For example, if card 1 waits for a player the hint shows there; if card 1
    /// waits for an AI, nothing is shown.
    /// </summary>
    private void ShowHowToAddAI(int playerId) {
        Player_PanelNavigator wcc = null;
        for (int i = 0; i < playerPanels.Length; i++) {
            wcc = playerPanels[i];
            if (wcc.IsWaitingAI()) {
                // IMPORTANT: stop when reached the first available panel for AI
                break;
            }
            if (wcc.IsWaitingPlayer()) {
                wcc.ShowHowToAddAI(playerId);
                break;
            }
        }
    }
}
