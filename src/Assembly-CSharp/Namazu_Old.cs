/*
 * Gives a head a repeating quake cycle run from Update by three timestamps, where float.MaxValue
 * means off. While idle, reaching timeToShakeEffects starts a shake: animation, depth of field
 * focused on the head, optional cinematic lines. 0.5 s later ShakeGround shakes the cameras and
 * makes the other players stumble. At 1.5 s StopShaking ends the shake and the next start is set 3
 * s on. ResetState, used by Restart and by Detach while owned, returns it to idle with a fresh 3 s
 * wait.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class Namazu_Old : Head
{
    #region Const Variables

    /// <summary>
    /// Wait before a shake starts, counted from Awake, from each shake's end, or from a reset.
    /// </summary>
    const float SHAKE_EFFECTS_TIME = 3.0f;
    const float SHAKE_GROUND_DELAY = 0.5f;
    /// <summary>
    /// Used both as the shake's length from its start and as the camera shake and cinematic lines
    /// duration.
    /// </summary>
    const float SHAKE_TIME = 1.5f;

    public static int shakeTrigger = Animator.StringToHash("Shake");

    #endregion

    #region Public Variables

    public AudioClip panicSfx;
    public GameObject cinematicLinesPrefab;
    public bool showCinematicLines = false;

    #endregion

    #region Private Variables

    PlayerManager playerManager;

    bool shaking = false;

    public Animator anim;

    float timeToShakeEffects = float.MaxValue;
    float timeToShakeGround = float.MaxValue;
    float timeToStopShaking = float.MaxValue;

    #endregion

    #region Public Methods

    internal void PlayShakeAnim()
    {
        anim.SetTrigger(shakeTrigger);
    }

    #endregion

    #region Override Functions

    protected override void RestartAnimation()
    {
        anim.ResetTrigger(shakeTrigger);

        anim.Rebind();
        anim.enabled = true;
        anim.Play("Idle", 0, 0f);
    }

    #endregion

    #region MonoBehaviour Functions

    public override void Awake()
    {
        base.Awake();

        playerManager = SceneController.instance.matchController.playerManager;
        ScheduleNextShake();
    }

    /// <summary>
    /// Example: effects fire at t = 10, ground shake at 10.5, stop at 11.5, next effects at 14.5;
    /// the strict comparisons fire on the first frame after each time.
    /// </summary>
    void Update()
    {
        if (shaking)
        {
            if (Time.time > timeToShakeGround)
            {
                // Cleared before calling so the ground shake happens once per shake.
                timeToShakeGround = float.MaxValue;
                ShakeGround();
            }

            if (Time.time > timeToStopShaking)
            {
                // Rescheduling here is what leaves the idle branch a future time;
                // timeToShakeEffects is never cleared while shaking.
                ScheduleNextShake();
                StopShaking();
            }
        }
        else
        {
            if (Time.time > timeToShakeEffects)
            {
                timeToStopShaking = Time.time + SHAKE_TIME;
                timeToShakeGround = Time.time + SHAKE_GROUND_DELAY;
                ShakeEffects();
            }
        }
    }

    #endregion

    #region Override Functions

    internal override void AssignPlayerToHead(PlayerController newOwner)
    {
        base.AssignPlayerToHead(newOwner);
    }

    public override void Restart()
    {
        // State is reset before base.Restart.
        ResetState();
        base.Restart();
    }

    protected override void Detach()
    {
        // Only an owned head's cycle is reset; detaching an unowned head keeps its timers.
        if (HasOwner())
        {
            ResetState();
        }

        base.Detach();
    }

    #endregion

    #region Private Methods

    private void ResetState()
    {
        if (shaking)
        {
            StopShaking();
        }
        ScheduleNextShake();
        timeToShakeGround = float.MaxValue;
        timeToStopShaking = float.MaxValue;
        // Reactivates the head in case it was hidden.
        gameObject.SetActive(true);
    }

    private void ShakeEffects()
    {
        shaking = true;
        PlayShakeAnim();

        // The depth of field effect is optional; without it only the animation and lines mark the
        // shake.
        DepthOfField depthOfField = Camera.main.gameObject.GetComponent<DepthOfField>();
        if(depthOfField != null) {
            depthOfField.enabled = true;
            depthOfField.focalTransform = transform;
        }
        
        if (showCinematicLines)
        {
            GameObject cinematicLinesGO = Instantiate(cinematicLinesPrefab);
            CinematicLines cinematicLines = cinematicLinesGO.GetComponent<CinematicLines>();
            cinematicLines.DelayedDestroy(SHAKE_TIME);
        }
    }

    private void ShakeGround()
    {
        CameraController.ShakeAndAberrateCameras(SHAKE_TIME);

        Vector3 headPosition = headController.renderer.transform.position;
        // Stumble starts from the head renderer's position, with ownerPlayer passed in.
        playerManager.StumbleAllOtherPlayers(headPosition, ownerPlayer);
    }

    private void ScheduleNextShake()
    {
        timeToShakeEffects = Time.time + SHAKE_EFFECTS_TIME;
    }

    private void StopShaking()
    {
        shaking = false;

        DepthOfField depthOfField = Camera.main.gameObject.GetComponent<DepthOfField>();
        if (depthOfField != null)
        {
            depthOfField.enabled = false;
            depthOfField.focalTransform = null;
        }
    }

    #endregion

}
