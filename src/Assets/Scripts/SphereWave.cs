/*
 * A freezing sphere that starts growing after a short delay at growSpeed units per second, up to
 * the particle system's start size, and freezes any player model it touches, credited to the
 * carrier set through SetLastCarrier.
 */
using UnityEngine;

public class SphereWave : MonoBehaviour
{
    public ParticleSystem freezingWaveVFX;

    public Transform owner
    {
        get; set;
    }

    public float growSpeed = 90f;
    private float currScale = 0;
    private float maximumSize = 30;
    private PlayerController lastCarrier = null;
    private float startDelay = 0.05f;

    private float startTime;

    private void Awake()
    {
        // The growth cap is taken from the effect's start size, replacing the field's default of
        // 30.
        maximumSize = freezingWaveVFX.startSize;
    }

    private void Start()
    {
        startTime = Time.time + startDelay;
    }

    private void FixedUpdate()
    {
        if (startTime <= Time.time)
        {
            currScale += growSpeed * Time.fixedDeltaTime;

            if (currScale <= maximumSize)
            {
                transform.localScale = new Vector3(currScale, currScale, currScale);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Once currScale passes the cap, scaling stops and new contacts no longer freeze; with
        // growSpeed 90 and a cap of 30 that is about 30 / 90 = 0.33 seconds after the delay.
        if (maximumSize < currScale) { return;  }

        if (other.transform.CompareTag(Constants.PLAYER_MODEL_TAG))
        {
            PlayerController playerController = other.transform.parent.GetComponent<PlayerController>();
            playerController.DoFreeze(lastCarrier);
        }
    }

    internal void SetLastCarrier(PlayerController lastCarrier)
    {
        this.lastCarrier = lastCarrier;
    }
}
