/*
 * Shows one tower's ten trial slots, setting each slot's earned medal sprite and its lock overlay
 * from TrialManager. It also handles showing, hiding and the default selection for the tower.
 * Initialize must run before LoadTrialsData, because it caches the TrialManager used there.
 */
using UnityEngine;
using UnityEngine.UI;


public class Trials_PanelController : MonoBehaviour {
    public TowerOfTrialsLevel totLevel;
    public Trials_CanvasController canvasController;
    public AdvancedButton firstSelected;

    [Header("Medals")]
    public Image[] medalImages;
    public Sprite goldMedal;
    public Sprite silverMedal;
    public Sprite bronzeMedal;

    [Header("Locks")]
    public GameObject[] trialLocks;

    private TrialManager trialManager;

    internal void OnShowAnimationComplete() {
        // Lets the canvas update the tower buttons and end its transition for this tower level.
        canvasController.OnShowAnimationComplete(totLevel);
    }

    internal void Hide() {
        gameObject.SetActive(false);
    }

    internal void Initialize() {
        trialManager = GameManager.instance.trialManager;
    }

    internal void LoadTrialsData() {
        int firstTrial = -1;
        int lastTrial = -1;

        // Level1 covers TrialType values 0 to 9, and Level2 covers values 10 to 19.
        switch(totLevel) {
            case TowerOfTrialsLevel.Level1:
                firstTrial = 0;
                lastTrial = 9;
                break;

            case TowerOfTrialsLevel.Level2:
                firstTrial = 10;
                lastTrial = 19;
                break;
        }

        int controlIdx = 0;
        // controlIdx runs from 0 to 9 alongside trialType, so medalImages and trialLocks need ten
        // entries each. For Level2, controlIdx 3 maps to trial 13.
        for(int trialType = firstTrial; trialType <= lastTrial; controlIdx++, trialType++) {
            // An empty medal slot skips the whole trial, including its lock.
            if(medalImages[controlIdx] == null)
                continue;

            MedalType medal = trialManager.GetMedal((TrialType)trialType);

            if(medal != MedalType.None) {
                medalImages[controlIdx].gameObject.SetActive(true);

                switch(medal) {
                    case MedalType.Bronze:
                        medalImages[controlIdx].sprite = bronzeMedal;
                        break;

                    case MedalType.Silver:
                        medalImages[controlIdx].sprite = silverMedal;
                        break;

                    case MedalType.Gold:
                        medalImages[controlIdx].sprite = goldMedal;
                        break;
                }
            }

            // The lock is shown exactly when the trial is not unlocked.
            trialLocks[controlIdx].SetActive(!trialManager.IsUnlocked((TrialType)trialType));
        }
    }

    internal void Select() {
        firstSelected.SilentSelect();
    }

    internal void Show() {
        gameObject.SetActive(true);
        // Showing the panel also moves selection to this tower's first button.
        Select();
    }
}
