/*
 * Drives one player's panel on the team-select screen as a two-position cursor navigator.
 * Initialize binds the panel to a controller's player, shows the device icon and label, and starts
 * the player with no team; until then the panel's GameObject stays inactive. At the Controller
 * position, left and right step the player between the left team, no team and the right team,
 * sliding named easing targets and blocking input until a slide calls back. At the Common
 * position, and for accept and cancel, input goes to the canvas controller, which also decides
 * when the cursor may cross between the two positions.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class TeamSelect_InputController : UINavigator<TeamSelect_InputController.CursorPosition>
{
    /// <summary>
    /// Default aliases Controller, so both have the value 0.
    /// </summary>
    public enum CursorPosition
    {
        Default = Controller,
        Controller = 0,
        Common = 1,
    }
    
    
    public TeamSelect_CanvasController canvasController;
    public TeamSelect_AvailableControllers availableControllers;

	public TeamInputSetup teamInputSetup;

	public Image controllerImage;
	public Text controllerText;
	public Text playerText;

	public Sprite gamepadImage;
	public Sprite keyboardArrowsImage;
	public Sprite keyboardWASDImage;

	public Color selectedColor;
	public Color unselectedColor;

	public AdvancedButton backButton;
	public AdvancedButton confirmButton;

	/// <summary>
	/// Its targets are the sliding parts: ResetPosition puts back the first one, and moves find the
	/// others by GameObject name.
	/// </summary>
	MultiEasingController easingController;
	/// <summary>
	/// Team colors that the left and right moves lead to, set by SetAvailableTeams.
	/// </summary>
	TeamColor leftTeam;
	TeamColor rightTeam;

	protected override void Awake()
	{
	    base.Awake();
	    InitializeNavigator(CursorPosition.Default);
		
		teamInputSetup = new TeamInputSetup();
		
		easingController = GetComponent<MultiEasingController>();
		
		// Deactivates the GameObject so the panel stays hidden until Initialize finds a player.
		SetState(ControllerState.Disabled);
	}

	protected override void Update()
	{
        base.Update();
    }
	
	// PUBLIC
	public void Initialize(int inputIdx, Controller controller, TeamColor leftTeam, TeamColor rightTeam)
	{
		player = InputUtils.GetPlayerByController(controller);

		// With no player the panel stays inactive and nothing else is set up.
		if (player == null) return;
		
		SetState(ControllerState.Enabled);
		
		ControllerType type = controller.type;
		int id = controller.id;
		
		switch(type) {
			case ControllerType.Keyboard:
				controllerImage.sprite = keyboardWASDImage;
				controllerText.text = "Keyboard WASD";
				SetSelectedColor();
				break;

			// A controller of type Mouse is shown as the arrow-key keyboard layout.
			case ControllerType.Mouse:
				controllerImage.sprite = keyboardArrowsImage;
				controllerText.text = "Keyboard Arrows";
				SetSelectedColor();
				break;

			case ControllerType.Joystick:
				controllerImage.sprite = gamepadImage;
				// The label is one-based, e.g. joystick id 0 shows "Gamepad 1".
				controllerText.text = "Gamepad " + (id + 1);
				SetSelectedColor();
				break;
		}
		
		InputSetup inputSetup = new InputSetup();
		inputSetup.type = type;
		inputSetup.playerId = player.id;
		
		// inputIdx is cast to PlayerNumber, and the enum name becomes the player label.
		PlayerNumber playerNumber = (PlayerNumber)inputIdx;
		playerText.text = playerNumber.ToString();

		teamInputSetup.Initialize(inputSetup, playerNumber, TeamColor.None);
		
		SetAvailableTeams(leftTeam, rightTeam);
		
		ResetPosition();
	}

	public void ResetPosition()
	{
		EasingController[] targets = easingController.targets;
			
		teamInputSetup.teamColor = TeamColor.None;

		// Needs at least one easing target; the player's team is cleared and the first target is
		// put back to its component position.
		targets[0].TranslateToComponentPosition();
	}

	public void SetAvailableTeams(TeamColor leftTeam, TeamColor rightTeam)
	{
		this.leftTeam = leftTeam;
		this.rightTeam = rightTeam;
	}

	public void SetState(ControllerState state)
	{
		gameObject.SetActive(state == ControllerState.Enabled);
	}
    
    #region POSITIONS

    protected override bool IsAtPosition(CursorPosition moveToPosition)
    {
        return currPosition == moveToPosition;
    }
    #endregion
    
    #region MOVEMENT
    protected override void PositionDown()
    {
        // The cursor moves to Common only when canvasController.MovePositionDown returns true.
        if (IsAtPosition(CursorPosition.Controller))
            if(canvasController.MovePositionDown()) MovePositionTo(CursorPosition.Common);
    }

    protected override void PositionLeft()
    {
        if(IsAtPosition(CursorPosition.Controller))
        {
            // checkInputs is off while a slide runs, so presses during an animation are ignored.
            if(!checkInputs) return;
            
            if(teamInputSetup.teamColor == leftTeam) return;

            // From no team the target is the left team; from the right team it is no team, so one
            // press moves one step left. E.g. a player on the right team pressing left returns to
            // no team.
            TeamColor targetTeam = TeamColor.None;
			if(teamInputSetup.teamColor == TeamColor.None) targetTeam = leftTeam;
            
            // A full target team rejects the move with the not-allowed sound and leaves the player
            // where it is.
            if(availableControllers.IsTeamFull(targetTeam))
            {
                audioManager.PlayUI(Assets.ui.changeNotAllowed);
                return;
            }

            MoveToLeft(targetTeam);
        }
        else if (IsAtPosition(CursorPosition.Common))
        {
            canvasController.MovePositionLeft();
        }
    }
    
    protected override void PositionRight()
    {
        if(IsAtPosition(CursorPosition.Controller))
        {
            if(!checkInputs) return;
            
            if(teamInputSetup.teamColor == rightTeam) return;

            // Mirrors PositionLeft: from no team the target is the right team, and from the left
            // team it is no team.
            TeamColor targetTeam = TeamColor.None;
			if(teamInputSetup.teamColor == TeamColor.None) targetTeam = rightTeam;

			if(availableControllers.IsTeamFull(targetTeam))
            {
                audioManager.PlayUI(Assets.ui.changeNotAllowed);
                return;
            }

			MoveToRight(targetTeam);
		}
        else if (IsAtPosition(CursorPosition.Common))
        {
            canvasController.MovePositionRight();
        }
    }

    protected override void AcceptPressed()
    {
        canvasController.AcceptPressed();
    }

    protected override void AcceptHold()
    {
        canvasController.OnClickNext();
    }

    protected override void CancelHold()
    {
        canvasController.OnClickBack();
    }
    
    protected override void PositionUp()
    {
        // The cursor returns to Controller only when canvasController.MovePositionUp returns true.
        if (IsAtPosition(CursorPosition.Common))
            if(canvasController.MovePositionUp()) MovePositionTo(CursorPosition.Controller);
    }
    
    protected override void UpdateUI()
    {
        // The controller texts are highlighted only while the cursor is on the Controller
        // position.
        switch (currPosition)
        {
            case CursorPosition.Controller:
                SetSelectedColor();
                break;
            case CursorPosition.Common:
                SetUnselectedColor();
                break;
        }
    }

	#endregion
	
	void MoveToLeft(TeamColor target)
	{
		EasingController target2 = null;
		EasingController[] targets = easingController.targets;

	    // Input stays off until a started slide invokes its EnableInputChecking callback.
	    DisableInputChecking();
	    
		for (int i = 0; i < targets.Length; i++)
		{
			target2 = targets[i];
			
			// Leaving no team slides the LeftTeam target out of its component position; leaving
			// the right team slides the RightTeam target back to it. Both tests read the old team,
			// so the assignment below must come after the loop.
			if(teamInputSetup.teamColor == TeamColor.None && target2.name == "LeftTeam")
			{
			    audioManager.PlayUI(Assets.ui.transitionIn);
				target2.MoveFromComponentPosition(EnableInputChecking);
			}
			if(teamInputSetup.teamColor == rightTeam && target2.name == "RightTeam")
			{
			    audioManager.PlayUI(Assets.ui.transitionOut);
                target2.MoveToComponentPosition(EnableInputChecking);
			}
		}

		teamInputSetup.teamColor = target;
		
	}

	void MoveToRight(TeamColor target)
	{
		EasingController target2 = null;
		EasingController[] targets = easingController.targets;
		
        DisableInputChecking();
		
		for (int i = 0; i < targets.Length; i++)
		{
			target2 = targets[i];
			
			// Mirror of MoveToLeft with the RightTeam and LeftTeam targets swapped.
			if(teamInputSetup.teamColor == TeamColor.None && target2.name == "RightTeam")
			{
			    audioManager.PlayUI(Assets.ui.transitionIn);
				target2.MoveFromComponentPosition(EnableInputChecking);
			}
			if(teamInputSetup.teamColor == leftTeam && target2.name == "LeftTeam")
			{
			    audioManager.PlayUI(Assets.ui.transitionOut);
                target2.MoveToComponentPosition(EnableInputChecking);
			}
		}

		teamInputSetup.teamColor = target;
	}

	void SetSelectedColor()
	{
		controllerImage.color = selectedColor;
		controllerText.color = selectedColor;
		playerText.color = selectedColor;
	}

	void SetUnselectedColor()
	{
		controllerImage.color = unselectedColor;
		controllerText.color = unselectedColor;
		playerText.color = unselectedColor;
	}
}
