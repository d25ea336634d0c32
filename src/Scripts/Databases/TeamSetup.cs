/*
 * Serializable team data: name, color, the match types the team is offered in, player slot count,
 * per-slot effect prefabs and spawn colors, UI colors and results sprites. TeamColors and
 * ColoredEffects wrap lists. The TeamSetup getters pass a player slot straight to the matching
 * wrapper, which indexes its list without any check.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


[Serializable]
public class UIColors
{
	public Color32 normal;
	public Color32 disabled;
	public Color32 selected;


	/// <summary>
	/// The parameter order (normal, selected, disabled) differs from the field order: new
	/// UIColors(a, b, c) gives selected b and disabled c.
	/// </summary>
	public UIColors (Color32 normal, Color32 selected, Color32 disabled)
	{
		this.normal 	= normal;
		this.disabled 	= disabled;
		this.selected 	= selected;
	}
}

[Serializable]
public class ColoredEffects
{
	public List<GameObject> coloredEffectPrefabs;

	public GameObject Get(int index)
	{
		// The index is not checked, so an index outside the list throws
		// ArgumentOutOfRangeException.
		return coloredEffectPrefabs[index];
	}
}

[Serializable]
public class TeamColors
{
	public List<Color> teamColors;

	public Color Get(int index)
	{
		// The index is used directly; it must be below teamColors.Count or the call throws.
		return teamColors [index];
	}
}

[Serializable]
public class TeamSetup
{
	// VARIABLES --------------------------
	[Tooltip("Team name.")]
	public string 		name;
	public TeamColor 	teamColor;
	[Tooltip("Color used for the players equipment")]
	public Color32 		color;
	[Tooltip("The team will show/not show in the character selection screen.")]
	public MatchType[] 	selectable;
	[Tooltip("Maximum number of players in the team.")]
	public int 			playerSlots	= 2;

	[Header("Effects")]
	public TeamColors		spawnColors;
	public ColoredEffects	bloodFountainEffects;
	public ColoredEffects	bloodPuddleEffects;
	public ColoredEffects	slideBodyEffects;
	public ColoredEffects	slideWeaponEffects;
	public ColoredEffects	dodgeEffects;
	[Tooltip("Color used by the team in the UI elements")]
	public UIColors 	uiColors;

	public Sprite		resultsBackground;
	[Tooltip("Ribbons used by the team in the results screen")]
	public Sprite[]		resultsRibbons;

	// METHODS ------------------
	public bool IsSelectable (MatchType matchType) 
	{
		// Returns true if the match type appears anywhere in selectable; an empty array makes the
		// team unavailable for every type.
		bool result = false;
		for (int index = 0; index < selectable.Length; ++index) 
		{
			if (selectable[index] == matchType) 
			{
				result = true;
				break;
			}
		}

		return result;
	}

	internal Color GetSpawnColor(int slot)
	{
		// The slot indexes the list directly, so slot 1 reads the second spawn color.
		return spawnColors.Get (slot);
	}

	internal GameObject GetBloodPuddleEffect(int slot)
	{
		return bloodPuddleEffects.Get (slot);
	}
	
	internal GameObject GetBloodFountainEffect(int slot)
	{
		return bloodFountainEffects.Get (slot);
	}

	internal GameObject GetSlideBodyEffect(int slot)
	{
		return slideBodyEffects.Get (slot);
	}
	
	internal GameObject GetSlideSwordEffect(int slot)
	{
		return slideWeaponEffects.Get (slot);
	}
	
	internal GameObject GetDodgeEffect(int slot)
	{
		return dodgeEffects.Get (slot);
	}
}
