/*
 * Serializable data for one head: prefabs for the in-play object, the mounted form and the
 * projector, plus sprites for the HUD, the results, the off-screen icon and the sketches. It also
 * holds a localization id and the selectable and unlocked flags, which HeadsSetup reads and
 * changes.
 */
using System;
using UnityEngine;


[Serializable]
public class HeadSetup 
{
	// VARIABLES ---------------------------------------------
	public string name;
	public HeadType type;
	public GameObject objectPrefab;
	[Tooltip("Model that will be displayed in the base once the player scores a point.")]
	public GameObject mountedHeadPrefab;
	[Tooltip("Projector used for this head.")]
	public GameObject projectorPrefab;
	public Sprite hudSprite;
	public Sprite headResultsSprite;
	[Tooltip("Shown in the icon when head is out of screen.")]
	public Sprite oufOfBoundsSprite;
	[Tooltip("Text id for the Head description text")]
	public string localizationId;
	public Sprite sketchImage;
	public Sprite sketchLockedImage;
	[Tooltip("The head will show/not show in the character selection screen.")]
	public bool selectable = true;
	[Tooltip("The head has been unlocked or not")]
	public bool unlocked = true;

	// Helpers
	internal string description;
	internal string localizedName;
}
