/*
 * Holds the spawn model list and returns the entry for a player type.
 */
using System.Collections.Generic;
using UnityEngine;


public class SpawnModelsSetup : MonoBehaviour 
{
	// VARIABLES -----------------
	public List<SpawnModelSetup> spawnModels;


	// METHODS -------------------
	public SpawnModelSetup GetSpawnModelSetup(PlayerType playerType)
	{
		SpawnModelSetup tmp = null;
		SpawnModelSetup result = null;
		
		// Search for required spawn type
		for (int spawnIndx = 0; spawnIndx < spawnModels.Count; spawnIndx++) 
		{
			tmp = spawnModels[spawnIndx];
			if (tmp.spawnType == playerType) 
			{
				result = tmp;
				break;
			}
		}
		
		return result;
	}
}
