/*
 * Holds the stat list and returns the first setup with a requested type.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatsSetup : MonoBehaviour 
{
	// VARIABLES ------------------------------
	public List<StatSetup> stats = new List<StatSetup>();
	

	// METHODS -------------------------------------
	internal StatSetup GetStatSetup(StatType statType)
	{
		StatSetup tmp = null;
		StatSetup result = null;
		
		// Search for required stat type
		for (int charIndx = 0; charIndx < stats.Count; charIndx++) 
		{
			tmp = stats[charIndx];
			if (tmp.type == statType) 
			{
				result = tmp;
				break;
			}
		}
		
		return result;
	}
}
