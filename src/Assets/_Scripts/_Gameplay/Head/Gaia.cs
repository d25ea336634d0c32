/*
 * Plays a rolling sound whose volume and pitch follow the head's spin, and fires attach or detach
 * animator triggers when a player takes or drops it. Update calls UpdateSFX every frame.
 */
using UnityEngine;

public class Gaia : Head
{
    private const float MAX_VOLUME = 0.5f;
    public const float VELOCITY_SFX_FACTOR = 8.0f;

    [Header("Gaia Attributes")]
    public Animator anim;

    private AudioSource audioSource;

    private int attach = Animator.StringToHash("Attach");
    private int detach = Animator.StringToHash("Detach");

    private float timeToDisconnect;

    public override void Start()
    {
        base.Start();

        DisableEvilMode();

        audioSource = GetComponent<AudioSource>();
    }

    private bool IsRolling()
    {
        if (ownerPlayer != null) return false;

        float sqrMag = rigidbody.angularVelocity.sqrMagnitude;

        return (sqrMag < VELOCITY_SFX_FACTOR ? false : true);
    }

    private void UpdateSFX()
    {
        if (ownerPlayer != null && audioSource.isPlaying)
        {
            audioSource.Pause();
        }
        else
        {
            float sqrMag = rigidbody.angularVelocity.sqrMagnitude;

            // Volume is the squared angular speed over VELOCITY_SFX_FACTOR, clamped to 0-1;
            // example: 2 rad/s gives 4 / 8 = 0.5, and about 2.83 rad/s or more gives full volume.
            float volume = Mathf.Clamp01(sqrMag / VELOCITY_SFX_FACTOR);
            audioSource.volume = volume;

            // Pitch follows volume but is held at 0.01 at the bottom instead of dropping toward
            // zero.
            if (volume > 0.01f)
            {
                audioSource.pitch = volume;
            }
            else
            {
                audioSource.pitch = 0.01f;
            }

            if (!audioSource.isPlaying) audioSource.Play();
        }
    }

    public void Update()
    {
        UpdateSFX();
    }

    internal override void AssignPlayerToHead(PlayerController newOwner)
    {
        base.AssignPlayerToHead(newOwner);

        PlayAttachAnim();
    }

    protected override void Detach()
    {
        if (!HasOwner()) return;

        PlayDetachAnim();

        base.Detach();
    }

    protected override void RestartAnimation()
    {
        // Triggers are cleared before Rebind so a queued attach or detach can't fire once the
        // animator restarts in Idle.
        anim.ResetTrigger(attach);
        anim.ResetTrigger(detach);

        anim.Rebind();
        anim.enabled = true;
        anim.Play("Idle", 0, 0f);
    }

    internal void PlayAttachAnim()
    {
        anim.SetTrigger(attach);
    }

    internal void PlayDetachAnim()
    {
        anim.SetTrigger(detach);
    }
}
