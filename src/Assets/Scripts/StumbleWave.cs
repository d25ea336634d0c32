/*
 * A flat wave that waits startDelay seconds, widens its x and y scale at growSpeed per second up
 * to MAXIMUM_SIZE with z fixed at 0.5, then switches its mesh collider off. While the collider is
 * on, any player model it touches is asked to stumble away from the wave's position with no
 * credited attacker.
 */
using UnityEngine;

public class StumbleWave : MonoBehaviour
{
    public Transform owner
    {
        get; set;
    }
    internal static float MAXIMUM_SIZE = 0.9f;

    private float currScale = 0;
    private MeshCollider waveCollider;
    private float startTime; 
    private float deactivationTime = 1;

    private float growSpeed = 0.8f;
    private float DEACTIVATE_AFTER = 1.6f;
    private float startDelay = 1.05f;

    private void Start()
    {
        waveCollider = GetComponent<MeshCollider>();
        startTime = Time.time + startDelay;
        // With the defaults the collider turns off 1.05 + 1.6 = 2.65 seconds after Start, and the
        // scale reaches 0.9 after 0.9 / 0.8 = 1.125 seconds of growth.
        deactivationTime = startTime + DEACTIVATE_AFTER;
    }

    private void FixedUpdate()
    {
        if (startTime <= Time.time)
        {
            currScale += growSpeed * Time.deltaTime;

            if (currScale <= MAXIMUM_SIZE)
            {
                transform.localScale = new Vector3(currScale, currScale, 0.5f);
            }
        }
        
        if (deactivationTime <= Time.time)
        {
            waveCollider.enabled = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.CompareTag(Constants.PLAYER_MODEL_TAG))
        {
            PlayerController playerController = other.transform.parent.GetComponent<PlayerController>();
            playerController.locomotionController.RequestStumble(transform.position, null);
        }
    }
}
