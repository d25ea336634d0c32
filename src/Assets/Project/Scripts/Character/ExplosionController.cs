/*
 * Pushes a player away from an explosion, switching to explode physics, disabling root motion and
 * starting the roll animation on the first hit. The exploded flag makes that switch happen once
 * per life, while every call still adds the impulse and vibration. Restart clears the flag so a
 * later explosion switches mode again.
 */
using UnityEngine;

public class ExplosionController : PlayerMono {

    // REFERENCES

    // components

    private PhysController physController;
    private Rigidbody rigidbody;
    private PlayerAnimatorParameters animParams;
    private PlayerAnimatorState animState;

    // PRIVATE VARIABLES

    private bool exploded;

    // LIFE CYCLE

    protected override void OnPlayerInitialized() {
        physController = playerController.physController;
        rigidbody = playerController.rigidbody;
        animParams = playerController.animParams;
        animState = playerController.animState;
    }

    // CLASS METHODS

    public void Explode(float force, Vector3 explosionPosition, float radius, float upwardsForce) {
        if (!exploded) {
            exploded = true;
            physController.SetMode_Explode();
            animState.rootMotion = false;
            animState.ResetUpperBody();
            animParams.Roll();
        }

        // Impulse mode applies the whole force at once; the force is added on every call, not just
        // the first.
        rigidbody.AddExplosionForce(force, explosionPosition, radius, upwardsForce, ForceMode.Impulse);
        playerController.SetTimedVibration(Assets.vibration.pieExplosion);
    }

    public void Restart() {
        exploded = false;
    }
}
