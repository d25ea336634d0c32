/*
 * Owns the level list and offers lookups by type, changes to the unlock and selectable flags, and
 * a localized list of selectable levels. Each lookup scans in order and acts on the first level
 * with a matching type. Reading selectable needs GameManager.instance's TextManager and rewrites
 * each listed level's description.
 */
using System.Collections.Generic;
using UnityEngine;


public class LevelsSetup : MonoBehaviour
{
	// VARIABLES ------------------------------
	public List<LevelSetup> levels;
	

	// PROPERTIES ------------------------
	public List<LevelSetup> selectable { get { return GetSelectable(); } }


	// METHODS -------------------------------------
	private List<LevelSetup> GetSelectable ()
	{
		// A new list is built on each read, holding only selectable levels in list order.
		List<LevelSetup> result = new List<LevelSetup> ();
		TextManager text = GameManager.instance.textManager;

		for (int idx = 0; idx < levels.Count; idx++) 
		{
			LevelSetup level = levels [idx];
			if (level.selectable) 
			{
				// Overwrites the serialized description on the shared LevelSetup, so every holder
				// sees the localized text.
				level.description = text.GetText(level.descriptionTextId);
				result.Add (level);
			}
		}

		return result;
	}
	
	/// <summary>
	/// Returns null when no level has the type.
	/// </summary>
	public LevelSetup GetLevelSetup(SelectableLevelType type)
	{
		for (int levelIndx = 0; levelIndx < levels.Count; levelIndx++) 
		{
			LevelSetup level = levels [levelIndx];
			if (level.type == type) 
			{
				return level;
			}
		}
		return null;
	}

	internal bool IsUnlocked(SelectableLevelType type)
	{
		// An unknown type reads as locked.
		for (int levelIndx = 0; levelIndx < levels.Count; levelIndx++) 
		{
			LevelSetup level = levels [levelIndx];
			if (level.type == type) 
			{
				return level.unlocked;
			}
		}
		return false;
	}

	internal void SetSelectable(SelectableLevelType type)
	{
		for (int levelIndx = 0; levelIndx < levels.Count; levelIndx++) 
		{
			LevelSetup level = levels [levelIndx];
			if (level.type == type) 
			{
				level.selectable = true;
				break;
			}
		}
	}

	/// <summary>
	/// Only ever sets the flag to true, and only on the first matching level.
	/// </summary>
	internal void Unlock(SelectableLevelType type)
	{
		for (int levelIndx = 0; levelIndx < levels.Count; levelIndx++) 
		{
			LevelSetup level = levels [levelIndx];
			if (level.type == type) 
			{
				level.unlocked = true;
				break;
			}
		}
	}
}
