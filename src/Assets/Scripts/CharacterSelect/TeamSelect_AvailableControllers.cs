/*
 * Assigns input devices to team-select slots and turns the slots' team picks into match settings.
 * Each frame it compares the Rewired joystick count with the last count it saw. On a change it
 * sets every slot to Disabled, then gives up to four slots to joysticks, and then to the keyboard
 * and mouse if slots remain. SaveSettings collects the Red setups and then the Blue ones, pads
 * each team to three with unused player numbers, and stores them in MatchSettings.
 */
using Rewired;
using UnityEngine;
using System.Collections.Generic;

public class TeamSelect_AvailableControllers : MonoBehaviour
{
    public AdvancedButton confirm;
    public TeamSelect_InputController[] inputPlaceholders;
    public TeamColor leftTeam;
    public TeamColor rightTeam;

    #region Private Member Variables

    /// <summary>
    /// While set, Update stops polling, so a controller being plugged in or removed does not
    /// reassign the slots.
    /// </summary>
    bool disableChecking;
    List<PlayerNumber> availablePlayerNumbers = new List<PlayerNumber>();
    /// <summary>
    /// Starts at zero, so with any joystick connected the first Update sees a change and refreshes
    /// again after Start's refresh.
    /// </summary>
    int numGamePads;
    Teams teams;

    #endregion

    #region MonoBehaviour Callbacks

    void Awake()
    {
        TeamsSetup teamsSetup = Database.instance.teams;
        List<TeamSetup> selectableTeams = teamsSetup.selectable;

        teams = new Teams();
        teams.AddTeams(selectableTeams);
    }

    void Start()
    {
        RefreshAvailableControllers();
    }

    void Update()
    {
        if( disableChecking )
        {
            return;
        }

        int prevNumGamePads = numGamePads;
        numGamePads = ReInput.controllers.joystickCount;

        if( numGamePads != prevNumGamePads )
        {
            RefreshAvailableControllers();
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// One slot with any team color other than None is enough to return true.
    /// </summary>
    public bool AreEnoughPlayers()
    {
        for( int i = 0; i < inputPlaceholders.Length; i++ )
        {
            TeamSelect_InputController inputController = inputPlaceholders[i];

            if( inputController.teamInputSetup.teamColor != TeamColor.None )
            {
                return true;
            }
        }

        return false;
    }

    public void DisableInputChecking()
    {
        disableChecking = true;

        for ( int i = 0; i < inputPlaceholders.Length; i++ )
        {
            inputPlaceholders[i].DisableInputChecking();
        }
    }

    public void EnableInputChecking()
    {
        disableChecking = false;

        for ( int i = 0; i < inputPlaceholders.Length; i++ )
        {
            inputPlaceholders[i].EnableInputChecking();
        }
    }

    public bool IsTeamFull(TeamColor color)
    {
        int numPlayers = 0;

        for( int i = 0; i < inputPlaceholders.Length; i++ )
        {
            TeamSelect_InputController inputController = inputPlaceholders[i];

            if( color != TeamColor.None && inputController.teamInputSetup.teamColor == color )
            {
                numPlayers++;
            }
        }

        // A team is full at exactly three matching slots. Passing None always gives zero players,
        // so it is never full.
        bool isFull = ( numPlayers == 3 );
        return isFull;
    }

    public void RefreshCommonCursors()
    {
        for ( int i = 0; i < inputPlaceholders.Length; i++ )
        {
            TeamSelect_InputController inputController = inputPlaceholders[i];
            inputController.RefreshCommonCursor();
        }
    }

    public void RestoreCommonCursors()
    {
        for ( int i = 0; i < inputPlaceholders.Length; i++ )
        {
            TeamSelect_InputController inputController = inputPlaceholders[i];
            inputController.RestoreCommonCursor();
        }
    }

    public void SaveSettings()
    {
        List<TeamInputSetup> teamInputSetups;
        GetTeamInputSetups(out teamInputSetups);

        MatchSettings matchSettings = MatchSettings.instance;
        matchSettings.SetTeamInputSettings(teamInputSetups);
    }

    #endregion

    #region Private Methods

    void DisableAllControllers()
    {
        for( int i = 0; i < inputPlaceholders.Length; i++ )
        {
            TeamSelect_InputController inputController = inputPlaceholders[i];
            inputController.SetState( ControllerState.Disabled );
        }
    }

    void EnableAvailableControllers()
    {
        int index = 0;
        Controller keyboardController = null;
        Controller mouseController = null;

        foreach( Controller controller in ReInput.controllers.Controllers )
        {
            if( controller.type == ControllerType.Joystick )
            {
                // The index is incremented before Initialize runs, so slot 0 gets number 1. For
                // example, two joysticks take slots 0 and 1 as numbers 1 and 2, the keyboard takes
                // slot 2 as 3, and the mouse takes slot 3 as 4.
                TeamSelect_InputController inputController = inputPlaceholders[index++];
                inputController.Initialize(index, controller, leftTeam, rightTeam);

                // After four joysticks the index is 4, so both checks below fail and the keyboard
                // and mouse get no slot.
                if( index >= 4 )
                {
                    break;
                }
            }
            else if( controller.type == ControllerType.Keyboard )
            {
                keyboardController = controller;
            }
            else if( controller.type == ControllerType.Mouse )
            {
                mouseController = controller;
            }
        }

        // The keyboard is placed only while one of the first four slots is free, and it always
        // comes before the mouse.
        if(index <= 3)
        {
            TeamSelect_InputController inputController = inputPlaceholders[index++];
            inputController.Initialize(index, keyboardController, leftTeam, rightTeam);
        }

        if(index <= 3)
        {
            TeamSelect_InputController inputController = inputPlaceholders[index++];
            inputController.Initialize(index, mouseController, leftTeam, rightTeam);
        }
    }

    void GetTeamInputSetups( out List<TeamInputSetup> teamInputSetups )
    {
        teamInputSetups = new List<TeamInputSetup>();

        // Player numbers are recomputed before padding, so the numbers already held by joined
        // slots are not handed out again.
        RefreshAvailablePlayerNumbers();

        teamInputSetups.AddRange( GetTeamInputSetups( TeamColor.Red ) );
        teamInputSetups.AddRange( GetTeamInputSetups( TeamColor.Blue ) );
    }

    List<TeamInputSetup> GetTeamInputSetups( TeamColor teamColor )
    {
        List<TeamInputSetup> result = new List<TeamInputSetup>();

        for( int i = 0; i < inputPlaceholders.Length; i++ )
        {
            TeamSelect_InputController inputController = inputPlaceholders[i];

            if( inputController.teamInputSetup.teamColor == teamColor )
            {
                result.Add( inputController.teamInputSetup );
            }
        }

        // Gaps are filled from the shared pool, Red first. Example: one Red player holds number 2,
        // so the pool is 1, 3, 4. Red gets 1 and 3, and Blue gets only 4 because the pool is then
        // empty.
        for( int i = result.Count; i < 3 && availablePlayerNumbers.Count > 0; i++ )
        {
            TeamInputSetup teamInputSetup = new TeamInputSetup();
            // Filler entries have no controller. They only reserve a player number on the team.
            teamInputSetup.Initialize( null, availablePlayerNumbers[0], teamColor );

            availablePlayerNumbers.RemoveAt( 0 );
            result.Add( teamInputSetup );
        }

        return result;
    }

    void RefreshAvailableControllers()
    {
        // Disabling every slot first means slots that are not reinitialized below stay Disabled
        // after a device is removed.
        DisableAllControllers();
        EnableAvailableControllers();
    }

    void RefreshAvailablePlayerNumbers()
    {
        availablePlayerNumbers.Clear();

        for (int i = 0; i < 4; i++)
        {
            // Builds player numbers 1 to 4 by casting the integers to the enum.
            availablePlayerNumbers.Add( (PlayerNumber)(1 + i) );
        }

        for (int i = 0; i < inputPlaceholders.Length; i++)
        {
            TeamSelect_InputController inputController = inputPlaceholders[i];

            if(inputController.teamInputSetup.teamColor != TeamColor.None)
            {
                // Only slots that have joined a team reserve their player number. Removing a
                // number that is not in the pool has no effect.
                availablePlayerNumbers.Remove(inputController.teamInputSetup.playerNumber);
            }
        }
    }

    #endregion
}
