/*
 * Serializable data for one playable character: its model prefab, icon sprites, selection sounds
 * and a palette of cloth colors. GetClothColor picks a team's base color from that palette.
 * GetSlideEffect also uses the player's slot within the team to choose among three shades. Both
 * fall back to white for any team color without a case.
 */
using System;
using UnityEngine;


[Serializable]
public class CharacterTextures
{
	public Sprite profile;
	public Sprite profileStraight;
	public Sprite resultHappy;
	public Sprite resultsFaceHappy;
	public Sprite resultSad;
	public Sprite resultsFaceSad;
}


#region ClothColors
[Serializable]
public class ClothColors
{
	/// <summary>
	/// Each field starts from a Unity built-in color converted to Color32, so a team's three shades
	/// are identical until they are set in the Inspector.
	/// </summary>
	public Color32 red 		= Color.red;
	public Color32 red2 	= Color.red;
	public Color32 red3 	= Color.red;
	public Color32 blue 	= Color.blue;
	public Color32 blue2 	= Color.blue;
	public Color32 blue3 	= Color.blue;
	public Color32 green 	= Color.green;
	public Color32 green2 	= Color.green;
	public Color32 green3 	= Color.green;
	public Color32 yellow 	= Color.yellow;
	public Color32 yellow2 	= Color.yellow;
	public Color32 yellow3 	= Color.yellow;
	public Color32 white 	= Color.white;
}
#endregion


[Serializable]
public class CharacterSetup
{
	// VARIABLES --------------------------
	public string name;
	/// <summary>
	/// CharactersSetup.selectable lists only characters with this flag set;
	/// CharactersSetup.SetSelectable turns it on and never off.
	/// </summary>
	public bool selectable = true;
	public CharacterType type;
	public GameObject modelPrefab;
	public ClothColors clothColors;
	public int clothMaterialIndex;
	public CharacterTextures icons;

	// Sounds
	public AudioClipProfile selectPlayer;
	public AudioClipProfile unselectPlayer;


	// METHODS ----------------------------
	public Color32 GetClothColor (TeamColor teamType)
	{
		// White is the result for any TeamColor without a case, such as TeamColor.None.
		Color32 clothColor = clothColors.white;

		switch (teamType)
		{
		case TeamColor.Red:
			clothColor = clothColors.red;
			break;
		case TeamColor.Blue:
			clothColor = clothColors.blue;
			break;
		case TeamColor.Green:
			clothColor = clothColors.green;
			break;
		case TeamColor.Yellow:
			clothColor = clothColors.yellow;
			break;
		}

		return clothColor;
	}

	public Color32 GetSlideEffect (TeamColor teamColor, int playerTeamIndex)
	{
		Color32 colorEffect = clothColors.white;

		switch (teamColor)
		{
		case TeamColor.Red:
			// Slot 0 gets the base shade and slot 1 the second shade. Any other index, including 2
			// and above or a negative value, gets the third: Red with index 4 gives red3.
			if (playerTeamIndex == 0)
				colorEffect = clothColors.red;
			else if (playerTeamIndex == 1)
				colorEffect = clothColors.red2;
			else
				colorEffect = clothColors.red3;
			break;
		case TeamColor.Blue:
			if (playerTeamIndex == 0)
				colorEffect = clothColors.blue;
			else if (playerTeamIndex == 1)
				colorEffect = clothColors.blue2;
			else
				colorEffect = clothColors.blue3;
			break;
		case TeamColor.Green:
			if (playerTeamIndex == 0)
				colorEffect = clothColors.green;
			else if (playerTeamIndex == 1)
				colorEffect = clothColors.green2;
			else
				colorEffect = clothColors.green3;
			break;
		case TeamColor.Yellow:
			if (playerTeamIndex == 0)
				colorEffect = clothColors.yellow;
			else if (playerTeamIndex == 1)
				colorEffect = clothColors.yellow2;
			else
				colorEffect = clothColors.yellow3;
			break;
		default:
			break;
		}

		return colorEffect;
	}
}
