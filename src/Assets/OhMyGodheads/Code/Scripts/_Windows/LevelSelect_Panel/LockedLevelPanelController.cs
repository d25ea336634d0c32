/*
 * Fills the locked-level popup with how to unlock a level: the unlock mode that the unlocker
 * reports picks a localized template, and the required amount is formatted into it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockedLevelPanelController : MonoBehaviour
{
    public Text howToUnlockText;

    TextManager textManager;
    Unlocker unlocker;

    void Awake()
    {
        textManager = GameManager.instance.textManager;
        unlocker = GameManager.instance.unlocker;
    } 

    internal void Initialize(SelectableLevelType levelType)
    {
        string text = string.Empty;
        UnlockableSetup setup = unlocker.GetLevelUnlockSetup(levelType);

        switch (setup.unlockMode)
        {
            case UnlockModeType.GoldTrials:
                text = textManager.GetText("LCK_LVL_GLD");
                break;
            case UnlockModeType.MatchesPlayed:
                text = textManager.GetText("LCK_LVL_MTC");
                break;
        }

        // Unlock modes not in the switch leave the template empty, so the text comes out empty.
        howToUnlockText.text = string.Format(text, setup.amountToUnlock);
    }
}
