/*
 * The Tezca artifact creates a smoke wall when activated. The pre-explosion step spawns a charge
 * effect and plays a start sound and a looping sound. The explosion spawns the smoke wall, moves
 * the looping sound under it, tells its particle loop to stop looping, and removes the artifact
 * through ProjectileManager.
 */
using UnityEngine;

public class ThrowableTezcaArtifact : ThrowableItem
{
    private AudioSource smokeLoop;
    private ParticleLoopController particleLoop;

    protected override void Awake()
    {
        base.Awake();

        InitializeItem(ItemType.TezcaArtifact);
    }

    internal override void Activate()
    {
        base.Activate();

        DoPreExplosionEffect();
        DoExplosionEffect();
    }

    internal override void ExecuteImmediately()
    {
        base.ExecuteImmediately();

        DoPreExplosionEffect();
        DoExplosionEffect();
    }

    internal override void DoPreExplosionEffect()
    {
        effectManager.SpawnItemTezcaCharged(transform);
        audioManager.PlaySfx(Assets.fx.tezcatlipocaSmokeStart, transform.position);
        // smokeLoop must be set before DoExplosionEffect reparents it; the call order in Activate
        // and ExecuteImmediately ensures this.
        smokeLoop = audioManager.PlaySfx(Assets.fx.tezcatlipocaSmokeLoop, transform.position);
    }

    internal override void DoExplosionEffect()
    {
        GameObject smoke = effectManager.SpawnItemTezcaSmokeWall(transform.position);

        particleLoop = smoke.GetComponent<ParticleLoopController>();
        // Reparenting moves the loop under the smoke wall, so it is no longer a child of this
        // object when DestroySilently destroys it.
        smokeLoop.transform.SetParent(smoke.transform);

        particleLoop.DisableLooping(10);

        DestroySilently();
    }

    internal override void Use(PlayerController thrownBy, Vector3 position, Quaternion rotation, float throwCharge)
    {
        audioManager.PlaySfx(Assets.fx.throwPie, transform.position);

        Throw(thrownBy, throwCharge, position, rotation);
    }

    private void DestroySFX()
    {
        if (smokeLoop != null) Destroy(smokeLoop.gameObject);
    }

}
