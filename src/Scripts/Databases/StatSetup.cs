/*
 * Serializable pairing of a stat type with the text id of its title.
 */
using System;
using UnityEngine;


#region Enums
#endregion


[Serializable]
public class StatSetup  
{
	// VARIABLES ------------------
	public StatType type;
	
	public string titleTxtId;
}
