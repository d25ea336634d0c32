/*
 * A trigger that kills any player model entering it as out of bounds and restarts any head
 * collider that enters; other colliders are ignored.
 */
using UnityEngine;

public class DeathArea : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(Tags.PLAYER_MODEL))
        {
            // Health is searched up the collider's ancestors, so the tag can sit on a child of the
            // player.
            CharacterHealth health = other.transform.GetComponentInParent<CharacterHealth>();
            health.Die(AttackedWith.OutOfBounds, true);
            return;
        }
        if (other.CompareTag(Tags.HEAD_COLLIDER))
        {
            HeadColliderController head = other.transform.GetComponent<HeadColliderController>();
            head.headController.Restart(HeadRestartReason.OutOfBounds);
            return;
        }
    }
}
