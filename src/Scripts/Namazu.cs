/*
 * A head that drives a NamazuWaveAttack. Waves run after Restart, stop when a player grabs the
 * head, and resume on landing if the wave component reports its process disabled. Detaching from
 * an owner stops the waves and reactivates the object before the base detach.
 */
using UnityEngine;

public class Namazu : Head
{
    private NamazuWaveAttack wave;

    public override void Awake()
    {
        base.Awake();
        wave = GetComponent<NamazuWaveAttack>();
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Restart()
    {
        ResetState();
        base.Restart();
        wave.StartThrowingWaves();
    }

    internal override void AssignPlayerToHead(PlayerController newOwner)
    {
        base.AssignPlayerToHead(newOwner);
        wave.StopThrowingWaves();
    }

    internal bool IsThrowingWaves()
    {
        return wave.IsThrowingWaves();
    }

    protected override void HandleGroundContact(Collision other)
    {
        base.HandleGroundContact(other);

        if (wave.IsProcessDisabled())
        {
            wave.StartThrowingWaves();
        }
    }

    /// <summary>
    /// Resets only when an owner exists, since base.Detach also returns early otherwise.
    /// </summary>
    protected override void Detach()
    {
        if (HasOwner())
        {
            ResetState();
        }
        base.Detach();
    }

    internal override void ForceActivateEffect()
    {
        wave.StartThrowingWaves();
    }

    internal override void ForceDeactivateEffect()
    {
        wave.StopThrowingWaves();
    }

    /// <summary>
    /// Stops the waves and ensures the object is active; Restart runs this before the base restart.
    /// </summary>
    private void ResetState()
    {
        wave.StopThrowingWaves();
        gameObject.SetActive(true);
    }
}
