/*
 * A head that, once the match start timer finishes, cycles the game time scale through normal,
 * slowed (0.4) and sped-up (2) states. It draws states in shuffled order from RandomIndexTracker
 * and holds each one for a random interval. Each switch updates the animator, material, world VFX
 * and a UI effect, plays a sound only on an actual change, then applies or removes the scale
 * through GameTimer. Restart resets the cycle and the animation before the base head restart, and
 * disabling the head outside the normal state restores normal time.
 */
using UnityEngine;

public class Kali : Head
{
    /// <summary>
    /// Update divides rolled durations by these scales to get its threshold on accumulated
    /// deltaTime; for example, a 3 s slow roll gives 7.5 and a 10 s fast roll gives 5.
    /// </summary>
    private const float deceleratedTimeScale = 0.4f;
    private const float acceleratedTimeScale = 2f;

    public enum KaliState
    {
        Normal = 0,
        Accelerated,
        Decelerated,
        Max
    }

    [Header("Kali Attributes")]
    public Animator anim;
    /// <summary>
    /// Trigger hashes for the animator; ResetAnimation clears all three before rebinding.
    /// </summary>
    private int normal = Animator.StringToHash("Normal");
    private int accelerate = Animator.StringToHash("Accelerate");
    private int decelerate = Animator.StringToHash("Decelerate");
    public GameObject uiEffectPrefab;

    [MinMaxRange(0.0f,10.0f)]
    public MinMaxRange normalTimeInterval;
    [MinMaxRange(0.0f,10.0f)]
    public MinMaxRange decelerateTimeInterval;
    [MinMaxRange(0.0f,20.0f)]
    public MinMaxRange accelerateTimeInterval;

    [Header("Kali Materials")]
    public Material acceleratedMat;
    public Material deceleratedMat;
    public Material normalMat;

    private float accumulatedTime;
    private float timeToChange;
    private KaliState currentState;
    private GameTimer gameTimer;
    private Renderer renderer;
    private GameObject kaliSlowVfx;
    private GameObject kaliFastVfx;
    private KaliEffect uiEffect;

    /// <summary>
    /// Sized to the three states in Awake and reshuffled by Update whenever it runs out of indexes.
    /// </summary>
    private RandomIndexTracker indexTracker = new RandomIndexTracker();

    /// <summary>
    /// Holds Update back until OnStartTimerFinished fires; nothing sets it back to true, so later
    /// restarts resume cycling immediately.
    /// </summary>
    private bool waitingToStart = true;

    private BlendshapeProfile fastBlendshape;
    private BlendshapeProfile slowBlendshape;
    private BlendshapeProfile idleBlendshape;

    /// <summary>
    /// Subscribes to the start-timer event here and unsubscribes in OnDestroy; the UI effect is a
    /// separate instantiated object.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        gameTimer = GameManager.instance.gameTimer;

        indexTracker.SetAmountOfIndexes((int)KaliState.Max);

        SceneController.instance.matchController.OnStartTimerFinished += StartTimerFinished;

        uiEffect = Utils.Instantiate<KaliEffect>(uiEffectPrefab,"KaliEffect");
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        Destroy(kaliSlowVfx);
        Destroy(kaliFastVfx);

        SceneController.instance.matchController.OnStartTimerFinished -= StartTimerFinished;
    }

    /// <summary>
    /// If the head is disabled while time is altered, this restores normal time and fades out the
    /// UI but leaves currentState unchanged.
    /// </summary>
    public void OnDisable()
    {
        if (currentState != KaliState.Normal)
        {
            gameTimer.UnapplyKaliTimeScale();
            uiEffect.PlayNormal();
        } 
    }

    /// <summary>
    /// Both time VFX are spawned attached to this transform and stay hidden until a state switch
    /// shows one.
    /// </summary>
    public override void Start()
    {
        DisableEvilMode();
        base.Start();

        renderer = headController.renderer;

        kaliSlowVfx = effectManager.SpawnKaliSlowTimeEffect(this.transform);
        kaliFastVfx = effectManager.SpawnKaliFastTimeEffect(this.transform);
        kaliSlowVfx.SetActive(false);
        kaliFastVfx.SetActive(false);
    }

    /// <summary>
    /// Accumulates frame time while the match has started and is not paused. Once the total passes
    /// timeToChange, it draws the next state, sets a new threshold, switches and zeroes the
    /// accumulator; because the comparison is strict, after a reset the first switch needs one
    /// frame with positive deltaTime.
    /// </summary>
    private void Update()
    {
        if (waitingToStart)
            return;

        if (gameTimer.isPaused)
            return;

        accumulatedTime += Time.deltaTime;

        if (accumulatedTime > timeToChange)
        {
            if (!indexTracker.HasMoreIndexes())
            {
                indexTracker.Shuffle();
            }

            float duration = 0.0f;

            switch ((KaliState)indexTracker.GetIndex())
            {
                case KaliState.Decelerated:
                    duration = decelerateTimeInterval.GetRandomValue();
                    timeToChange = duration / deceleratedTimeScale;
                    SwitchToDeceleratedMode(duration);
                    break;
                case KaliState.Accelerated:
                    duration = accelerateTimeInterval.GetRandomValue();
                    timeToChange = duration / acceleratedTimeScale;
                    SwitchToAcceleratedMode(duration);
                    break;
                // Normal, and any other index, uses the normal interval without dividing it.
                default:
                    timeToChange = normalTimeInterval.GetRandomValue();
                    SwitchToNormalMode();
                    break;
            }
            accumulatedTime = 0.0f;
        }
    }

    /// <summary>
    /// Clears pending triggers and rebinds so the animator restarts in "Normal" from time 0, and
    /// sets the UI effect fading out.
    /// </summary>
    public void ResetAnimation()
    {
        anim.ResetTrigger(normal);
        anim.ResetTrigger(accelerate);
        anim.ResetTrigger(decelerate);

        anim.Rebind();
        anim.enabled = true;

        anim.Play("Normal", 0, 0f);

        uiEffect.PlayNormal();
    }

    /// <summary>
    /// ResetKali runs first, removing any applied time scale before the base restart respawns the
    /// head.
    /// </summary>
    public override void Restart()
    {
        ResetKali();
        ResetAnimation();
        base.Restart();
    }

    internal override void AssignPlayerToHead(PlayerController newOwner)
    {
        base.AssignPlayerToHead(newOwner);
    }

    // Normal time animation events
    private void PlayNormalAnim()
    {
        anim.SetTrigger(normal);
    }

    // Accelerate time animation events
    private void PlayAccelerateAnim()
    {
        anim.SetTrigger(accelerate);
    }

    // Decelerate time animation events
    private void PlayDecelerateAnim()
    {
        anim.SetTrigger(decelerate);
    }

    /// <summary>
    /// Zeroes both timers so the cycle switches on the next Update that advances time;
    /// currentState, the material and the VFX are left as they are.
    /// </summary>
    private void ResetKali()
    {
        indexTracker.Clear();
        indexTracker.Shuffle();
        accumulatedTime = 0.0f;
        timeToChange = 0.0f;
        gameTimer.UnapplyKaliTimeScale();
    }

    private void StartTimerFinished()
    {
        waitingToStart = false;
    }

    /// <summary>
    /// The sound plays only when the state really changes, but the animation, UI, material and VFX
    /// are reapplied even when the same state is drawn twice.
    /// </summary>
    private void SwitchToDeceleratedMode(float duration)
    {
        if (currentState != KaliState.Decelerated)
        {
            audioManager.PlaySfx(Assets.fx.kaliTimeSlow, transform.position);
        }
        PlayDecelerateAnim();
        uiEffect.PlaySlow();
        renderer.material = deceleratedMat;
        currentState = KaliState.Decelerated;
        kaliSlowVfx.SetActive(true);
        kaliFastVfx.SetActive(false);

        gameTimer.ApplyKaliTimeScale(deceleratedTimeScale);
    }

    private void SwitchToAcceleratedMode(float duration)
    {
        if (currentState != KaliState.Accelerated)
        {
            audioManager.PlaySfx(Assets.fx.kaliTimeFast, transform.position);
        }
        PlayAccelerateAnim();
        uiEffect.PlayFast();
        renderer.material = acceleratedMat;
        currentState = KaliState.Accelerated;
        kaliSlowVfx.SetActive(false);
        kaliFastVfx.SetActive(true);

        gameTimer.ApplyKaliTimeScale(acceleratedTimeScale);
    }

    private void SwitchToNormalMode()
    {
        if (currentState != KaliState.Normal)
        {
            audioManager.PlaySfx(Assets.fx.kaliTimeNormal, transform.position);
        }
        PlayNormalAnim();
        uiEffect.PlayNormal();
        renderer.material = normalMat;
        currentState = KaliState.Normal;
        kaliSlowVfx.SetActive(false);
        kaliFastVfx.SetActive(false);

        gameTimer.UnapplyKaliTimeScale();
    }
}
