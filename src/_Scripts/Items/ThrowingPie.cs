/*
 * The basic pie. Use plays the throw sounds, throws the pie and records a throw stat. Activate or
 * ExecuteImmediately spawns a pie explosion credited to thrownBy and removes the pie. When it hits
 * another pie in flight, it also spawns an expansive wave along its horizontal throw direction
 * before exploding.
 */
using UnityEngine;

public class ThrowingPie : ThrowableItem
{
    private AudioSource audioSource;

    protected override void Awake()
    {
        audioSource = GetComponent<AudioSource>();

        base.Awake();

        InitializeItem(ItemType.Pie);
    }

    internal override void Activate()
    {
        base.Activate();

        DoExplosionEffect();
    }

    internal override void ExecuteImmediately()
    {
        base.ExecuteImmediately();

        DoExplosionEffect();
    }

    internal override void Use(PlayerController thrownBy, Vector3 position, Quaternion rotation, float throwCharge)
    {
        audioManager.PlaySfx(Assets.fx.throwPie, transform.position);
        audioSource.Play();

        Throw(thrownBy, throwCharge, position, rotation);

        // The stat is credited to the player passed to Use, before any later deflect.
        statsManager.AddThrowingPie(thrownBy);
    }

    internal override void DoExplosionEffect()
    {
        GameObject pieExplosion = effectManager.SpawnPieExplosion(transform.position);
        var explosion = pieExplosion.GetComponent<Explosion>();
        explosion.Explode(thrownBy);
        DestroySilently();
    }

    protected override void HandleProjectileCollision()
    {
        base.HandleProjectileCollision();

        if (HasCollidedWithItem(ItemType.Pie))
        {
            // The vertical part is dropped so that the wave faces along the ground.
            Vector3 right = throwDir;
            right.y = 0;
            Quaternion rotation = Quaternion.LookRotation(right);

            GameObject piePieExplosion = effectManager.SpawnPiePieExplosion(thrownBy.teamColor, transform.position, rotation);
            var expansiveWave = piePieExplosion.GetComponent<ExpansiveWave>();

            // The wave ends 10 units ahead along the horizontal direction; 80 degrees converts to
            // about 1.40 radians.
            float force = 10;
            float height = 80 * Mathf.Deg2Rad;

            expansiveWave.Execute(thrownBy, transform.position, transform.position + (right.normalized * force), height);
        }

        // The pie explodes after any projectile hit, whether or not the other item was a pie.
        Activate();
    }
}
