/*
 * Serializable data for one selectable level: type, difficulty, text ids, default head,
 * level-select and loading images, navigation index, and flags for default, selectable and
 * unlocked. It also holds the intro cutscene, ceiling settings, the CTH bases prefab and spawn
 * data for three modes. LevelsSetup reads and changes the flags and overwrites description.
 */
using UnityEngine;
using System;


#region Enums
#endregion


[Serializable]
public class LevelSetup
{
	// VARIABLES ------------------
	public string 			name;
	
	public SelectableLevelType 	type;
	public LevelDifficulty		difficulty;

	[Tooltip("Name of the Level")]
	public string 			nameTextId;
	/// <summary>
	/// Although this is serialized, LevelsSetup replaces it with the text for descriptionTextId
	/// whenever a selectable level is listed.
	/// </summary>
	[Tooltip("Name and Location of the Level in the format Name, Location")]
	public string 			description;
	[Tooltip("Text id for the Level description text")]
	public string 			descriptionTextId;

	[Tooltip("Default level head")]
	public HeadType 		defaultHead;


	[Tooltip("Polaroid shown in the Level Select screen")]
	public Material 		pictureMaterial;
	[Tooltip("Sprite used as background in the Loading canvas")]
	public Sprite			loadLevelSprite;

	[Tooltip("Used to navigate through Levels in Level Select screen")]
	public int 				locationIndex;

	[Tooltip("The level will be the default level in LevelSelect.")]
	public bool 			defaultInMap 		= false;

	[Tooltip("The level will show/not show in the character selection screen.")]
	public bool 			selectable 			= true;
	/// <summary>
	/// LevelsSetup.Unlock only ever sets this to true; LevelsSetup.IsUnlocked returns false for a
	/// type with no entry at all.
	/// </summary>
	[Tooltip("The level has been unlocked or not")]
	public bool 			unlocked 			= true;

	[Tooltip("Cutscene displayed on level start.")]
	public GameObject		introCutscenePrefab;

	public float           ceilingY            = 15.0f;

	
	[Header("World Props")]
	[Tooltip("The bases used for CTH.")]
	public GameObject 		basesPrefab;

	public SpawnDataProfile CTHSpawnData;
	public SpawnDataProfile KOHSpawnData;
	public SpawnDataProfile FFASpawnData;
	public bool             hasCeiling;
}
