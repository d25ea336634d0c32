/*
 * Serializable data linking a match type to its match controller prefab and two HUD prefabs;
 * MatchTypesSetup looks it up by type.
 */
using System;
using UnityEngine;


#region Enums
#endregion


[Serializable]
public class MatchTypeSetup 
{
	// VARIABLES -----------------
	public string 				name;

	public MatchType			type;

	public GameObject 			matchControllerPrefab;
	public GameObject 			hudPrefab;
	public GameObject 			hud2Prefab;
}
