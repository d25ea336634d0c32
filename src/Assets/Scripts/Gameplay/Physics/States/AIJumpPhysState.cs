/*
 * Entering runs only the base Start; Init, End and Run are empty, so physics settings carry over.
 */
using UnityEngine;

public class AIJumpPhysState : PhysicsState
{
    public AIJumpPhysState() { }

    internal void Init(PlayerController player)
    {
    }

    internal override void Start()
    {
        base.Start();
    }

    internal override void End()
    {
    }

    internal override void Run()
    {
    }
}
