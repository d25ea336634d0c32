/*
 * Serializable choice of which of seven items the spawner may produce, plus a spawn frequency. The
 * per-item flags hold the actual choice, and all and none summarise them. SetItem, ToggleItem and
 * Initialize recompute the summaries through MantainConditions after each change, while ClearAll
 * and SetAll set them directly. An item type without a case changes no flag but still triggers the
 * recompute.
 */
using System;

[Serializable]
public class ItemSpawnerConfig
{
	// PROPERTIES ------------------
	public bool 				none 		= false;
	public bool 				all 		= false;

	public bool 				agyo 		= false;
	public bool 				bastet 		= false;
	public bool 				namazu 		= false;
	public bool 				pie 		= false;
	public bool 				skadi 		= false;
	public bool 				tezca 		= false;
	public bool 				zeus 		= false;

	public SpawnFrequency		frequency 	= SpawnFrequency.Medium;


	
	// METHODS ---------------------
	public void ClearAll ()
	{
		all = false;
		// Sets the summaries directly, to match every item flag being false.
		none = true;

		agyo = false;
		bastet = false;
		namazu = false;
		pie = false;
		skadi = false;
		tezca = false;
		zeus = false;
	}

	public void SetAll ()
	{
		all = true;
		none = false;

		agyo = true;
		bastet = true;
		namazu = true;
		pie = true;
		skadi = true;
		tezca = true;
		zeus = true;
	}

	/// <summary>
	/// Sets an explicit state, whereas ToggleItem flips the current one.
	/// </summary>
	public void SetItem (ItemType itemType, bool enable)
	{
		switch (itemType)
		{
		case ItemType.AgyoArtifact:
			agyo = enable;
			break;
		case ItemType.BastetArtifact:
			bastet = enable;
			break;
		case ItemType.NamazuArtifact:
			namazu = enable;
			break;
		case ItemType.Pie:
			pie = enable;
			break;
		case ItemType.SkadiArtifact:
			skadi = enable;
			break;
		case ItemType.TezcaArtifact:
			tezca = enable;
			break;
		case ItemType.ZeusArtifact:
			zeus = enable;
			break;
		default:
			break;
		}

		// Keeps all and none in step: enabling the last of the seven disabled items makes all
		// true, and disabling the only enabled one makes none true.
		MantainConditions ();
	}

	public void ToggleItem (ItemType itemType)
	{
		switch (itemType)
		{
		case ItemType.AgyoArtifact:
			agyo = !agyo;
			break;
		case ItemType.BastetArtifact:
			bastet = !bastet;
			break;
		case ItemType.NamazuArtifact:
			namazu = !namazu;
			break;
		case ItemType.Pie:
			pie = !pie;
			break;
		case ItemType.SkadiArtifact:
			skadi = !skadi;
			break;
		case ItemType.TezcaArtifact:
			tezca = !tezca;
			break;
		case ItemType.ZeusArtifact:
			zeus = !zeus;
			break;
		default:
			break;
		}

		MantainConditions ();
	}

	/// <summary>
	/// Copies frequency and the seven item flags but not the source's all and none. Those are
	/// recomputed, so any disagreement between the source's summaries and its flags is not carried
	/// over.
	/// </summary>
	internal void Initialize(ItemSpawnerConfig config)
	{
		this.frequency = config.frequency;

		this.agyo = config.agyo;
		this.bastet = config.bastet;
		this.namazu = config.namazu;
		this.pie = config.pie;
		this.skadi = config.skadi;
		this.tezca = config.tezca;
		this.zeus = config.zeus;

		MantainConditions();
	}

	private void MantainConditions ()
	{
		// With only pie enabled, both all and none are false; with all seven false, none is true.
		// These two lines can never make all and none true at once, since all needs every flag
		// true and none needs every flag false.
		all = 	agyo && bastet && namazu && pie && skadi && tezca && zeus;
		none = !(agyo || bastet || namazu || pie || skadi || tezca || zeus);
	}
}
