/*
 * Slider over the database's selectable characters, showing each one's straight profile icon; the
 * value is an index into that list.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterSelector : AdvancedSliderSelector
{
	private List<CharacterSetup> characters;

	protected override void Awake()
	{
		base.Awake();

		var characterManager = Database.instance.characters;
		characters = characterManager.selectable;

		maxValue = characters.Count - 1;
	}

	public override int GetNumOfElements()
	{
		return characters.Count;
	}

	public CharacterType GetCurrent() {
		int idx = (int)value;
		return characters[idx].type;
	}

	public void ResetSelector()
	{
		value = 0;
		UpdateUI();
	}

	public void SetCurrent(CharacterType type) {
		// The loop does not break, so with duplicate types the last match wins; an unknown type
		// keeps the current index.
		for (int i = 0; i < characters.Count; i++) {
			if(characters[i].type == type) {
				value = i;
			}
		}
		UpdateUI();
	}

	public override void UpdateUI()
	{
		base.UpdateUI();

		int idx = (int)value;
		image.sprite = characters[idx].icons.profileStraight;
	}
}
