/*
 * Moves a platform through a timed cycle when a sink is requested: Raised, Shaking, Sunking,
 * Sunked, Raising, Emerging and back to Raised. Each Start method sets the state, plays its sound
 * or animation and stores a Time.time deadline. Update then moves to the next step once that
 * deadline has passed. The link group is off from the start of shaking until emerging begins.
 */
using UnityEngine;

public class VulcanoPlatform : MonoBehaviour
{
    public GameObject model;
    public GameObject sunkingVFX;
    public OffMeshLinkGroup inputGroup;
    public Animator anim;
    static int shake = Animator.StringToHash("Shake");
    static int sunk = Animator.StringToHash("Sunk");
    static int raise = Animator.StringToHash("Raise");

    EffectManager effectManager;
    AudioManager audioManager;

    PlatformState platformState;

    /// <summary>
    /// These are the default durations in seconds, replaced by SetMovementTimes.
    /// </summary>
    float shakingTime   = 2f;
    float sunkingTime   = 2f;
    float sunkedTime    = 2f;
    float raisingTime   = 1.6f;
    float emergeTime    = 0.4f;

    float timeToStartSinking;
    float timeToStaySunk;
    float timeToStayRaised;
    float timeToStartRaising;
    float timeToEmerge;
    /// <summary>
    /// This stays false until the first accepted SunkPlatform call, so Update does nothing before
    /// then.
    /// </summary>
    bool initialized;

    void Start()
    {
        this.effectManager = SceneController.instance.matchController.effectManager;
        this.audioManager = GameManager.instance.audioManager;
    }

    /// <summary>
    /// Stores the durations and puts the state back to Raised without touching the animator.
    /// </summary>
    internal void SetMovementTimes(float shakingTime, float sunkingTime, float sunkedTime, float raisingTime, float emergeTime)
    {
        this.shakingTime = shakingTime;
        this.sunkingTime = sunkingTime;
        this.sunkedTime = sunkedTime;
        this.raisingTime = raisingTime;
        this.emergeTime = emergeTime;

        this.StartStayRaised();
    }
    
    /// <summary>
    /// Requests are accepted only while Raised, so calls made during a cycle are dropped, not
    /// queued.
    /// </summary>
    internal void SunkPlatform()
    {
        if (platformState == PlatformState.Raised)
        {
            this.initialized = true;
            this.StartShaking();
        }
    }

    /// <summary>
    /// With the default durations and a request at t=10, shaking lasts until 12, sinking until 14,
    /// sunk until 16, raising until 17.6 and emerging until 18. Each deadline counts from the frame
    /// its step began, so a step can run up to one frame longer.
    /// </summary>
    void Update()
    {
        if (!initialized)
            return;

        if (platformState == PlatformState.Shaking)
        {
            if (Time.time > this.timeToStartSinking)
            {
                this.StartSinking();
            }
            return;
        }

        if (platformState == PlatformState.Sunking)
        {
            if (Time.time > this.timeToStaySunk)
            {
                this.StartStaySunk();
            }
            return;
        }

        if (platformState == PlatformState.Sunked)
        {
            if (Time.time > this.timeToStartRaising)
            {
                this.StartRaising();
            }
            return;
        }

        if (platformState == PlatformState.Raising)
        {
            if (Time.time > this.timeToEmerge)
            {
                this.StartEmerging();
            }
            return;
        }

        if (platformState == PlatformState.Emerging)
        {
            if (Time.time > this.timeToStayRaised)
            {
                this.StartStayRaised();
            }
            return;
        }
    }
    
    void PlayShakeAnim()
    {
        this.anim.SetTrigger(shake);
    }

    void PlaySunkingAnim()
    {
        this.anim.SetTrigger(sunk);
    }

    void PlayRaisingAnim()
    {
        this.anim.SetTrigger(raise);
    }

    void StartShaking()
    {
        this.platformState = PlatformState.Shaking;

        // The ring effect is spawned 2 units above the model.
        this.effectManager.SpawnSunkingRing(this.sunkingVFX, this.model.transform.position + Vector3.up * 2f);

        this.audioManager.PlaySfx(Assets.fx.platformShake, this.transform.position);

        this.PlayShakeAnim();
        
        this.inputGroup.Deactivate();

        // Each deadline is counted from now, so the total cycle is the sum of the five durations
        // plus frame delays.
        this.timeToStartSinking  = Time.time + this.shakingTime;
    }

    void StartSinking()
    {
        this.platformState = PlatformState.Sunking;

        this.audioManager.PlaySfx(Assets.fx.platformSubmerge, this.transform.position);
        
        this.PlaySunkingAnim();
        
        this.timeToStaySunk = Time.time + this.sunkingTime;
    }

    void StartStaySunk()
    {
        this.platformState = PlatformState.Sunked;
        this.timeToStartRaising = Time.time + this.sunkedTime;
    }

    void StartRaising()
    {
        this.platformState = PlatformState.Raising;

        this.PlayRaisingAnim();

        this.audioManager.PlaySfx(Assets.fx.platformEmerge, this.transform.position);

        this.timeToEmerge = Time.time + this.raisingTime;
    }

    void StartEmerging()
    {
        this.platformState = PlatformState.Emerging;
        
        // The link group comes back on as the platform emerges, before the state returns to
        // Raised.
        this.inputGroup.Activate();

        this.timeToStayRaised = Time.time + this.emergeTime;
    }

    void StartStayRaised()
    {
        this.platformState = PlatformState.Raised;
    }

    void ResetAnimation()
    {
        this.anim.ResetTrigger(shake);
        this.anim.ResetTrigger(sunk);
        this.anim.ResetTrigger(raise);
        this.anim.Rebind();
        this.anim.enabled = true;
        this.anim.Play("Idle", 0, 0f);
    }
}
