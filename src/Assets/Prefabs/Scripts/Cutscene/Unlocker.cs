/*
 * Grants game content once progress counts reach the thresholds stored in the database's
 * unlockable setups. Awake caches the social bridge and trial manager from GameManager and hooks
 * CheckForNewUnlocks to the trial manager's MedalsRefreshed event, and OnDestroy removes that
 * hook. The CheckIfNew methods compare an old count with a new one, so only a threshold crossed by
 * that change is applied and shown on the unlock panel. CheckForNewUnlocks instead re-applies
 * every threshold already met and shows nothing. InitializeInstance must run before any crossing
 * reaches Unlock, because it fills the panel reference that Unlock uses.
 */
using UnityEngine;


public class Unlocker : MonoBehaviour 
{

	// VARIABLES ---------------------------------
	private SocialBridge socialBridge;
	private TrialManager trialManager;
	private UnlockPanelController unlockPanel;


	// UNITY METHODS -----------------------------
	void Awake () 
	{
		socialBridge = GameManager.instance.socialClient.socialBridge;
		trialManager = GameManager.instance.trialManager;
		// Every medals refresh now re-applies the met thresholds; the matching removal in
		// OnDestroy stops the trial manager from calling back into a destroyed component.
		trialManager.MedalsRefreshed += CheckForNewUnlocks;
	}

	void OnDestroy ()
	{
		trialManager.MedalsRefreshed -= CheckForNewUnlocks;
	}

	
	// METHODS -----------------------------------
	internal void InitializeInstance () 
	{
		// Finds an UnlockPanelController in the loaded scene; Unlock dereferences this field, so
		// it stays null until this runs.
		unlockPanel = FindObjectOfType<UnlockPanelController>();
	}
	
	/// <summary>
	/// Only Badb and Flag are mapped; any other head type returns null.
	/// </summary>
	internal UnlockableSetup GetHeadUnlockSetup (HeadType type)
	{
		UnlockableSetup setup = null;

		switch (type)
		{
		case HeadType.Badb:
			setup = Database.instance.GetUnlockableSetup(UnlockableType.Badb);
			break;
		case HeadType.Flag:
			setup = Database.instance.GetUnlockableSetup(UnlockableType.Flag);
			break;
		}

		return setup;
	}

	/// <summary>
	/// Only TowerOfTrials and Vulcano are mapped; any other level type returns null.
	/// </summary>
	internal UnlockableSetup GetLevelUnlockSetup (SelectableLevelType type)
	{
		UnlockableSetup setup = null;

		switch (type)
		{
		case SelectableLevelType.TowerOfTrials:
			setup = Database.instance.GetUnlockableSetup(UnlockableType.TowerLevel);
			break;
		case SelectableLevelType.Vulcano:
			setup = Database.instance.GetUnlockableSetup(UnlockableType.Vulcano);
			break;
		}

		return setup;
	}

	internal UnlockableSetup GetUnlockableSetup (UnlockableType unlockable)
	{
		return Database.instance.GetUnlockableSetup(unlockable);
	}

	internal bool IsUnlockedBadb (int cntGoldTrials)
	{
		UnlockableSetup setup 		= GetUnlockableSetup(UnlockableType.Badb);
		// The threshold is inclusive: with amountToUnlock 3, counts of 3 or more return true and 2
		// returns false. The setup is dereferenced without a check, so the database must hold one
		// for this type.
		bool isUnlocked 			= setup.amountToUnlock <= cntGoldTrials;
		return isUnlocked;
	}

	internal bool IsUnlockedMrAI (int cntGoldTrials)
	{
		UnlockableSetup setup 		= GetUnlockableSetup(UnlockableType.MrAI);
		bool isUnlocked 			= setup.amountToUnlock <= cntGoldTrials;
		return isUnlocked;
	}

	internal bool IsUnlockedFlag (int cntMatchesPlayed)
	{
		UnlockableSetup setup 		= GetUnlockableSetup(UnlockableType.Flag);
		bool isUnlocked 			= setup.amountToUnlock <= cntMatchesPlayed;
		return isUnlocked;
	}

	internal bool IsUnlockedTowerLevel (int cntGoldTrials)
	{
		UnlockableSetup setup 		= GetUnlockableSetup(UnlockableType.TowerLevel);
		bool isUnlocked 			= setup.amountToUnlock <= cntGoldTrials;
		return isUnlocked;
	}

	internal bool IsUnlockedTowerMedium (int cntGoldTrials)
	{
		UnlockableSetup setup 		= GetUnlockableSetup(UnlockableType.TowerMedium);
		bool isUnlocked 			= setup.amountToUnlock <= cntGoldTrials;
		return isUnlocked;
	}

	internal bool IsUnlockedVulcano (int cntMatchesPlayed)
	{
		UnlockableSetup setup 		= GetUnlockableSetup(UnlockableType.Vulcano);
		bool isUnlocked 			= setup.amountToUnlock <= cntMatchesPlayed;
		return isUnlocked;
	}

	internal void CheckIfNewMatchPlayedUnlocksAnything (int oldCntMatchesPlayed, int newCntMatchesPlayed)
	{
		// A threshold is newly crossed only if the old count is below it and the new count meets
		// it: with an amount of 10, going from 9 to 10 unlocks, and going from 10 to 11 does
		// nothing. Because of the else-if, a single call grants at most one unlock. If one change
		// crosses both Flag and Vulcano, only Flag is applied and shown here.
		if (!IsUnlockedFlag(oldCntMatchesPlayed) && IsUnlockedFlag(newCntMatchesPlayed))
		{	// New head unlock
			Database.instance.heads.Unlock(HeadType.Flag);
			Unlock(UnlockableType.Flag);
		}
		else if (!IsUnlockedVulcano(oldCntMatchesPlayed) && IsUnlockedVulcano(newCntMatchesPlayed))
		{	// New arena unlock
			Database.instance.levels.Unlock(SelectableLevelType.Vulcano);
			Unlock(UnlockableType.Vulcano);
		}
	}

	internal void CheckIfNewGoldInTrialUnlocksAnything (int oldCntGoldTrials, int newCntGoldTrials)
	{
		// Checks run in the order Badb, MrAI, TowerLevel, TowerMedium, and the first crossing
		// wins. Any other threshold crossed by the same change is not applied by this call.
		// CheckForNewUnlocks would apply it later, without the panel.
		if (!IsUnlockedBadb(oldCntGoldTrials) && IsUnlockedBadb(newCntGoldTrials))
		{	// New head unlock
			Database.instance.heads.Unlock(HeadType.Badb);
			Unlock(UnlockableType.Badb);
		}
		else if (!IsUnlockedMrAI(oldCntGoldTrials) && IsUnlockedMrAI(newCntGoldTrials))
		{	// New mode unlock
			// The MrAI unlock makes the Robot character selectable, not a head or a level.
			Database.instance.characters.SetSelectable(CharacterType.Robot);
			Unlock(UnlockableType.MrAI);
		}
		else if (!IsUnlockedTowerLevel(oldCntGoldTrials) && IsUnlockedTowerLevel(newCntGoldTrials))
		{	// New arena unlock
			Database.instance.levels.Unlock(SelectableLevelType.TowerOfTrials);
			Unlock(UnlockableType.TowerLevel);
		}
		else if (!IsUnlockedTowerMedium(oldCntGoldTrials) && IsUnlockedTowerMedium(newCntGoldTrials))
		{	// New arena unlock
			// TowerMedium changes no database flag; only the panel is shown.
			Unlock(UnlockableType.TowerMedium);
		}
	}
	
	private void CheckForNewUnlocks ()
	{
		// Uses totals rather than old and new values, so every threshold already met is applied
		// again on each refresh, and the panel is not involved.
		int cntMatchesPlayed 	= socialBridge.GetMatchesPlayed();

		if (IsUnlockedFlag(cntMatchesPlayed))
		{	// New head unlock
			Database.instance.heads.Unlock(HeadType.Flag);
		}
		if (IsUnlockedVulcano(cntMatchesPlayed))
		{	// New arena unlock
			Database.instance.levels.Unlock(SelectableLevelType.Vulcano);
		}

		int cntGold 			= trialManager.GetCntGold();

		if (IsUnlockedBadb(cntGold))
		{	// New head unlock
			Database.instance.heads.Unlock(HeadType.Badb);
		}
		if (IsUnlockedTowerLevel(cntGold))
		{	// New arena unlock
			Database.instance.levels.Unlock(SelectableLevelType.TowerOfTrials);
		}
		// The TowerMedium branch is empty, so meeting its threshold has no effect here.
		if (IsUnlockedTowerMedium(cntGold))
		{
		}
		if (IsUnlockedMrAI(cntGold))
		{	// New mode unlock
			Database.instance.characters.SetSelectable(CharacterType.Robot);
		}
	}

	private void Unlock (UnlockableType type)
	{
		// Relies on the panel found by InitializeInstance.
		unlockPanel.Unlock(type);
	}
}
