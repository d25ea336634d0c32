/*
 * Holds the match type list and returns the setup for a requested type.
 */
using System.Collections.Generic;
using UnityEngine;


public class MatchTypesSetup : MonoBehaviour 
{
	// VARIABLES ------------------------------
	public List<MatchTypeSetup> matchTypes;


	// METHODS -------------------------------------
	internal MatchTypeSetup GetMatchTypeSetup(MatchType matchType)
	{
		MatchTypeSetup tmp = null;
		MatchTypeSetup result = null;
		
		// Search for required match type
		for (int charIndx = 0; charIndx < matchTypes.Count; charIndx++) 
		{
			tmp = matchTypes[charIndx];
			if (tmp.type == matchType) 
			{
				result = tmp;
				break;
			}
		}
		
		return result;
	}
}
