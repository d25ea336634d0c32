/*
 * A hazard volume that reacts to trigger and collision contacts by the tag of the touching object.
 * Player models and frozen players are killed with the configured attack kind, heads are
 * restarted, and projectiles are either set off or removed. Start picks the splash sounds and
 * effect once, based on attackedWith, so changing that field later does not change the effects.
 * Each handled contact plays the enabled effects at the touching object's position, and heads get
 * the bigger sound.
 */
using UnityEngine;

public class AdvancedDeathArea : MonoBehaviour
{
    /// <summary>
    /// Sets both the kill reason passed to health and ice components and which splash assets LoadFX
    /// picks.
    /// </summary>
    public AttackedWith attackedWith;

    public bool playVfx = true;
    public bool playSfx = true;

    AudioManager audioManager;

    AudioClipProfile splashSfx;
    AudioClipProfile splashSfxBig;
    GameObject splashVfx;

    void Awake ()
    {
        this.audioManager = GameManager.instance.audioManager;
    }

    void Start ()
    {
        this.LoadFX();	
	}

    void OnTriggerEnter(Collider collider)
    {
        this.ProcessCollision(collider.transform);
    }
    
    void OnCollisionEnter(Collision collision)
    {
        this.ProcessCollision(collision.transform);
    }

    /// <summary>
    /// An object carries a single tag, so at most one handler runs, and objects with none of these
    /// tags are ignored.
    /// </summary>
    void ProcessCollision(Transform transform)
    {
        if (transform.CompareTag(Tags.PLAYER_MODEL))
        {
            this.ProcessPlayerCollided(transform);
            return;
        }

        if (transform.CompareTag(Tags.HEAD_COLLIDER))
        {
            this.ProcessHeadBodyCollided(transform);
            return;
        }

        if (transform.CompareTag("Head/Head"))
        {
            this.ProcessHeadCollided(transform);
            return;
        }

        if (transform.CompareTag(Tags.PROJECTILE))
        {
            this.ProcessPieCollided(transform);
            return;
        }

        if (transform.CompareTag(Tags.PLAYER_FROZEN))
        {
            this.ProcessPlayerFrozenCollided(transform);
            return;
        }
    }

    /// <summary>
    /// Unlike the head-collider path, this restarts the object through its own Restart component.
    /// </summary>
    void ProcessHeadCollided(Transform transform)
    {
        this.PlayEffects(transform.position, true);

        Restart restart = transform.GetComponent<Restart>();
        restart.RestartMe();
    }

    void ProcessHeadBodyCollided(Transform transform)
    {
        this.PlayEffects(transform.position, true);

        HeadColliderController headCollider = transform.GetComponent<HeadColliderController>();
        headCollider.headController.Restart(HeadRestartReason.OutOfBounds);
    }

    /// <summary>
    /// The player-model tag is on a child, so the controller is read from the direct parent. The
    /// IsAlive check stops a body that touches again after death from dying twice or splashing
    /// again.
    /// </summary>
    void ProcessPlayerCollided(Transform transform)
    {
        PlayerController playerController = transform.parent.GetComponent<PlayerController>();
        if (playerController.characterHealth.IsAlive())
        {
            playerController.characterHealth.Die(attackedWith, true);
            this.PlayEffects(transform.position, false);
        }
    }

    /// <summary>
    /// No alive check is made here, so every contact by the ice cube calls Die.
    /// </summary>
    void ProcessPlayerFrozenCollided(Transform transform)
    {
        IceCubeController iceController = transform.parent.GetComponent<IceCubeController>();
        iceController.Die(attackedWith);
        this.PlayEffects(transform.position, false);
    }

    /// <summary>
    /// The effects play first. The item's setup then decides whether it fires its effect at once or
    /// is removed without it.
    /// </summary>
    void ProcessPieCollided(Transform transform)
    {
        this.PlayEffects(transform.position, false);

        ThrowableItem throwable = transform.gameObject.GetComponent<ThrowableItem>();
        if (throwable.itemSetup.activateOnDeathArea)
        {
            throwable.ExecuteImmediately();
        }
        else
        {
            throwable.DestroySilently();
        }
    }

    /// <summary>
    /// A null clip is skipped, which is how attack kinds without assets stay silent.
    /// </summary>
    void PlaySfx(Vector3 collisionPoint, bool isBig)
    {
        if (isBig)
        {
            if (this.splashSfxBig != null)
            {
                this.audioManager.PlaySfx(this.splashSfxBig, collisionPoint);
            }
        }
        else
        {
            if (this.splashSfx != null)
            {
                this.audioManager.PlaySfx(this.splashSfx, collisionPoint);
            }
        }
    }

    /// <summary>
    /// The spawned effect is left unparented, and nothing here destroys it.
    /// </summary>
    void PlayVfx(Vector3 collisionPoint)
    {
        if (this.splashVfx != null)
        {
            Instantiate(this.splashVfx, collisionPoint, Quaternion.identity);
        }
    }

    void PlayEffects(Vector3 collisionPoint, bool isBig)
    {
        if (this.playSfx)
            this.PlaySfx(collisionPoint, isBig);

        if (this.playVfx)
            this.PlayVfx(collisionPoint);
    }

    /// <summary>
    /// OutOfBounds and MagicBarrier reuse the normal sound for big impacts, and MagicBarrier has no
    /// visual effect. Any other attack kind sets all three to null, so PlayEffects produces
    /// nothing.
    /// </summary>
    void LoadFX()
    {
        if (this.attackedWith == AttackedWith.Lava)
        {
            this.splashSfx      = Assets.fx.impactLava;
            this.splashSfxBig   = Assets.fx.impactLavaBig;
            this.splashVfx      = Assets.vfx.impactLava;
        }
        else if (this.attackedWith == AttackedWith.OutOfBounds)
        {
            this.splashSfx      = Assets.fx.impactOutOfBounds;
            this.splashSfxBig   = this.splashSfx;
            this.splashVfx      = Assets.vfx.impactOutOfBounds;
        }
        else if (this.attackedWith == AttackedWith.Sand)
        {
            this.splashSfx      = Assets.fx.impactSand;
            this.splashSfxBig   = Assets.fx.impactSandBig;
            this.splashVfx      = Assets.vfx.impactSand;
        }
        else if (this.attackedWith == AttackedWith.Water)
        {
            this.splashSfx      = Assets.fx.impactWater;
            this.splashSfxBig   = Assets.fx.impactWaterBig;
            this.splashVfx      = Assets.vfx.impactWater;
        }
        else if (this.attackedWith == AttackedWith.MagicBarrier)
        {
            this.splashSfx      = Assets.fx.impactMagicBarrier;
            this.splashSfxBig   = this.splashSfx;
            this.splashVfx      = null;
        }
        else
        {
            this.splashSfx      = null;
            this.splashSfxBig   = null;
            this.splashVfx      = null;
        }
    }
}
