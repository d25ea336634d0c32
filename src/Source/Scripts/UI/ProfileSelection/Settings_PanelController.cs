/*
 * Per-player settings card where one player picks character, team and profile with their own
 * Rewired input. The UINavigator base moves a cursor between two positions, Character and Team. Up
 * and down switch position, left and right cycle the selector under the cursor, and the
 * previous/next profile actions cycle profiles from either position. Every change a selector
 * accepts is reported to Player_PanelNavigator with the current team, and cursor moves are ignored
 * unless that navigator is configuring. SetData loads a player's earlier choices into the three
 * selectors.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class Settings_PanelController : UINavigator<Settings_PanelController.CursorPosition>
{
    public enum CursorPosition
    {
        Character,
        Team,
        /// <summary>
        /// Default shares Character's value, so it is an alias and not a third position.
        /// </summary>
        Default = Character
    }

    // Input action ids
    private const int InteractAction = 53;
    private const int PrevProfileAction = 46;
    private const int NextProfileAction = 45;

    public Player_PanelNavigator mainPanel;

    // The card header
    public Text cardHeader;

    [Header("Navigation elements")]
    public PrevNextSelectorCharacter characterSelector;
    public PrevNextSelectorTeam teamSelector;
    public PrevNextSelectorProfile profileSelector;
    public SimpleButton readyButton;
    public SimpleButton backButton;

    [Header("Localized text")]
    public Text txtTeamHeader;
    public Text txtFull;

    // Managers reference
    private TextManager textManager;

    /// <summary>
    /// The base Awake runs first, then the cursor starts on Character. audioManager is not declared
    /// in this class; it is set on the inherited field.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        InitializeNavigator(CursorPosition.Character);
        audioManager = GameManager.instance.audioManager;
    }

    private void OnEnable()
    {
        textManager = GameManager.instance.textManager;
        txtTeamHeader.text = textManager.GetText("PLS_TEM");
        txtFull.text = textManager.GetText("PLS_FLL");
    }

    // BUTTON PRESS CALLBACKS /////////////////////////////////////////////////

    public void OnClickCancel()
    {
        // While the interact action is held, a click on Back is ignored. ProcessScreenInput also
        // hides the button in that state when free slots exist.
        if (player.GetButton(InteractAction))
        {
            return;
        }

        mainPanel.OnClickCancelFromSettings();
    }

    public void OnClickReady()
    {
        if (player.GetButton(InteractAction))
        {
            return;
        }

        // Ready does nothing while the team selector is in full-team mode, which
        // EnableFullModeIfOverloaded switches on for an overloaded team.
        bool fullMode = teamSelector.IsFullTeamModeEnabled();

        if (!fullMode)
        {
            mainPanel.OnClickConfirmFromSettings();
        }
    }

    // PUBLIC ACCESS METHODS //////////////////////////////////////////////////

    internal bool EnableFullModeIfOverloaded(TeamsController teams)
    {
        TeamColor teamColor = teamSelector.GetCurrent();
        TeamController team = teams.GetTeam(teamColor);

        if (team == null)
        {
            // An unknown team returns false without touching full mode, so any earlier full-mode
            // state remains.
            return false;
        }

        bool overloaded = team.IsOverloaded();
        // Full mode follows the overload state both ways. An overloaded team turns it on and makes
        // OnClickReady do nothing; otherwise it is turned off.
        teamSelector.EnableTeamFullMode(overloaded, team);

        return overloaded;
    }

    internal Sprite GetCurrentCharacterImg()
    {
        return characterSelector.GetCurrentImage();
    }

    internal ProfileData GetCurrentProfile()
    {
        return profileSelector.GetCurrent();
    }

    internal void Initialize(int playerId)
    {
        // A negative id leaves the player input and both buttons unassigned.
        if (playerId < 0)
        {
            return;
        }

        // Both buttons get the same id as the input, so clicks on this card are tied to this
        // player.
        SetPlayerInput(playerId);

        backButton.SetPlayerId(playerId);
        readyButton.SetPlayerId(playerId);
    }

    internal void Reset()
    {
        ResetPlayerInput();
        // Input is released and the profile goes back to guest; character and team choices are
        // left as they are.
        profileSelector.SelectGuestProfile();
    }

    private void ResetContents()
    {
        teamSelector.ResetSelection();
        profileSelector.ResetSelection();
        characterSelector.ResetSelection();
    }

    internal void SetActive(bool flag)
    {
        gameObject.SetActive(flag);

        if (flag)
        {
            // Every time the card is shown, the cursor is put back on Character.
            MovePositionTo(CursorPosition.Character, true);
        }
    }

    internal void SetCardHeader(string header)
    {
        cardHeader.text = header;
    }

    internal void SetCharacterType(CharacterType characterType)
    {
        characterSelector.SetCurrent(characterType);
    }

    internal void SetPlayerTeam(TeamController team)
    {
        characterSelector.SetTeam(team);
    }

    internal void SetData(TeamsController teams, PlayerSetup playerSetup)
    {
        // All three selectors are cleared first, so values from another player cannot remain.
        ResetContents();

        TeamColor previousTeamColor = playerSetup.teamSetup.teamColor;
        CharacterType previousCharacter = playerSetup.characterSetup.type;

        // The character selector is given the previous team before the previous character is set
        // on it. The team selector is initialised last, with the match type, the teams and the
        // previous colour.
        characterSelector.SetTeam(teams.GetTeam(previousTeamColor));
        characterSelector.SetCurrent(previousCharacter);

        profileSelector.Initialize(playerSetup);

        teamSelector.Initialize(MatchSettings.instance.matchType, teams, previousTeamColor);
    }

    // PROTECTED INPUT PROCESSING METHODS /////////////////////////////////////

    protected override bool IsAtPosition(CursorPosition moveToPosition)
    {
        return currPosition == moveToPosition;
    }

    protected override void PositionDown()
    {
        // Down only moves from Character to Team; at Team it does nothing, so the cursor does not
        // wrap.
        if (!mainPanel.IsConfiguring())
        {
            return;
        }

        if (IsAtPosition(CursorPosition.Character))
        {
            MovePositionTo(CursorPosition.Team, false);
        }
    }

    protected override void PositionRight()
    {
        if (!mainPanel.IsConfiguring())
        {
            return;
        }

        // At Team, right cycles teams; at Character it cycles characters. Profiles are cycled only
        // by their own actions in ProcessScreenInput.
        if (IsAtPosition(CursorPosition.Team))
        {
            SelectNextTeam();
        }
        else if (IsAtPosition(CursorPosition.Character))
        {
            SelectNextCharacter();
        }
    }

    protected override void PositionLeft()
    {
        if (!mainPanel.IsConfiguring())
        {
            return;
        }

        if (IsAtPosition(CursorPosition.Team))
        {
            SelectPrevTeam();
        }
        else if (IsAtPosition(CursorPosition.Character))
        {
            SelectPrevCharacter();
        }
    }

    protected override void PositionUp()
    {
        if (!mainPanel.IsConfiguring())
        {
            return;
        }

        // Up only moves from Team back to Character.
        if (IsAtPosition(CursorPosition.Team))
        {
            MovePositionTo(CursorPosition.Character, false);
        }
    }

    protected override void ProcessScreenInput()
    {
        // While free slots exist and interact is held, Ready and Back are hidden. Otherwise each
        // is re-enabled only if it is not already active in the hierarchy.
        if (mainPanel.AreFreeAvailableSlots() && player.GetButton(InteractAction))
        {
            readyButton.gameObject.SetActive(false);
            backButton.gameObject.SetActive(false);
        }
        else
        {
            if (!readyButton.gameObject.activeInHierarchy)
            {
                readyButton.gameObject.SetActive(true);
            }
            if (!backButton.gameObject.activeInHierarchy)
            {
                backButton.gameObject.SetActive(true);
            }
        }

        // GetButtonDown fires once per press, so holding an action moves one step. If both actions
        // are pressed in the same frame, previous wins.
        bool prev = player.GetButtonDown(PrevProfileAction);
        bool next = player.GetButtonDown(NextProfileAction);
        
        if (prev)
        {
            SelectPrevProfile();
        }
        else if (next)
        {
            SelectNextProfile();
        }
    }

    protected override void UpdateUI()
    {
        // Only the selector under the cursor is selected, silently. The profile selector has no
        // cursor position and is always unselected here.
        switch (currPosition)
        {
            case CursorPosition.Character:
                teamSelector.Unselect();
                profileSelector.Unselect();
                characterSelector.SilentSelect();
                break;
            case CursorPosition.Team:
                profileSelector.Unselect();
                characterSelector.Unselect();
                teamSelector.SilentSelect();
                break;
        }
    }

    // PRIVATE METHODS ////////////////////////////////////////////////////////

    private void SelectNextCharacter()
    {
        // mainPanel is told only when the selector reports a change. If OnClickNext returns false,
        // nothing is reported.
        if (characterSelector.OnClickNext())
        {
            mainPanel.ModifyCharacter(
                teamSelector.GetCurrent(),
                characterSelector.GetCurrent()
            );
        }
    }

    private void SelectPrevCharacter()
    {
        if (characterSelector.OnClickPrev())
        {
            mainPanel.ModifyCharacter(
                teamSelector.GetCurrent(),
                characterSelector.GetCurrent()
            );
        }
    }

    private void SelectNextProfile()
    {
        // Profile changes are reported with the current team and the newly selected profile.
        if (profileSelector.OnClickNext())
        {
            mainPanel.ModifyProfile(
                teamSelector.GetCurrent(),
                profileSelector.GetCurrent()
            );
        }
    }

    private void SelectPrevProfile()
    {
        if (profileSelector.OnClickPrev())
        {
            mainPanel.ModifyProfile(
                teamSelector.GetCurrent(),
                profileSelector.GetCurrent()
            );
        }
    }

    private void SelectNextTeam()
    {
        // A team change reports only the new colour. The character selector's team is updated
        // elsewhere through SetPlayerTeam.
        if (teamSelector.OnClickNext())
        {
            mainPanel.ModifyTeam(teamSelector.GetCurrent());
        }
    }

    private void SelectPrevTeam()
    {
        if (teamSelector.OnClickPrev())
        {
            mainPanel.ModifyTeam(teamSelector.GetCurrent());
        }
    }
}
