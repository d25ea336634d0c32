/*
 * Tweens a UI element's anchored position, scale and Image/text alpha between its starting
 * anchored position and an offset from it, in two directions that each have their own EasingData.
 * A caller starts a run with MoveToComponentPosition or MoveFromComponentPosition. Each of these
 * stops any running tween, snaps the element to the end state of a run that was cut short, stores
 * an optional callback and starts the matching coroutine. The coroutine waits the configured delay
 * and skips the tween when the element already matches the goal. Otherwise it calls ExecuteStep
 * every frame using unscaled time, then writes the final values and fires the callback once.
 * currentDirection records which tween is mid-flight, and the snap reads it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EasingController : MonoBehaviour
{
    /// <summary>
    /// Element that gets moved; Awake falls back to this GameObject when this is left empty, and
    /// the element must carry a RectTransform.
    /// </summary>
    public GameObject targetToAnimate;

    /// <summary>
    /// Settings for the run back to the starting position. Its translation delta is where that run
    /// starts, relative to initialPosition, and its scale and alpha are that run's end values and
    /// the other run's start values.
    /// </summary>
    public EasingData FromTargetToComponent;
    /// <summary>
    /// Settings for the run away from the starting position. Its translation delta is the end point
    /// relative to initialPosition, and its scale and alpha are that run's end values and the other
    /// run's start values.
    /// </summary>
    public EasingData FromComponentToTarget;

    RectTransform rtransform;
    /// <summary>
    /// Captured once in Awake; both runs measure their offsets from it.
    /// </summary>
    Vector2 initialPosition;

    /// <summary>
    /// Either may be missing; alpha is written to each one that was found.
    /// </summary>
    UnityEngine.UI.Image image;
    TMPro.TextMeshProUGUI text;

    // A callback type that can accept any method with a compatible signature
    public delegate void TargetReachedCallback();
    /// <summary>
    /// The single callback that InvokeAndDeregisterCallback calls; only the most recent non-null
    /// callback is kept here.
    /// </summary>
    private TargetReachedCallback NotificationCallback;

    // An event of the type of our dynamic delegate
    event TargetReachedCallback OnTargetReached;

    /// <summary>
    /// None means no coroutine tween is mid-flight; the other values are set only while a coroutine
    /// is tweening in that direction.
    /// </summary>
    enum MovementDirection
    {
        None,
        FromComponentToTarget,
        FromTargetToComponent
    }

    /// <summary>
    /// Stays set when StopAllCoroutines cuts a run short, which is how the next Move call knows to
    /// snap to that run's end state.
    /// </summary>
    MovementDirection currentDirection = MovementDirection.None;

    // Shared Easing Controller
    static Easing easing = new Easing();

    void Awake()
    {
        if (targetToAnimate == null)
            targetToAnimate = gameObject;

        rtransform = targetToAnimate.GetComponent<RectTransform>();
        image = targetToAnimate.GetComponent<UnityEngine.UI.Image>();
        text = targetToAnimate.GetComponent<TMPro.TextMeshProUGUI>();

        // Read before any offset is applied, so it holds the layout position.
        initialPosition = new Vector2(rtransform.anchoredPosition.x, rtransform.anchoredPosition.y);

        // With a nonzero delta the element starts out at its away point. This uses the delta as
        // configured, because ComputeTranslationDeltas runs only afterwards, and it writes
        // localPosition rather than anchoredPosition.
        if (FromTargetToComponent.translation.delta != Vector2.zero)
            rtransform.localPosition = initialPosition + FromTargetToComponent.translation.delta;

        // Where a translation target is set, its anchored position becomes the delta for that
        // direction.
        ComputeTranslationDeltas();
    }

    private void OnEnable()
    {
        // Drops a callback left over from a run that never reached its end, so it cannot fire at
        // the end of a later run.
        UnregisterCallback();
    }

    void OnDestroy()
    {
        // Stops any running tween, so no callback fires for a destroyed element.
        StopAllCoroutines();
    }

    
    /// <summary>
    /// Stops any current run, snaps to that run's end state, then animates away from the starting
    /// position. A null callback leaves an earlier pending callback in place, so that callback then
    /// fires when this run ends.
    /// </summary>
    public void MoveFromComponentPosition(TargetReachedCallback callback = null)
    {
        StopAllCoroutines();
        // Only has an effect when an interrupted run left currentDirection set; with None nothing
        // is written.
        ForceTranslationAccordingMovement();
        RegisterCallback(callback);
        // The string overload looks the coroutine up by method name, so renaming that method
        // breaks this call at run time, not at compile time.
        StartCoroutine("MovingFromComponentPosition");
    }

    public void MoveToComponentPosition(TargetReachedCallback callback = null)
    {
        StopAllCoroutines();
        ForceTranslationAccordingMovement();
        RegisterCallback(callback);
        StartCoroutine("MovingToComponentPosition");
    }


    /// <summary>
    /// Jumps straight to the end state of the outward run without animating. No callback is
    /// involved, and a running coroutine is not stopped.
    /// </summary>
    public void TranslateFromComponentPosition()
    {
        currentDirection = MovementDirection.FromComponentToTarget;
        ForceTranslationAccordingMovement();
        currentDirection = MovementDirection.None;
    }

    public void TranslateToComponentPosition()
    {
        currentDirection = MovementDirection.FromTargetToComponent;
        ForceTranslationAccordingMovement();
        currentDirection = MovementDirection.None;
    }

    /// <summary>
    /// A squared distance under 0.0001 means the two points are within 0.01 units; for example
    /// (1,1) and (1.005,1) give 0.000025 and count as equal.
    /// </summary>
    bool AreEqual(Vector2 v1, Vector2 v2)
    {
        return (Vector2.SqrMagnitude(v1 - v2) < 0.0001f);
    }

    /// <summary>
    /// For each direction with a target set, the delta becomes that target's anchored position. It
    /// is then used as an offset added to initialPosition.
    /// </summary>
    void ComputeTranslationDeltas()
    {
        EasingTranslationData translationDataPortrait = FromTargetToComponent.translation;
        EasingTranslationData translationDataLandscape = FromComponentToTarget.translation;

        if (translationDataPortrait.target != null)
        {
            RectTransform t = translationDataPortrait.target.gameObject.GetComponent<RectTransform>();
            translationDataPortrait.delta.x = t.anchoredPosition.x;
            translationDataPortrait.delta.y = t.anchoredPosition.y;
        }

        if (translationDataLandscape.target != null)
        {
            RectTransform t = translationDataLandscape.target.gameObject.GetComponent<RectTransform>();
            translationDataLandscape.delta.x = t.anchoredPosition.x;
            translationDataLandscape.delta.y = t.anchoredPosition.y;
        }
    }

    /// <summary>
    /// Writes the final position, scale and, when a color type is set, alpha of whichever run
    /// currentDirection names.
    /// </summary>
    void ForceTranslationAccordingMovement()
    {
        Easing.EquationType colorType = Easing.EquationType.None;

        switch (currentDirection)
        {
            case MovementDirection.FromComponentToTarget:
                rtransform.anchoredPosition = initialPosition + FromComponentToTarget.translation.delta;
                // z keeps the current scale; only x and y come from the settings.
                rtransform.localScale = new Vector3(FromComponentToTarget.scale.value.x, FromComponentToTarget.scale.value.y, rtransform.localScale.z);
                colorType = FromComponentToTarget.color.type;
                // Alpha is only touched when this direction has a color easing type.
                if (colorType != Easing.EquationType.None)
                {
                    if (image)
                    {
                        Color color = image.color;
                        color.a = FromComponentToTarget.color.alpha;
                        image.color = color;
                    }

                    if (text)
                    {
                        Color color = text.color;
                        color.a = FromComponentToTarget.color.alpha;
                        text.color = color;
                    }
                }
                break;
            case MovementDirection.FromTargetToComponent:
                // The run back ends at initialPosition itself, with no delta added.
                rtransform.anchoredPosition = initialPosition;
                rtransform.localScale = new Vector3(FromTargetToComponent.scale.value.x, FromTargetToComponent.scale.value.y, rtransform.localScale.z);
                colorType = FromTargetToComponent.color.type;

                if (colorType != Easing.EquationType.None)
                {
                    if (image)
                    {
                        Color color = image.color;
                        color.a = FromTargetToComponent.color.alpha;
                        image.color = color;
                    }

                    if (text)
                    {
                        Color color = text.color;
                        color.a = FromTargetToComponent.color.alpha;
                        text.color = color;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Uses exact float equality. It is true if the Image alpha matches, otherwise it checks the
    /// text. It is false when neither component exists, so the coroutines then always tween.
    /// </summary>
    bool HaveSameTransparency( float alpha )
    {
        bool result = false;
        if (image)
        {
            Color color = image.color;
            result = (color.a == alpha);
        }

        if (text && !result)
        {
            result = text.color.a == alpha;
        }

        return result;
    }

    /// <summary>
    /// Compares x and y of localScale using AreEqual's 0.01 tolerance; z is ignored.
    /// </summary>
    bool AreSameSize( Vector2 scale )
    {
        Vector2 currentSize;
        Vector3 size = rtransform.localScale;
        currentSize = new Vector2( size.x, rtransform.localScale.y);

        return (AreEqual(currentSize, scale));
    }

    bool IsAtPosition(Vector2 position)
    {
        return (AreEqual(rtransform.anchoredPosition, position));
    }

    // Coroutine for moving this animated object from a valid screen position to its initial position
    IEnumerator MovingToComponentPosition()
    {
        // Start point of this run; with a zero delta it equals initialPosition, so no position
        // change is visible.
        var source = initialPosition + FromTargetToComponent.translation.delta;

        if (0.0f < FromTargetToComponent.initialDelay)
        {
            // WaitForSeconds follows scaled time, while the tween below counts
            // Time.unscaledDeltaTime, so a time scale of zero holds the delay but not the tween.
            yield return new WaitForSeconds(FromTargetToComponent.initialDelay);
        }

        // Get the source and target values for size and color
        var sourceScale = FromComponentToTarget.scale;
        // Scale and alpha tween from the other direction's configured values, not from what the
        // element currently shows.
        var targetScale = FromTargetToComponent.scale;
        var sourceColor = FromComponentToTarget.color;
        var targetColor = FromTargetToComponent.color;

        // Tweens if alpha or scale differs from the goal, or if the element is away from
        // initialPosition while a delta is configured. Otherwise it goes straight to the callback.
        if (
            (!HaveSameTransparency(FromTargetToComponent.color.alpha) ||
            !AreSameSize(targetScale.value)) ||
            (!IsAtPosition(initialPosition) && FromTargetToComponent.translation.delta != Vector2.zero)
           )
        {
            currentDirection = MovementDirection.FromTargetToComponent;

            float accum = 0.0f;
            // The first step runs at time 0. For example, duration 0.5 with 0.2 s frames steps at
            // 0, 0.2 and 0.4; then accum is 0.6 and the loop ends, so the last eased frame can
            // fall short of the end values.
            do
            {
                // Calculate translation according type and current time
                ExecuteStep(FromTargetToComponent, source, initialPosition, sourceScale, targetScale, sourceColor, targetColor, accum);
                yield return null;
                accum += Time.unscaledDeltaTime;
            } while (accum <= FromTargetToComponent.duration);

            // Force it to its initial position so it's not moving aimlessly
            rtransform.anchoredPosition = initialPosition;
            // The end values are written outright because the loop may stop before the eased time
            // reaches duration.
            rtransform.localScale = new Vector3(targetScale.value.x, targetScale.value.y, rtransform.localScale.z);

            Easing.EquationType colorType = targetColor.type;
            if (colorType != Easing.EquationType.None)
            {
                if (image)
                {
                    Color color = image.color;
                    color.a = targetColor.alpha;
                    image.color = color;
                }

                if (text)
                {
                    Color color = text.color;
                    color.a = targetColor.alpha;
                    text.color = color;
                }
            }

            // Cleared so a later Move call does not snap to this finished run.
            currentDirection = MovementDirection.None;
        }

        // Reached on both the tweened and the skipped path, so the callback fires even when
        // nothing moved.
        InvokeAndDeregisterCallback();
    }

    // Coroutine for moving this animated object from its initial position to a valid screen position
    IEnumerator MovingFromComponentPosition()
    {
        // End point of the outward run.
        var target = initialPosition + FromComponentToTarget.translation.delta;

        if (0.0f < FromComponentToTarget.initialDelay)
        {
            yield return new WaitForSeconds(FromComponentToTarget.initialDelay);
        }

        var sourceScale = FromTargetToComponent.scale;
        var targetScale = FromComponentToTarget.scale;
        var sourceColor = FromTargetToComponent.color;
        var targetColor = FromComponentToTarget.color;

        // Same test as the run back, but the position is checked against the away point.
        if (
            (!HaveSameTransparency(FromComponentToTarget.color.alpha) ||
            !AreSameSize(targetScale.value)) ||
            (!IsAtPosition(target) && FromComponentToTarget.translation.delta != Vector2.zero)
           )
        {
            currentDirection = MovementDirection.FromComponentToTarget;

            float accum = 0.0f;

            do
            {
                // Eases from initialPosition toward target.
                ExecuteStep(FromComponentToTarget, initialPosition, target, sourceScale, targetScale, sourceColor, targetColor, accum);
                yield return null;
                accum += Time.unscaledDeltaTime;
            } while (accum <= FromComponentToTarget.duration);

            // The end values are written outright for the same reason as in the run back.
            rtransform.anchoredPosition = target;
            rtransform.localScale = new Vector3(targetScale.value.x, targetScale.value.y, rtransform.localScale.z);

            Easing.EquationType colorType = targetColor.type;
            if (colorType != Easing.EquationType.None)
            {
                if (image)
                {
                    Color color = image.color;
                    color.a = targetColor.alpha;
                    image.color = color;
                }

                if (text)
                {
                    Color color = text.color;
                    color.a = targetColor.alpha;
                    text.color = color;
                }
            }

            // Cleared so a later Move call does not snap to this finished run.
            currentDirection = MovementDirection.None;
        }

        // Fires the callback whether or not a tween ran.
        InvokeAndDeregisterCallback();
    }

    /// <summary>
    /// Computes one frame of the tween. Each channel whose easing type is None keeps its current
    /// value, and the others get the eased value for the clamped time. from and to arrive as
    /// Vector3 with z at 0; only x and y are used.
    /// </summary>
    void ExecuteStep(EasingData data, Vector3 from, Vector3 to, EasingScaleData sourceScale, EasingScaleData targetScale, EasingColorData sourceColor, EasingColorData targetColor, float currentTime)
    {
        Vector3 position = rtransform.anchoredPosition;
        Vector3 scale = rtransform.localScale;
        // The 1 never reaches the element: alpha is only written when a color type is set, and
        // then the eased value replaces it.
        float alpha = 1.0f;
        float pos_x = position.x;
        float pos_y = position.y;
        float scale_x = scale.x;
        float scale_y = scale.y;

        object[] param;

        // Avoid value outside duration
        float time = currentTime;
        // Clamped so the last step past the end evaluates exactly at duration; for example 0.6
        // with duration 0.5 becomes 0.5.
        if (time > data.duration)
            time = data.duration;

        if (data.translation.typeX != Easing.EquationType.None)
        {
            // Arguments are time, start, change and duration; for example from.x 200 and to.x 50
            // pass a change of -150. The cast unboxes the result, so it must be a boxed float.
            param = new object[] { time, from.x, to.x - from.x, data.duration };
            pos_x = (float)easing.GetCurrentValue( data.translation.typeX, param );
        }

        if (data.translation.typeY != Easing.EquationType.None)
        {
            param = new object[] { time, from.y, to.y - from.y, data.duration };
            pos_y = (float)easing.GetCurrentValue(data.translation.typeY, param);
        }

        if (data.scale.typeX != Easing.EquationType.None)
        {
            param = new object[] { time, sourceScale.value.x, targetScale.value.x - sourceScale.value.x, data.duration };
            scale_x = (float)easing.GetCurrentValue(data.scale.typeX, param);
        }

        if (data.scale.typeY != Easing.EquationType.None)
        {
            param = new object[] { time, sourceScale.value.y, targetScale.value.y - sourceScale.value.y, data.duration };
            scale_y = (float)easing.GetCurrentValue(data.scale.typeY, param);
        }

        Easing.EquationType colorType = data.color.type;
        if (colorType != Easing.EquationType.None)
        {
            param = new object[] { time, sourceColor.alpha, targetColor.alpha - sourceColor.alpha, data.duration };
            alpha = (float)easing.GetCurrentValue(data.color.type, param);
        }

        // anchoredPosition is a Vector2, so z is dropped here.
        rtransform.anchoredPosition = new Vector3(pos_x, pos_y, position.z);
        rtransform.localScale = new Vector3(scale_x, scale_y, scale.z);
        if (colorType != Easing.EquationType.None)
        {
            if (image)
            {
                Color color = image.color;
                color.a = alpha;
                image.color = color;
            }

            if (text)
            {
                Color color = text.color;
                color.a = alpha;
                text.color = color;
            }
        }
    }

    /// <summary>
    /// Checks the event but calls only the stored callback. Both are cleared before the call, so a
    /// callback that starts a new move can register its own callback without it being wiped.
    /// </summary>
    void InvokeAndDeregisterCallback()
    {
        if (OnTargetReached != null)
        {
            TargetReachedCallback callback = NotificationCallback;
            OnTargetReached = null;
            NotificationCallback = null;
            if (callback != null)
                callback();
        }
    }

    /// <summary>
    /// A non-null callback replaces the stored one but is added to the event alongside any earlier
    /// ones; null changes nothing.
    /// </summary>
    void RegisterCallback(TargetReachedCallback callback = null)
    {
        if (callback != null)
        {
            NotificationCallback = callback;
            OnTargetReached += callback;
        }
            
    }

    /// <summary>
    /// Removes only the stored callback from the event and forgets it. Delegates added by earlier
    /// registrations stay in the event.
    /// </summary>
    void UnregisterCallback()
    {
        if (OnTargetReached != null)
        {
            OnTargetReached -= NotificationCallback;
            NotificationCallback = null;
        }

    }
}
