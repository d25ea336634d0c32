/*
 * Runs a timed two-stage state machine for an artifact. Once Activate gives it a throwable, Update
 * waits until the charge deadline and calls DoChargedEffect. It then waits a second delay and
 * calls the pre-explosion and explosion effects, after which it stays Disabled. Deactivate, which
 * also runs on destroy, stops updates and pushes both deadlines to float.MaxValue.
 */
using UnityEngine;

public class ExplosiveArtifact : MonoBehaviour
{
    /// <summary>
    /// Blocks Activate from running again until Deactivate clears it.
    /// </summary>
    private bool activated;
    private ExplosiveState explosiveState;
    private ThrowableItem throwable;
    private float chargedTime;
    private float explosionTime;

    private void OnDestroy()
    {
        Deactivate();
    }

    private void Update()
    {
        if (!activated)
        {
            return;
        }

        switch (explosiveState)
        {
            case ExplosiveState.Charging:
                Charging();
                break;
            case ExplosiveState.Explode:
                Explode();
                break;
            case ExplosiveState.Disabled:
                break;
        }

    }

    internal void Activate(ThrowableItem throwable)
    {
        if (activated)
        {
            return;
        }

        activated = true;

        this.throwable = throwable;
        // With chargeTime 2 and an Activate at Time.time 10, the charged effect fires on the first
        // Update after 12.
        chargedTime = Time.time + throwable.itemSetup.chargeTime;
        explosiveState = ExplosiveState.Charging;
    }

    internal void Deactivate()
    {
        activated = false;
        chargedTime = float.MaxValue;
        explosionTime = float.MaxValue;
    }

    internal bool IsCharging()
    {
        return explosiveState == ExplosiveState.Charging;
    }

    private void Charging()
    {
        if (chargedTime < Time.time)
        {
            throwable.DoChargedEffect();

            // The explosion delay counts from the moment charging completes, not from Activate.
            explosionTime = Time.time + throwable.itemSetup.timeToWaitBeforeExplode;
            explosiveState = ExplosiveState.Explode;

            // Setting this to MaxValue means this branch can never fire again.
            chargedTime = float.MaxValue;
        }
    }

    private void Explode()
    {
        if (explosionTime < Time.time)
        {
            throwable.DoPreExplosionEffect();
            throwable.DoExplosionEffect();

            // Disabled makes Update do nothing from now on, even though activated stays true.
            explosiveState = ExplosiveState.Disabled;
            explosionTime = float.MaxValue;
        }
    }

}
