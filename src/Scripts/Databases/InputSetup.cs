/*
 * Serializable input data. InputTextMessages holds three message strings. InputSetup ties an input
 * name to a ControllerType and a player id, and InputsSetup looks it up by that id.
 */
using System;
using Rewired;
using UnityEngine;


#region Enums
#endregion


#region Messages
[Serializable]
public class InputTextMessages
{
	public string cardDeployed;
	public string cardCollapsed;
	public string cardCollapsedEnoughTeams;
}
#endregion


[Serializable]
public class InputSetup
{
	// VARIABLES -------------------
	public string inputName;
	public ControllerType type;
	public int playerId;
}
