/*
 * Runs the Tower of Trials menu, which owns one panel per tower level. Selecting a trial shows its
 * details and friends' scores, and clicking an unlocked trial loads it. Moving between towers
 * swaps the visible panel, moves the camera and sets a transitioning flag. That flag blocks
 * further moves until a panel reports through OnShowAnimationComplete that its show animation has
 * ended. Medal refreshes from TrialManager drive both the panels' medal and lock icons and whether
 * the next-tower button appears.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Rewired;

public class Trials_CanvasController : MonoBehaviour {
    [Header("References")]
    public TrialsCameraController cameraController;
    public Trials_PanelController[] trialControllers;
    public TrialsMain_PanelController mainController;
    public FriendsScore_PanelController friendsScorePanel;
    public GameObject previousTowerButton;
    public GameObject nextTowerButton;
    public GameObject deactivateOnTransition;

    [Header("Localized text")]
    public Text txtTrialDesc;

    private AudioManager audioManager;
    private InputManager inputManager;
    private LevelManager levelManager;
    private TrialManager trialManager;
    private TrialsSetup trialsSetup;
    private List<TrialSetup> trials;
    private Unlocker unlocker;

    /// <summary>
    /// Index into trialControllers of the tower panel currently shown; it starts at 0.
    /// </summary>
    private int currTowerIdx;
    /// <summary>
    /// Set when a tower move starts and cleared only in OnShowAnimationComplete.
    /// </summary>
    private bool transitioning;

    /// <summary>
    /// Reused for every selection; GetLeaderboard fills it by ref.
    /// </summary>
    private FriendScores friendScores = new FriendScores();


    void Awake() {
        audioManager = GameManager.instance.audioManager;
        inputManager = GameManager.instance.inputManager;
        levelManager = GameManager.instance.levelManager;
        trialManager = GameManager.instance.trialManager;
        unlocker = GameManager.instance.unlocker;

        // Subscriptions are made once here and removed in OnDestroy, so they pair over the
        // object's lifetime rather than over each enable.
        RegisterCallbacks();
        InitializeTrialControllers();
    }

    void OnDestroy() {
        // Removes the handlers so TrialManager's event no longer calls into this destroyed canvas
        // or its panels.
        RegisterCallbacks(false);
    }

    void OnEnable() {
        inputManager.ApplyMapping(MappingType.MenuMain, -1);
        MatchSettings.instance.SetMatchType_TRI();

        trialsSetup = Database.instance.trialsSetup;
        trials = trialsSetup.trials;

        // Medals are refreshed before the panels read them in LoadTrialsData just below.
        trialManager.RefreshMedals();

        LoadTrialsData();

        deactivateOnTransition.SetActive(true);

        // Both tower buttons start hidden. OnShowAnimationComplete decides which one to reveal
        // once a panel has finished showing.
        previousTowerButton.SetActive(false);
        nextTowerButton.SetActive(false);
    }

    void Start() {
        // Start runs after every Awake and OnEnable, so the panels are already initialized when
        // the first one takes selection.
        trialControllers[0].Select();
    }

    public void OnClickBack() {
        // The sound and the hiding happen only if FadeTo accepted the transition.
        if(levelManager.FadeTo(Levels.Title)) {
            audioManager.PlayUI(Assets.ui.submitCancel);
            deactivateOnTransition.SetActive(false);
        }
    }

    public void OnClickNextTower() {
        // Clicks are ignored while a move is in progress.
        if(transitioning) return;
        transitioning = true;

        // out of index bounds ...
        if(trialControllers.Length - 1 <= currTowerIdx) {
            return;
        }

        // With two panels, Length - 1 is 1, so only index 0 can move forward, to index 1.
        int newIdx = currTowerIdx + 1;
        trialControllers[currTowerIdx].Hide();
        trialControllers[newIdx].Show();
        currTowerIdx = newIdx;

        cameraController.ShowCamera_ToT2();

        audioManager.PlayUI(Assets.ui.transitionIn);
    }

    public void OnClickPreviousTower() {
        if(transitioning) return;
        transitioning = true;

        // out of index bounds ...
        if(currTowerIdx <= 0) {
            return;
        }

        // With two panels, index 1 moves back to 0, while index 0 has already returned above.
        int newIdx = currTowerIdx - 1;
        trialControllers[currTowerIdx].Hide();
        trialControllers[newIdx].Show();
        currTowerIdx = newIdx;

        cameraController.ShowCamera_ToT1();

        audioManager.PlayUI(Assets.ui.transitionOut);
    }

    public void OnClickTrial(string param) {
        // param comes from the button, and TrialManager maps it to a TrialType.
        TrialType trialType = trialManager.GetTrialTypeByString(param);

        // is the trial locked, just don't do anything
        if(!trialManager.IsUnlocked(trialType)) {
            return;
        }
        
        audioManager.PlayUI(Assets.ui.submitConfirm);
        deactivateOnTransition.SetActive(false);
        trialManager.LoadTrial(trialType);
    }

    public void OnSelectTrial(string param) {
        TrialType trialType = trialManager.GetTrialTypeByString(param);

        // trials is indexed by the TrialType's integer value, so the list order in trialsSetup
        // must follow the enum order.
        TrialSetup trialSetup = trials[(int)trialType];

        trialManager.GetLeaderboard(trialSetup.name, ref friendScores);
        mainController.ShowInfo(trialSetup);

        string playerName = trialManager.GetPersonaName();

        friendsScorePanel.ShowInfo(trialSetup.profile.leaderboardEntryType, friendScores, playerName);
    }

    internal void OnShowAnimationComplete(TowerOfTrialsLevel totLevel) {
        // On Level1, the next button follows the gold-medal unlock rule and there is no previous
        // button. On Level2, only the previous button is offered.
        switch(totLevel) { 
            case TowerOfTrialsLevel.Level1:
                RefreshTowerAccess();
                previousTowerButton.SetActive(false);
                break;

            case TowerOfTrialsLevel.Level2:
                nextTowerButton.SetActive(false);
                previousTowerButton.SetActive(true);
                break;
        }

        // Clearing the flag here is what lets the tower buttons' click handlers act again.
        transitioning = false;
    }


    private void InitializeTrialControllers() {
        for(int i = 0; i < trialControllers.Length; ++i) {
            trialControllers[i].Initialize();
        }
    }

    private void LoadTrialsData() {
        for(int trialControllerIdx = 0; trialControllerIdx < trialControllers.Length; trialControllerIdx++) {
            trialControllers[trialControllerIdx].LoadTrialsData();
        }
    }

    private void RefreshTowerAccess() {
        // The next tower is offered only when Unlocker reports the medium tower unlocked for the
        // current gold medal count.
        nextTowerButton.SetActive(unlocker.IsUnlockedTowerMedium(trialManager.GetCntGold()));
    }

    private void RegisterCallbacks(bool register = true) {
        // One method handles both directions, so subscribing and unsubscribing cover the same
        // handlers; the default of true subscribes.
        if(register) {
            trialManager.MedalsRefreshed += RefreshTowerAccess;
        }
        else {
            trialManager.MedalsRefreshed -= RefreshTowerAccess;
        }

        // Each panel reloads its medal and lock icons whenever medals are refreshed.
        for(int trialControllerIdx = 0; trialControllerIdx < trialControllers.Length; trialControllerIdx++) {
            if(register) {
                trialManager.MedalsRefreshed += trialControllers[trialControllerIdx].LoadTrialsData;
            }
            else {
                trialManager.MedalsRefreshed -= trialControllers[trialControllerIdx].LoadTrialsData;
            }
        }
    }

}
