/*
 * The Skadi artifact has no timer: Activate or ExecuteImmediately run the pre-explosion step (an
 * effect and two sounds) and then the explosion. The explosion spawns a Skadi explosion whose
 * SphereWave is credited to the current thrower, then removes the artifact through
 * ProjectileManager.
 */
using UnityEngine;

public class ThrowableSkadiArtifact : ThrowableItem
{
    protected override void Awake()
    {
        base.Awake();

        InitializeItem(ItemType.SkadiArtifact);
    }

    internal override void Activate()
    {
        base.Activate();

        // Both steps run in the same call, so the pre-explosion effect and the blast appear
        // together.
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
        effectManager.SpawnItemSkadiPreExplosion(transform.position);
        audioManager.PlaySfx(Assets.voi.skadiExplode, transform.position);
        audioManager.PlaySfx(Assets.fx.skadiCharge, transform.position);
    }

    internal override void DoExplosionEffect()
    {
        GameObject skadiExplosion = effectManager.SpawnItemSkadiExplosion(transform.position);

        var wave = skadiExplosion.GetComponentInChildren<SphereWave>();
        // After a deflect, thrownBy is the deflecting player, so the wave is credited to them.
        wave.SetLastCarrier(thrownBy);

        DestroySilently();
    }

    internal override void Use(PlayerController thrownBy, Vector3 position, Quaternion rotation, float throwCharge)
    {
        audioManager.PlaySfx(Assets.fx.throwPie, transform.position);

        Throw(thrownBy, throwCharge, position, rotation);
    }

}
