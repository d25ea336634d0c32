/*
 * Serializable pairing of a model prefab with the player type it is spawned for.
 */
using System;
using UnityEngine;


#region Enums
#endregion


[Serializable]
public class SpawnModelSetup 
{
	public GameObject model;
	public PlayerType spawnType;
}
