/*
 * Destroys the parent object of any collider tagged as an eyeball that enters this trigger, which
 * removes the whole eyeball and not just its collider.
 */
using UnityEngine;

public class EyeBallDeathArea : MonoBehaviour
{
    void OnTriggerEnter(Collider collider)
    {
        this.ProcessCollision(collider.transform);
    }

    void ProcessCollision(Transform transform)
    {
        if (transform.CompareTag(Tags.EYE_BALL))
        {
            this.ProcessEyeBallCollided(transform);
            return;
        }
    }

    void ProcessEyeBallCollided(Transform transform)
    {
        Destroy(transform.parent.gameObject);
    }
}
