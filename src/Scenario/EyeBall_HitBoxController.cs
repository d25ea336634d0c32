/*
 * A solid hitbox that kills a player as EyeBall on physical contact with a player model and plays
 * the landing sound at the touching object's position.
 */
using UnityEngine;

public class EyeBall_HitBoxController : MonoBehaviour
{
    AudioManager audioManager;

    void Awake()
    {
        this.audioManager = GameManager.instance.audioManager;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.CompareTag(Tags.PLAYER_MODEL))
        {
            this.ProcessPlayerCollided(collision.transform);
        }
    }

    void ProcessPlayerCollided(Transform transform)
    {
        // The search goes up from the hit transform, so the tagged collider may be on a child of
        // the player.
        PlayerController player = transform.GetComponentInParent<PlayerController>();
        player.characterHealth.Die(AttackedWith.EyeBall, true);

        AudioClipProfile sfx = Assets.fx.jumpLand;
        this.audioManager.PlaySfx(sfx, transform.position);
    }
}
