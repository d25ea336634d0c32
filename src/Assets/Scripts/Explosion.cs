/*
 * Resolves a blast at this object's position: it plays the effect and sound, shakes the cameras,
 * pushes Agyo fragments, collects the non-invincible players and a head within the radius, damages
 * or kills those players, knocks the head and finally destroys itself. The Explode overloads
 * differ only in whether they set the attacker, move the object first or defer BlowUp through
 * Invoke. An overload that does not set attacker leaves whatever value it already held. Subclasses
 * can replace the visual and audio part by overriding TriggerBlowUpEffect.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(DebugComponentFilter))]
public class Explosion : MonoBehaviour
{
    public int hpDamage = 1;
    public float shakeTime;
    public GameObject debugSphere;

    protected AudioManager audioManager;
    protected EffectManager effectManager;

    private DebugComponentFilter debugFilter;
    private Vector3 endingPosition;

    private float force = 105;
    private float radius = 4f;
    private float upwardsForce = 2f;

    public PlayerController attacker
    {
        get; private set;
    }

    private void Awake()
    {
        audioManager = GameManager.instance.audioManager;
        effectManager = SceneController.instance.matchController.effectManager;
    }

    private void Update()
    {
        // Draws a debug line from the centre to the corner offset by radius on every axis, e.g.
        // from (0,0,0) to (4,4,4) with the default radius.
        endingPosition.x = transform.position.x + radius;
        endingPosition.y = transform.position.y + radius;
        endingPosition.z = transform.position.z + radius;

        Debug.DrawLine(transform.position, endingPosition);
    }

    public void Explode(PlayerController attacker)
    {
        this.attacker = attacker;
        BlowUp();
    }

    public void Explode(PlayerController attacker, Vector3 position)
    {
        this.attacker = attacker;
        transform.position = position;
        BlowUp();
    }
    
    public void Explode(Vector3 position)
    {
        transform.position = position;
        BlowUp();
    }

    /// <summary>
    /// The delayed overloads reach BlowUp by its string name through Invoke, so renaming BlowUp
    /// breaks them without a compile error.
    /// </summary>
    public void Explode(PlayerController attacker, float delay)
    {
        this.attacker = attacker;
        Invoke("BlowUp", delay);
    }

    public void Explode(float delay, Vector3 position)
    {
        transform.position = position;
        Invoke("BlowUp", delay);
    }

    private void BlowUp()
    {
        Vector3 blowUpPosition = transform.position;
        HeadController headController = null;
        List<PlayerController> playerControllers = new List<PlayerController>();

        TriggerBlowUpEffect();
        CameraController.ShakeAndAberrateCameras(shakeTime);

        // Fetched on first use and cached; RequireComponent on the class keeps this lookup from
        // returning null.
        if (debugFilter == null)
        {
            debugFilter = GetComponent<DebugComponentFilter>();
        }
        debugFilter.Draw();

        Collider[] colliders = Physics.OverlapSphere(blowUpPosition, radius);
        Collider collider = null;

        for (int i = 0; i < colliders.Length; i++)
        {
            collider = colliders[i];
            if (collider.CompareTag("AgyoFragment"))
            {
                // Fragments get a far larger push than players: force and range are scaled by 500
                // and 50, giving 52500 over 200 units with the defaults, and no upward modifier.
                collider.GetComponent<Rigidbody>().AddExplosionForce(500 * force, blowUpPosition, 50 * radius, 0);
            }
            else if (collider.CompareTag(Constants.HEAD_COLLISION_TAG))
            {
                HeadColliderController headColliderController = collider.transform.GetComponent<HeadColliderController>();
                // When several head colliders are hit, only the last one found in the overlap
                // results is kept.
                headController = headColliderController.headController;
            }
            else if (collider.CompareTag(Constants.PLAYER_MODEL_TAG))
            {
                PlayerController playerController = collider.transform.parent.GetComponent<PlayerController>();
                CharacterHealth characterHealth = playerController.characterHealth;
                if (characterHealth.state != HealthState.invincible)
                {
                    playerControllers.Add(playerController);
                }
            }
        }

        // Playercontrollers could be several objects,
        // we need to discover if one of those is the one holding if any.
        // If not, we then need to unassign the one who is holding it.
        PlayerController neckHolder = null;
        PlayerController currPlayerController = null;
        for (int i = 0; i < playerControllers.Count; i++)
        {
            currPlayerController = playerControllers[i];
            // If more than one player is holding, the last in overlap order becomes neckHolder;
            // every collected player is exploded either way.
            if (currPlayerController.useHead.holding)
            {
                neckHolder = currPlayerController;
            }
            ExplodeOnPlayer(currPlayerController);
        }

        // HeadController is a Unity object, so this test uses Unity's bool conversion, which is
        // false for null or destroyed objects.
        if (headController)
        {
            // Only when none of the blasted players is holding does the head's owner lose it to
            // the attacker and stumble; a holder inside the blast keeps the head assignment here.
            if (neckHolder == null)
            {
                PlayerController originalOwner = headController.head.GetOwner();
                if (originalOwner != null)
                {
                    originalOwner.useHead.UnassignHead(attacker);
                    originalOwner.locomotionController.ForceStumble(blowUpPosition, attacker);
                }
            }

            ExplodeOnHead(headController);
        }

        // The object is destroyed right after resolving, so each explosion instance blows up once.
        Destroy(gameObject);
    }


    public void OnBlowUp()
    {
        if (debugSphere != null)
        {
            GameObject sphere = (GameObject)Instantiate(debugSphere, transform.position, transform.rotation);
            sphere.transform.localScale *= radius;
        }
    }

    protected virtual void TriggerBlowUpEffect()
    {
        Vector3 blowUpPosition = transform.position;
        effectManager.SpawnBlowUpExplosion(blowUpPosition);
        audioManager.PlaySfx(Assets.fx.explosionSmallToMedium, blowUpPosition);
    }


    private void ExplodeOnHead(HeadController headController)
    {
        // ForceMode.Impulse applies the whole force at once to the head's rigidbody, whereas
        // players are pushed through their explosion controller.
        headController.rigidbody.AddExplosionForce(force, transform.position, radius, upwardsForce, ForceMode.Impulse);
    }

    private void ExplodeOnPlayer(PlayerController playerController)
    {
        Vector3 blowUpPosition = transform.position;
        CharacterHealth characterHealth = playerController.characterHealth;
        playerController.explosionController.Explode(force, blowUpPosition, radius, upwardsForce);

        // Without an attacker the player dies outright with an Agyo explosion cause instead of
        // losing hpDamage.
        if (attacker != null)
        {
            characterHealth.ReceiveAttack(attacker, hpDamage, blowUpPosition, true, AttackedWith.Explosion);
        }
        else
        {
            characterHealth.Die(AttackedWith.AgyoExplosion, true);
        }
    }
}
