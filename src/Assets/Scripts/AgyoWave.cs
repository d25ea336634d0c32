/*
 * Applies a spherical blast around this object's position to every player model inside the radius
 * that is not invincible. Each player is pushed through its explosion controller, then either
 * damaged on behalf of the last carrier or killed outright when no carrier was set. SetLastCarrier
 * has to run before BlowUp for the hit to be credited, and OnBlowUp only spawns an optional debug
 * sphere scaled to the blast radius.
 */
using UnityEngine;

public class AgyoWave : MonoBehaviour
{
    public Transform owner
    {
        get; set;
    }
    public GameObject debugSphere;

    private PlayerController lastCarrier = null;
    private float force = 105;
    private float radius = 7.5f;
    private float upwardsForce = 2f;
    private int hpDamage = 1;

    internal void BlowUp()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, radius);
        Collider collider = null;

        for (int i = 0; i < colliders.Length; i++)
        {
            collider = colliders[i];

            if (collider.CompareTag(Constants.PLAYER_MODEL_TAG))
            {
                // Player model colliders sit on a child of the player object, so the
                // PlayerController is looked up on the parent transform.
                PlayerController playerController = collider.transform.parent.GetComponent<PlayerController>();
                CharacterHealth characterHealth = playerController.characterHealth;
                if (characterHealth.state != HealthState.invincible)
                {
                    ExplodeOnPlayer(playerController);
                }
            }
        }
    }

    public void OnBlowUp()
    {
        if (debugSphere != null)
        {
            GameObject sphere = (GameObject)Instantiate(debugSphere, transform.position, transform.rotation);
            sphere.transform.localScale *= radius;
        }
    }

    internal void SetLastCarrier(PlayerController lastCarrier)
    {
        this.lastCarrier = lastCarrier;
    }

    private void ExplodeOnPlayer(PlayerController playerController)
    {
        Vector3 blowUpPosition = transform.position;
        CharacterHealth characterHealth = playerController.characterHealth;
        playerController.explosionController.Explode(force, blowUpPosition, radius, upwardsForce);
        
        // With no carrier recorded, the player dies from an Agyo explosion instead of losing
        // hpDamage.
        if (lastCarrier != null)
        {
            characterHealth.ReceiveAttack(lastCarrier, hpDamage, blowUpPosition, true, AttackedWith.Explosion);
        }
        else
        {
            characterHealth.Die(AttackedWith.AgyoExplosion, true);
        }
    }
}
