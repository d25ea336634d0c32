/*
 * Drives one animation's weight, on a 0 to 100 scale, toward a target of 0 or 100. BlendTo stores
 * the target BlendAnimationData and picks linear or keyframe mode. UpdateBlend, called once per
 * frame, advances currentTime by Time.deltaTime and recomputes currentWeight until the target is
 * reached, then clears the target and sets the flag HasFinished returns. BlendTo must run before
 * UpdateBlend, since both update paths read the stored target.
 */
using UnityEngine;

[System.Serializable]
public class BlendAnimation
{
    public enum BlendMode
    {
        Linear,
        FrameKeys
    }

    public const float MAX_WEIGHT = 100f;

    public const float MIN_WEIGHT = 0f;

    public int index;

    public float currentTime;

    public float[] animKeys;

    public float animationSpeed = 100f;

    public float currentWeight;

    public bool playing;

    // Private.
    private BlendAnimationData blendingTo;

    private bool blendFinished;

    private BlendMode blendMode;

    public BlendAnimation(int index, float animationSpeed, float currentWeight, bool isInverse = false)
    {
        this.index = index;
        this.currentWeight = currentWeight;
        this.animationSpeed = animationSpeed;
        playing = false;
    }

    public BlendAnimation(int index, BlendAnimationData source)
    {
        this.index = index;
        SetBlendData(source);
    }

    #region Public Methods

    public void ResetValues()
    {
        currentWeight = 0f;
        playing = false;
    }

    #endregion

    #region Internal Methods

    internal void SetBlendData(BlendAnimationData data)
    {
        // The Weight enum values are 0 and 100, so the cast gives a weight directly on the
        // MAX_WEIGHT scale.
        currentWeight = (int)data.weight;
    }

    internal void BlendTo(BlendAnimationData data, float[] animKeys = null)

    {
        // When the weight already equals the target, the blend is marked finished without choosing
        // an update mode.
        if (currentWeight == (int)data.weight)
        {
            blendingTo = null;
            blendFinished = true;
            currentTime = 0f;
            return;
        }

        if (animKeys == null)
        {
            blendMode = BlendMode.Linear;
        }
        else
        {
            blendMode = BlendMode.FrameKeys;
            this.animKeys = animKeys;
        }

        if (blendingTo != null)
        {
            // When a blend is already running, this works back to the time on the linear curve
            // that gives the present weight, so the blend resumes without a jump. Weight 40 toward
            // Max over 2 s gives 0.4 × 2 = 0.8 s. Toward Min it gives 0.6 × 2 = 1.2 s, and (1 −
            // 1.2/2) × 100 is again 40.
            currentTime = ((int)data.weight == 0 ? 1f - currentWeight / MAX_WEIGHT : currentWeight / MAX_WEIGHT) * data.blendInTime;
        }
        else
        {
            currentTime = 0f;
        }
        blendingTo = data;
        blendFinished = false;
    }

    public bool HasFinished()
    {
        return blendFinished;
    }

    public void UpdateBlend()
    {
        if (blendMode == BlendMode.Linear)
        {
            UpdateBlendLinearMode();
        }
        else
        {
            UpdateBlendKeyFramesMode();
        }
    }

    #endregion

    #region Private Methods

    private void UpdateBlendLinearMode()
    {
        if (currentWeight == (int)blendingTo.weight)
        {
            blendFinished = true;
            blendingTo = null;
            currentTime = 0f;
            return;
        }

        currentTime += Time.deltaTime;

        if ((int)blendingTo.weight == 0)
        {
            currentWeight = (1f - currentTime / blendingTo.blendInTime) * MAX_WEIGHT;
        }
        else
        {
            currentWeight = currentTime / blendingTo.blendInTime * MAX_WEIGHT;
        }

        // Clamping makes an overshoot land exactly on 0 or 100, so the equality check at the top
        // ends the blend on the next call.
        currentWeight = Mathf.Clamp(currentWeight, MIN_WEIGHT, MAX_WEIGHT);
    }

    private void UpdateBlendKeyFramesMode()
    {
        currentTime += Time.deltaTime;
        // Maps elapsed time onto the key array: 5 keys over 2 s at 1.25 s gives 4 × 1.25 / 2 =
        // 2.5, which is index 2 with fraction 0.5.
        float keyPosition = (animKeys.Length - 1) * currentTime / blendingTo.blendInTime;

        if (keyPosition > animKeys.Length - 1)
        {
            blendFinished = true;
            blendingTo = null;
            currentTime = 0f;
            return;
        }

        int keyIndex = Mathf.FloorToInt(keyPosition);
        float fraction = keyPosition - keyIndex;
        // A whole-number position uses that key alone, which also stops the last key from reading
        // past the end of the array.
        if (fraction == 0f)
        {
            currentWeight = animKeys[keyIndex];
        }
        else
        {
            currentWeight = animKeys[keyIndex] * (1f - fraction) + animKeys[keyIndex + 1] * fraction;
        }
        currentWeight = Mathf.Clamp(currentWeight, MIN_WEIGHT, MAX_WEIGHT);
    }

    #endregion
}

#region Blending Structures

[System.Serializable]
public class BlendAnimationData
{
    public enum Weight
    {
        Min,
        Max = 100
    }

    public string name;

    public Weight weight;

    public float blendInTime = 1f;
}

#endregion
