/*
 * Plays and stops a sound from animation events, ignoring play requests while inactive or already
 * playing, and stops it when the object is disabled.
 */
using UnityEngine;

public class FlagAnimationEventsController : MonoBehaviour
{
    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void OnDisable()
    {
        audioSource.Stop();
    }

    public void PlaySound()
    {
        if (!transform.gameObject.activeInHierarchy) return;

        if (audioSource.isPlaying) return;
        audioSource.Play();
    }

    public void StopSound()
    {
        if (!audioSource.isPlaying) return;
        audioSource.Stop();
    }
}
