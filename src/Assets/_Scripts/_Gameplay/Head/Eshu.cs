/*
 * Hands a head between physics and a navigation agent: being thrown marks it off the ground, being
 * held or landing marks it on the ground, and landing switches physics off and the agent back on.
 */
using UnityEngine;

public class Eshu : Head
{
    public override void Start()
    {
        base.Start();

        DisableEvilMode();
    }

    public override void Attack()
    {
        base.Attack();
    }

    public override void Restart()
    {
        locomotionHead.Restart();
        ResetState();
        base.Restart();
    }

    public override void Throw(PlayerController thrownBy, float throwCharge, Vector3 position, Quaternion rotation)
    {
        locomotionHead.IsOnGround(false);
        base.Throw(thrownBy, throwCharge, position, rotation);
    }

    internal override void AssignPlayerToHead(PlayerController newOwner)
    {
        // The agent is stopped and disabled before base assignment so it no longer drives the head
        // once a player holds it.
        locomotionHead.IsOnGround(true);
        locomotionHead.StopHead();
        locomotionHead.DisableAgent();

        base.AssignPlayerToHead(newOwner);
    }

    protected override void Detach()
    {
        if (!HasOwner()) return;

        ResetState();
        base.Detach();
    }

    protected override void HandleGroundContact(Collision other)
    {
        base.HandleGroundContact(other);

        Debug.Log("Head landed");

        DisablePhysics();

        locomotionHead.IsOnGround(true);
        locomotionHead.EnableAgent();
    }

    private void ResetState()
    {

    }
}
