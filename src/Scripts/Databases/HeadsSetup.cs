/*
 * Owns the head list and offers lookups by name or type, changes to the unlock and selectable
 * flags, and a localized list of selectable heads. Each method scans in list order and acts on the
 * first match. Reading selectable writes text into the heads through GameManager's TextManager, so
 * GameManager.instance must be available at that point.
 */
using UnityEngine;
using System.Collections.Generic;


public class HeadsSetup : MonoBehaviour 
{
	// VARIABLES ---------------------------------
	public List<HeadSetup> heads;

	
	// PROPERTIES --------------------------------
	public List<HeadSetup> selectable { get { return GetSelectable(); } }
	
	
	// METHODS ----------------------------
	internal HeadSetup GetHeadSetup (string name)
	{
		// The name comparison is ordinal and case-sensitive; the method returns null when no head
		// matches.
		for (int headIndx = 0; headIndx < heads.Count; headIndx++) 
		{
			HeadSetup head = heads [headIndx];
			if (head.name == name) 
			{
				return head;
			}
		}

		return null;
	}

	internal HeadSetup GetHeadSetup(HeadType type)
	{
		for (int headIndx = 0; headIndx < heads.Count; headIndx++) 
		{
			HeadSetup head = heads [headIndx];
			if (head.type == type) 
			{
				return head;
			}
		}
		
		return null;
	}

	internal bool IsUnlocked (HeadType type)
	{
		// An unknown type reads as locked (false), even though a new HeadSetup defaults to
		// unlocked.
		for (int headIndx = 0; headIndx < heads.Count; headIndx++) 
		{
			HeadSetup head = heads [headIndx];
			if (head.type == type) 
			{
				return head.unlocked;
			}
		}
		return false;
	}

	internal void SetSelectable (HeadType type)
	{
		for (int headIndx = 0; headIndx < heads.Count; headIndx++) 
		{
			HeadSetup head = heads [headIndx];
			if (head.type == type) 
			{
				head.selectable = true;
				break;
			}
		}
	}

	/// <summary>
	/// Only ever sets the flag to true, and only on the first matching head.
	/// </summary>
	internal void Unlock (HeadType type)
	{
		for (int headIndx = 0; headIndx < heads.Count; headIndx++) 
		{
			HeadSetup head = heads [headIndx];
			if (head.type == type) 
			{
				head.unlocked = true;
				break;
			}
		}
	}

	private List<HeadSetup> GetSelectable ()
	{
		List<HeadSetup> result = new List<HeadSetup>();
		// Requires GameManager.instance to be set whenever selectable is read.
		TextManager text 	= GameManager.instance.textManager;

		for (int headIndx = 0; headIndx < heads.Count; headIndx++) 
		{
			HeadSetup head = heads [headIndx];
			if (head.selectable)
			{
				// Writes into the shared HeadSetup objects, so every holder of a head sees the
				// refreshed text, not only this list.
				head.description 	= text.GetHeadDescription (head);
				head.localizedName 	= text.GetHeadName (head);
				result.Add(head);
			}
		}
		
		return result;
	}
}
