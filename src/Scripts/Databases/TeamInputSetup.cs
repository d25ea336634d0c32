/*
 * Pairs an input setup with a player number and a team color, which is None when omitted. The
 * inputSetup auto-property is not serialized by Unity and has a private setter, so Initialize is
 * the only way to set it.
 */
using System;
using UnityEngine;


[Serializable]
public class TeamInputSetup
{
	// PROPERTIES -------------------------
	public InputSetup 		inputSetup 		{ get; private set; }
	
	
	// VARIABLES --------------------------
	public PlayerNumber 	playerNumber;
	public TeamColor 		teamColor 		= TeamColor.None;


	// METHODS ----------------------------
	public void Initialize (InputSetup inputSetup, PlayerNumber playerNumber, TeamColor teamColor = TeamColor.None)
	{
		// Replaces all three values together, so calling Initialize again without a team color
		// resets it to None.
		this.inputSetup 	= inputSetup;
		this.playerNumber 	= playerNumber;
		this.teamColor 		= teamColor;
	}
}
