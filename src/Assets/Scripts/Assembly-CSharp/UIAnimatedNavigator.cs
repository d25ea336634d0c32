/*
 * Adds show and hide animation to a UINavigator by driving its EasingController components through
 * EasingHelpers. ShowUI first reactivates the object and replays the current cursor position,
 * while HideUI only animates.
 */
using UnityEngine;
using UnityEngine.UI;

using Rewired;

public abstract class UIAnimatedNavigator<HightlightableSection> : UINavigator<HightlightableSection> {
    public EasingController[] animatedComponents;


    public void HideUI(EasingController.TargetReachedCallback callback = null) {
        EasingHelpers.HideComponents(ref animatedComponents, callback);
    }

    public void ShowUI(EasingController.TargetReachedCallback callback = null) {
        EnableUI();
        EasingHelpers.ShowComponents(ref animatedComponents, callback, true);
    }

}
