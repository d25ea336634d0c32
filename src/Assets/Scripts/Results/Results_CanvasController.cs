/*
 * Runs the multiplayer results screen: fills one panel per player, picks a main player whose input
 * drives the shared buttons, and makes CPU panels follow that player's moves between cards and
 * stats pages. ShowResultsView must run first; it fills the panels and then calls SetMainPlayer,
 * which is also rerun whenever a controller connects or disconnects. Each frame, Update copies the
 * main player's stats page onto CPU panels and reveals the replay, level select and title buttons
 * once enough players are ready. Those buttons hide the buttons panel with an easing and then fade
 * to the chosen level.
 */
using System.Collections.Generic;
using UnityEngine;

public class Results_CanvasController : MonoBehaviour
{
    [Header("Player panels")]
    public List<PlayerResults_PanelController> playerResultsPanels;
    public GameObject buttonsPanel;
    public EasingController easingButtonsPanel;

    public SimpleButton replayButton;
    public SimpleButton levelSelectButton;
    public SimpleButton titleButton;
    public GameObject playerPanels;

    InputManager inputManager;
    LevelManager levelManager;
    PlayerResults_PanelController mainPlayerCard;
    PlayerManager playerManager;

    int mainIdx = -1;
    int mainPlayerId = -1;

    void Awake()
    {
        inputManager = GameManager.instance.inputManager;
        levelManager = GameManager.instance.levelManager;
        playerManager = FindObjectOfType<PlayerManager>();

        // Unsubscribed in OnDestroy so the input manager's events stop calling a destroyed canvas.
        inputManager.ControllerConnected += SetMainPlayer;
        inputManager.ControllerDisconnected += SetMainPlayer;
    }

    void OnDestroy()
    {
        inputManager.ControllerConnected -= SetMainPlayer;
        inputManager.ControllerDisconnected -= SetMainPlayer;
    }

    void Update()
    {
        // Nothing happens before ShowResultsView activates the player panels.
        if (playerPanels.activeInHierarchy == false) return;

        SyncronizeCPUStatsPage();

        int playersReady = 0;
        int activePanels = 0;

        for (int i = 0; i < playerResultsPanels.Count; i++)
        {
            if (playerResultsPanels[i].IsReady()) playersReady++;
            if (playerResultsPanels[i].isActiveAndEnabled) activePanels++;
        }

        // No panel is ready yet, so the buttons stay hidden; this also covers frames with no
        // active panels.
        if (playersReady == 0) return;

        bool allArePlayerCharacters = (playersReady == activePanels);
        bool mainPlayerReady = (mainPlayerCard != null) && (mainPlayerCard.IsReady());

        if (!buttonsPanel.activeInHierarchy)
        {
            // Buttons appear when every active panel is ready, or as soon as the main player's
            // panel is; with three active panels and two ready, they appear only if one of the two
            // is the main player's.
            if (allArePlayerCharacters || mainPlayerReady)
            {
                buttonsPanel.SetActive(true);
                EasingHelpers.ShowComponent(ref easingButtonsPanel);
            }
        }
    }

    internal void ShowResultsView(PointsMatchState matchState)
    {
        playerPanels.SetActive(true);
        TeamColor winnerColor = matchState.GetMatchLeader();

        List<PlayerController> redPlayers = playerManager.GetTeamPlayers(TeamColor.Red);
        List<PlayerController> bluePlayers = playerManager.GetTeamPlayers(TeamColor.Blue);
        List<PlayerController> greenPlayers = playerManager.GetTeamPlayers(TeamColor.Green);
        List<PlayerController> yellowPlayers = playerManager.GetTeamPlayers(TeamColor.Yellow);

        // Panels are filled in sequence, red team first, then blue, green and yellow: one red and
        // two blue players fill panels 0, 1 and 2. The panel list needs at least as many entries
        // as there are players; a null team list is skipped.
        int panelIdx = 0;
        bool isOnWinningTeam;
        if (redPlayers != null)
        {
            for (int i = 0; i < redPlayers.Count; i++)
            {
                isOnWinningTeam = TeamColor.Red == winnerColor;
                playerResultsPanels[panelIdx].SetData(redPlayers[i], isOnWinningTeam);
                panelIdx++;
            }
        }

        if (bluePlayers != null)
        {
            for (int i = 0; i < bluePlayers.Count; i++)
            {
                isOnWinningTeam = TeamColor.Blue == winnerColor;
                playerResultsPanels[panelIdx].SetData(bluePlayers[i], isOnWinningTeam);
                panelIdx++;
            }
        }

        if (greenPlayers != null)
        {
            for (int i = 0; i < greenPlayers.Count; i++)
            {
                isOnWinningTeam = TeamColor.Green == winnerColor;
                playerResultsPanels[panelIdx].SetData(greenPlayers[i], isOnWinningTeam);
                panelIdx++;
            }
        }

        if (yellowPlayers != null)
        {
            for (int i = 0; i < yellowPlayers.Count; i++)
            {
                isOnWinningTeam = TeamColor.Yellow == winnerColor;
                playerResultsPanels[panelIdx].SetData(yellowPlayers[i], isOnWinningTeam);
                panelIdx++;
            }
        }

        // Runs after all SetData calls, since it reads each panel's playerId and CPU state; the
        // no-humans check then needs those panels active.
        SetMainPlayer();
        SwitchToReadyIfNoHumans();
    }

    private void SetMainPlayer()
    {
        mainPlayerId = inputManager.GetPlayerIdForMainWithJoystick();

        mainIdx = -1;
        int firstPlayerCharacter = -1;

        for (int i = 0; i < playerResultsPanels.Count; i++)
        {
            // Remembers the first panel whose IsCPU is false among those scanned, used only if no
            // panel matches the main player id.
            if (firstPlayerCharacter == -1 && !playerResultsPanels[i].IsCPU())
            {
                firstPlayerCharacter = i;
            }

            if (playerResultsPanels[i].playerId == mainPlayerId)
            {
                mainPlayerCard = playerResultsPanels[i];
                mainIdx = i;
                break;
            }
        }
        
        // No panel holds the input manager's main id, so the first non-CPU panel becomes main and
        // its player id replaces mainPlayerId.
        if (mainIdx < 0)
        {
            mainIdx = firstPlayerCharacter;
            if (0 <= mainIdx) mainPlayerId = playerResultsPanels[mainIdx].playerId;
        }

        // Leaves the buttons and panels unchanged when no panel qualifies.
        if (0 <= mainIdx)
        {
            replayButton.SetPlayerId(mainPlayerId);
            levelSelectButton.SetPlayerId(mainPlayerId);
            titleButton.SetPlayerId(mainPlayerId);

            for (int i = 0; i < playerResultsPanels.Count; i++)
            {
                playerResultsPanels[i].SetMainPlayerId(mainPlayerId);
            }
        }
    }

    private void SwitchToReadyIfNoHumans()
    {
        int activePanels = 0;
        int activeCPUs = 0;

        for (int i = 0; i < playerResultsPanels.Count; i++)
        {
            if (playerResultsPanels[i].isActiveAndEnabled) activePanels++;
            if (playerResultsPanels[i].IsCPU()) activeCPUs++;
        }

        // Some active panel belongs to a non-CPU player, so the panels wait for input; otherwise
        // every active panel jumps to ready and Update then shows the buttons, since the ready and
        // active counts match.
        if (activeCPUs != activePanels) return;

        for (int i = 0; i < playerResultsPanels.Count; i++)
        {
            PlayerResults_PanelController panel = playerResultsPanels[i];
            if (panel.isActiveAndEnabled)
            {
                panel.SwitchToMatchReady();
            }

        }
    }

    /// <summary>
    /// The three SwitchCPU methods mirror the main player's card change onto CPU panels, skipping
    /// those already on the ready card so a ready CPU stays ready.
    /// </summary>
    internal void SwitchCPUToMatchReady()
    {
        for (int i = 0; i < playerResultsPanels.Count; i++)
        {
            if (playerResultsPanels[i].IsCPU() && !playerResultsPanels[i].IsReady())
            {
                playerResultsPanels[i].SwitchToMatchReady();
            }
        }
    }

    internal void SwitchCPUToMatchResultsFromStats()
    {
        for (int i = 0; i < playerResultsPanels.Count; i++)
        {
            if (playerResultsPanels[i].IsCPU() && !playerResultsPanels[i].IsReady())
            {
                playerResultsPanels[i].SwitchToMatchResultsFromStats();
            }
        }
    }

    internal void SwitchCPUToMatchStats()
    {
        for (int i = 0; i < playerResultsPanels.Count; i++)
        {
            if (playerResultsPanels[i].IsCPU() && !playerResultsPanels[i].IsReady())
            {
                playerResultsPanels[i].SwitchToMatchStats();
            }
        }
    }

    private void LevelSelectSelected()
    {
        levelManager.FadeTo(Levels.LevelSelect);
    }

    private void ReplaySelected()
    {
        levelManager.FadeToCurrent();
    }

    private void SyncronizeCPUStatsPage()
    {
        // Only while the main player's panel shows its stats card; each CPU panel not yet ready is
        // set to the same page, and ShowPage ignores an unchanged index.
        if (mainIdx < 0) return;
        if (!playerResultsPanels[mainIdx].IsInspectingStats()) return;

        int pageIdx = playerResultsPanels[mainIdx].GetStatsPageIdx();

        for (int i = 0; i < playerResultsPanels.Count; i++)
        {
            if (i == mainIdx) continue;
            if (!playerResultsPanels[i].IsCPU()) continue;
            if (playerResultsPanels[i].IsReady()) continue;

            playerResultsPanels[i].SwitchToMatchStatsPage(pageIdx);
        }
    }

    private void TitleScreenSelected()
    {
        levelManager.FadeTo(Levels.Title);
    }

    public void OnClickReplay()
    {
        EasingHelpers.HideComponent(
            ref easingButtonsPanel,
            ReplaySelected);
    }

    public void OnClickMatchSettings()
    {
        EasingHelpers.HideComponent(
            ref easingButtonsPanel,
            LevelSelectSelected);
    }

    public void OnClickTitleScreen()
    {
        EasingHelpers.HideComponent(
            ref easingButtonsPanel,
            TitleScreenSelected);
    }
}
