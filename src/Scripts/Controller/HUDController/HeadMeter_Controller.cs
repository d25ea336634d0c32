/*
 * Base for head meter widgets. It caches the scene's match controller as MatchController_KOH and
 * calls UpdateMeter each frame, only during StartCountdown and Playing. Subclasses override
 * UpdateMeter to draw the meter and IsUsed to opt out.
 */
using UnityEngine;
using UnityEngine.UI;
public class HeadMeter_Controller : MonoBehaviour
{
    public Image headMeter;
    public Image headMeterFrame;

    protected MatchController_KOH matchController;

    #region UNITY_CALLBACKS
    protected virtual void Awake()
    {
        // The cast throws InvalidCastException if the scene's match controller is not a
        // MatchController_KOH.
        matchController = (MatchController_KOH)SceneController.instance.matchController;
    }

    protected virtual void Update()
    {
        MatchStage matchStage = this.matchController.matchStage;
        if(matchStage == MatchStage.StartCountdown || matchStage == MatchStage.Playing)
        {
            UpdateMeter();
        }
    }
    #endregion UNITY_CALLBACKS

    internal virtual bool IsUsed()
    {
        return true;
    }

    protected virtual void UpdateMeter()
    {
    }
}
