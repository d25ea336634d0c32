/*
 * An expanding trigger that, once StartEffect is called, grows by decaySpeed on each axis every
 * physics step for decayTime seconds and then destroys itself. While it grows, any player model
 * other than the owner that it touches is asked to stumble away from the owner's position,
 * credited to the owner's parent PlayerController.
 */
using UnityEngine;

public class Shockwave : MonoBehaviour
{
    public Transform owner
    {
        get; set;
    }
    private bool inProgress = false;
    private float decaySpeed = 0.4f;
    private float decayTime = 0.4f;

    private void FixedUpdate()
    {
        if (inProgress)
        {
            transform.localScale += new Vector3(decaySpeed, decaySpeed, decaySpeed);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (inProgress && other.transform.CompareTag(Constants.PLAYER_MODEL_TAG) && other.transform != owner)
        {
            PlayerController playerController = other.transform.parent.GetComponent<PlayerController>();
            PlayerController creator = owner.gameObject.GetComponentInParent<PlayerController>();
            playerController.locomotionController.RequestStumble(owner.position, creator);
        }
    }

    public void StartEffect()
    {
        inProgress = true;
        Invoke("EndEffect", decayTime);
    }

    private void EndEffect()
    {
        Destroy(gameObject);
    }
}
