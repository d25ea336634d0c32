/*
 * Serializable description of one player: player type, number, name, chosen character, team,
 * input, AI behaviour and AI level. Instances can be built empty, copied from another setup, or
 * filled from explicit values.
 */
using System;
using UnityEngine;


#region Enums
#endregion


[Serializable]
public class PlayerSetup
{
	// VARIABLES -----------------------
	public AIBehaviour 		aiBehaviour;
	public PlayerType 		playerType;
	public PlayerNumber 	playerNumber;
	public string 			playerName;
	public CharacterSetup 	characterSetup;
	public TeamSetup		teamSetup;
	public InputSetup 		inputSetup;
	public AILevel 			aiLevel = AILevel.None;


	// CONSTRUCTORS ------------------
	public PlayerSetup () { }

	/// <summary>
	/// The copy is shallow: characterSetup, teamSetup and inputSetup are classes, so both setups
	/// share those objects, and a change made to the team through one is seen through the other. A
	/// null argument throws NullReferenceException.
	/// </summary>
	public PlayerSetup (PlayerSetup setup)
	{
		playerType 			= setup.playerType;
		playerNumber 		= setup.playerNumber;
		playerName 			= setup.playerName;
		characterSetup 		= setup.characterSetup;
		inputSetup 			= setup.inputSetup;
		teamSetup 			= setup.teamSetup;
		aiBehaviour 		= setup.aiBehaviour;
		aiLevel 			= setup.aiLevel;
	}
	
	/// <summary>
	/// Callers can leave out the two AI arguments; both then default to None.
	/// </summary>
	public PlayerSetup (PlayerType playerType, PlayerNumber playerNumber, string playerName, 
	                    CharacterSetup characterSetup, InputSetup inputSetup, TeamSetup teamSetup, 
	                    AIBehaviour aiBehaviour = AIBehaviour.None, AILevel aiLevel = AILevel.None)
	{
		this.playerType = playerType;
		this.playerName = playerName;
		this.playerNumber = playerNumber;
		this.characterSetup = characterSetup;
		this.inputSetup = inputSetup;
		this.teamSetup = teamSetup;
		this.aiBehaviour = aiBehaviour;
		this.aiLevel = aiLevel;
	}
}
