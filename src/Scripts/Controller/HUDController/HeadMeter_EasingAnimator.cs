/*
 * Eases a group of head meters in when the match enters StartCountdown or Playing, and out when it
 * leaves them. isVisible makes each transition trigger once rather than every frame. Meters are
 * activated before the show animation and deactivated only after the hide animation completes.
 * Meters whose IsUsed returns false are never toggled.
 */
using UnityEngine;

public class HeadMeter_EasingAnimator : MonoBehaviour {
    public HeadMeter_Controller[] headMeters;
    public EasingController ecController;    

    private MatchController_KOH matchController;
    private bool isVisible;

    private void Awake()
    {
        matchController = (MatchController_KOH)SceneController.instance.matchController;        
    }

    private void Start()
    {
        isVisible = false;
        // Starting hidden makes the first countdown or playing frame trigger ShowMeter.
        DisableHeadMeter();
    }

    private void Update()
    {
        MatchStage matchStage = this.matchController.matchStage;
        if(matchStage == MatchStage.StartCountdown || matchStage == MatchStage.Playing)
        {
            if (!isVisible)
            {
                ShowMeter();
            }
        }
        else if (isVisible)
        {
            HideMeter();
        }
    }

    private void HideMeter()
    {
        // Cleared before the animation ends, so returning to a shown stage during the hide starts
        // ShowMeter again.
        isVisible = false;
        EasingHelpers.HideComponent(ref this.ecController, this.DisableHeadMeter);
    }

    private void ShowMeter()
    {
        ToggleMeters(true);
        isVisible = true;
        EasingHelpers.ShowComponent(ref ecController);
    }

    private void ToggleMeters(bool enabled)
    {
        for(int i = 0; i < headMeters.Length; i++)
        {
            if (headMeters[i].IsUsed())
            {
                headMeters[i].gameObject.SetActive(enabled);
            }
        }
    }

    private void DisableHeadMeter()
    {
        ToggleMeters(false);
    }
}
