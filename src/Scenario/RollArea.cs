/*
 * A trigger that makes entering players roll and die, kills frozen players, and throws heads out
 * of bounds.
 */
using UnityEngine;

public class RollArea : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        // This check stands apart from the chain below, so a player model also runs the frozen and
        // head tests afterward; a collider has one tag, so those tests do not match it.
        if (other.CompareTag(Tags.PLAYER_MODEL))
        {
            this.ProcessPlayerRoll(other);
        }
        if (other.CompareTag(Tags.PLAYER_FROZEN))
        {
            this.ProcessPlayerFrozenRoll(other);
        }
        else if (other.CompareTag(Tags.HEAD_COLLIDER))
        {
            this.ProcessHeadRoll(other);
        }
    }

    void ProcessHeadRoll(Collider other)
    {
        HeadColliderController headCollider = other.transform.GetComponent<HeadColliderController>();
        headCollider.headController.head.ThrownOutOfBounds();
    }

    void ProcessPlayerRoll(Collider other)
    {
        PlayerController player = other.transform.GetComponentInParent<PlayerController>();
        // The roll is started on the player before Die is called with RollArea as the reason.
        player.rollController.Roll();
        player.characterHealth.Die(AttackedWith.RollArea, true);
    }

    void ProcessPlayerFrozenRoll(Collider other)
    {
        Debug.Log("Killed by roll area");
        // The ice cube controller is searched up from the collider, so the frozen tag may be on a
        // child.
        IceCubeController iceController = other.transform.GetComponentInParent<IceCubeController>();
        iceController.Die(AttackedWith.RollArea);
    }
}
