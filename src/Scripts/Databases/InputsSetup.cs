/*
 * Holds the configured inputs and returns one by player id, or the first few in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputsSetup : MonoBehaviour 
{
	// VARIABLES ---------------------------------
	public List<InputSetup> inputs;


	// METHODS ----------------------------
	internal InputSetup GetInputSetup (int playerId)
	{
		// Returns the first input with the id. An unmatched id falls back to inputs[0] rather than
		// null, and an empty list then throws ArgumentOutOfRangeException.
		for (int idx = 0; idx < inputs.Count; idx++) 
		{
			if (inputs[idx].playerId == playerId)
			{
				return inputs[idx];
			}
		}
		
		return inputs[0];
	}

	internal List<InputSetup> GetXValidInputs (int numOfInputs)
	{
		List<InputSetup> result = new List<InputSetup>();
		
		// Takes the first numOfInputs entries as they are. A count larger than the list throws,
		// and zero or a negative count gives an empty list.
		for (int idx = 0; idx < numOfInputs; idx++) 
		{
			result.Add(inputs[idx]);
		}

		return result;
	}
}
