using System;
using System.Collections.Generic;
using UnityEngine;

// Additional setup parameters for the match
// Careful: Uses a data structure to save data that can't be serialized!
[Serializable]
public class MatchSetup
{
	// VARIABLES -----------------------------
	public int 				winScore = 5;


	// PROPERTIES ----------------------------
	private List<PlayerSetup> playerSetups;

}
