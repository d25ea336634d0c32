/*
 * Holds the character list and answers lookups by character type. Each lookup scans the list in
 * order and uses the first match, so later entries with the same type are ignored. Each read of
 * the selectable property builds a new list.
 */
using UnityEngine;
using System.Collections.Generic;


public class CharactersSetup : MonoBehaviour 
{
	// VARIABLES ---------------------------------
	public List<CharacterSetup> characters;

	
	// PROPERTIES --------------------------------
	public List<CharacterSetup> selectable { get { return GetSelectable(); } }

	
	// METHODS ----------------------------
	internal CharacterSetup GetCharacterSetup (CharacterType characterType)
	{
		// Stays null if no character has the requested type, so callers get null rather than an
		// exception.
		CharacterSetup tmp = null;
		CharacterSetup result = null;

		// Search for required character type
		for (int charIndx = 0; charIndx < characters.Count; charIndx++) 
		{
			tmp = characters [charIndx];
			if (tmp.type == characterType) 
			{
				result = tmp;
				break;
			}
		}
		
		return result;
	}

	internal void SetSelectable (CharacterType type)
	{
		// Marks only the first character with the type and does nothing if none matches; nothing
		// here clears the flag.
		for (int charIndx = 0; charIndx < characters.Count; charIndx++) 
		{
			CharacterSetup character = characters [charIndx];
			if (character.type == type) 
			{
				character.selectable = true;
				break;
			}
		}
	}

	private List<CharacterSetup> GetSelectable ()
	{
		// The list is new on each call, so callers can change it without touching characters, but
		// its elements are the same CharacterSetup objects.
		List<CharacterSetup> result = new List<CharacterSetup>();
		CharacterSetup character 	= null;

		for (int idx = 0; idx < characters.Count; idx++) 
		{
			character = characters [idx];
			if (character.selectable)
			{
				result.Add(character);
			}
		}

		return result;
	}
}
