using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Rewired;

/// <summary>
/// This class is a component button that implements an invoke mechanism considering the time
/// the button has been active.
/// </summary>
public class HoldingButton : BaseButton
{
    // Time to wait before invoking the callback.
    [Header("HoldingButton properties")]
    public float waitTime = 0.75f;

    // Image to fill in order to represent the time elapsed.
    public Image controllerImageToFill;
    /// <summary>
    /// Both images are always filled. Only imageToFill, the one matching the holding player's
    /// device, decides completion.
    /// </summary>
    public Image keyboardImageToFill;

    // Check if the fill has been completed in order to invoke the callback only once.
    protected bool actionRequested;

    protected Image imageToFill;

    protected virtual void Start()
    {
        // Reset on start and on every enable, so a button shown again starts empty and can fire
        // again.
        Reset();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Reset();
        
    }

    /// <summary>
    /// Check if the fill has been completed and call the callback method.
    /// </summary>
    protected virtual void Update()
    {
        Player player = null;

        // Manage other buttons as normal buttons that respond instantly.
        if (!isTrigger) return;

        // The action has already been requested.
        if (actionRequested) return;

        // The fill resets as soon as nobody is holding, so the hold must be continuous for
        // waitTime.
        if (IsPlayerHoldingButton(action, out player))
        {
            IncFillAmount();

        } 
        else // Reset if the button isn't pressed anymore.
        {
            Reset();
        }

        // Clear the fill if the player released the button.
        if (player != null) {
            // This only clears the images. If actionRequested was set this frame, the callback
            // below still fires.
            if (!player.GetButton (action)) {
                if (controllerImageToFill != null) controllerImageToFill.fillAmount = 0f;
                if (keyboardImageToFill != null) keyboardImageToFill.fillAmount = 0f;
                player = null;
            }
        }

        // Fires at most once per fill: while actionRequested is true, Update returns early until
        // Reset clears it.
        InvokeCallbackIfApplies();
    }

    /// <summary>
    /// Set the object back to the initial state.
    /// </summary>
    internal void Reset()
    {
        if (controllerImageToFill != null) controllerImageToFill.fillAmount = 0f;
        if (keyboardImageToFill != null) keyboardImageToFill.fillAmount = 0f;
        actionRequested = false;
    }

    protected void IncFillAmount()
    {
        // Update fill amount.
        float amount = (1f / waitTime) * Time.deltaTime;

        if (controllerImageToFill != null) controllerImageToFill.fillAmount += amount;
        if (keyboardImageToFill != null) keyboardImageToFill.fillAmount += amount;

        // Check if the fill has been completed.
        if (imageToFill != null && imageToFill.fillAmount >= 1f)
        {
            actionRequested = true;
        }
    }

    protected void InvokeCallbackIfApplies()
    {
        if (actionRequested)
        {
            // Invoke function.
            BaseEventData data = new BaseEventData(EventSystem.current);
            data.selectedObject = this.gameObject;
            // selectedObject is set to this button so handlers can tell which button fired.
            customCallback.Invoke(data);
        }
    }

    bool IsPlayerHoldingButton(string button, out Player player)
    {
        bool isHolding = false;
        int playerId = -1;
        player = null;

        if (InputUtils.IsButtonHeldForAnyPlayer(action, out playerId))
        {
            isHolding = true;
            player = ReInput.players.GetPlayer (playerId);
            // Holding Escape at the same time counts as not holding, so the fill resets.
            if (player.GetButton(Actions.Escape)) {
                isHolding = false;
            }

            // imageToFill only changes while someone holds; otherwise it keeps the last device's
            // image.
            if (InputUtils.HasJoystick(playerId))
            {
                imageToFill = controllerImageToFill;
            }
            else
            {
                imageToFill = keyboardImageToFill;
            }
        }

        return isHolding;
    }

}
