/*
 * Serializable data for one item: pickup and executed prefabs, charge and explode timings, family
 * and concrete type, spawn count, refill time, and a separate cap on held items for each match
 * type. GetMaxItemsToHold reads MatchSettings.instance at call time and picks the cap for the
 * current match type.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemSetup
{
	// VARIABLES ------------------------
	public string 					name;

	[Tooltip("Prefab used in the spawn to represent a collectible item")]
	public GameObject 				itemModel;
	[Tooltip("Prefab used for the item once it's executed")]
	public GameObject 				projectileModel;

	public bool 					recoverOnDeath;
	public bool 					activateOnDeathArea;

	[Header("Times if it does not activate on contact")]
	public float 					chargeTime;
	public float 					timeToWaitBeforeExplode;


	[Tooltip ("Family of this item (throwable, executable...)")]
	public ItemFamilyType			familyType 			= ItemFamilyType.None;
	[Tooltip ("Item concrete type")]
	public ItemType					itemType			= ItemType.None;

	public int 						numItemsPerSpawn 	= 1;

	/// <summary>
	/// One cap per match type; GetMaxItemsToHold picks among them.
	/// </summary>
	public int 						maxItemsToHoldInCTH	= 1;
	public int 						maxItemsToHoldInKOH	= 1;
	public int 						maxItemsToHoldInLMS	= 1;
	public int 						maxItemsToHoldInHHS	= 1;
	public int 						maxItemsToHoldInTRI = 1;


	public float 					refillTime 	= 5.0f;


	// METHODS ------------------------
	internal int GetMaxItemsToHold ()
	{
		// Starts at 0, so any match type without a case gets a cap of zero; with TRI, for example,
		// the result is maxItemsToHoldInTRI.
		int i = 0;
		switch(MatchSettings.instance.matchType)
		{
		case MatchType.CTH:
			i = maxItemsToHoldInCTH;
			break;
		case MatchType.KOH:
			i = maxItemsToHoldInKOH;
			break;
		case MatchType.HHS:
			i = maxItemsToHoldInHHS;
			break;
		case MatchType.LMS:
			i = maxItemsToHoldInLMS;
			break;
		case MatchType.TRI:
			i = maxItemsToHoldInTRI;
			break;
		}
		return i;
	}
}
