/*
 * Holds the item array and returns a setup by type, or one chosen at random.
 */
using System;
using UnityEngine;


public class ItemsSetup : MonoBehaviour   
{
	// VARIABLES -------------------
	public ItemSetup[] items;


	// METHODS ---------------------
	internal ItemSetup GetItemSetup(ItemType type)
	{
		// Returns the first item with the type, or null when none matches.
		for (int i = 0; i < items.Length; i++)
		{
			ItemSetup itemSetup = items[i];
			if(itemSetup.itemType == type)
			{
				return itemSetup;
			}
		}
		return null;
	}

	internal ItemSetup GetRandomItemSetup ()
	{
		// The integer Random.Range excludes its upper bound, so each index from 0 to Length-1 is
		// equally likely. An empty array throws IndexOutOfRangeException.
		return items[UnityEngine.Random.Range (0, items.Length)];
	}
}
