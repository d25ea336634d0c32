/*
 * A volume marking the playable stage, acting on objects when they leave it rather than when they
 * enter. Leaving players and frozen players die as out of bounds, with the out-of-bounds sound.
 * Leaving heads get an out-of-bounds effect and restart, and leaving projectiles are handed to the
 * projectile manager.
 */
using UnityEngine;

public class StageLimits : MonoBehaviour
{
    AudioManager audioManager;
    EffectManager effectManager;

    void Awake()
    {
        this.audioManager = GameManager.instance.audioManager;
    }

    /// <summary>
    /// This fires only when a collider stops overlapping, so an object must have been inside the
    /// volume for its exit to count.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(Tags.PLAYER_MODEL))
        {
            this.ProcessPlayerExit(other);
            return;
        }

        if (other.CompareTag(Tags.HEAD_COLLIDER))
        {
            this.ProcessHeadExit(other);
            return;
        }

        if (other.CompareTag(Tags.PROJECTILE))
        {
            this.ProcessPieExit(other);
            return;
        }

        if(other.CompareTag(Tags.PLAYER_FROZEN))
        {
            this.ProcessPlayerFrozenExit(other);
            return;
        }
    }

	void Start ()
    {
        // The effect manager is fetched here in Start, while the audio manager is fetched in
        // Awake.
        this.effectManager = SceneController.instance.matchController.effectManager;
    }

    void ProcessPlayerExit(Collider collider)
    {
        PlayerController player = collider.transform.GetComponentInParent<PlayerController>();
        CharacterHealth health = player.characterHealth;
        // An already dead player leaving the stage gets no second death, sound or vibration.
        if (health.IsAlive())
        {
            health.Die(AttackedWith.OutOfBounds, true);
            this.audioManager.PlaySfx(Assets.fx.impactOutOfBounds, collider.transform.position);
            player.SetTimedVibration(Assets.vibration.outOfStage);
            return;
        }
    }

    void ProcessHeadExit(Collider collider)
    {
        // The effect is spawned at the head's position before the restart.
        effectManager.SpawnHeadOutOfBounds(collider.transform.position);
        HeadColliderController head = collider.transform.GetComponent<HeadColliderController>();
        head.headController.Restart(HeadRestartReason.OutOfBounds);
    }

    void ProcessPieExit(Collider collider)
    {
        ThrowableItem throwable = collider.gameObject.GetComponent<ThrowableItem>();
        // Projectiles are removed through the manager rather than destroyed directly.
        ProjectileManager.instance.DestroyProjectile(throwable);
    }

    void ProcessPlayerFrozenExit(Collider collider)
    {
        IceCubeController iceController = collider.transform.GetComponentInParent<IceCubeController>();
        iceController.Die(AttackedWith.OutOfBounds);


        audioManager.PlaySfx(Assets.fx.impactOutOfBounds, collider.transform.position);
    }
}
