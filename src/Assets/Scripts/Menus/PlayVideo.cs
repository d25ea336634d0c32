/*
 * Plays the movie texture on this object's mesh after a delay, along with a sound through
 * AudioManager, and keeps the mesh hidden until playback starts. The loop field decides whether
 * the movie loops.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class PlayVideo : MonoBehaviour {
	public bool loop;
	public float playDelay = 0;
	public float fadeoutDelay = 0;
    public float fadeoutSpeed = 1.0f;
    public Color fadeoutColor;

    private AudioManager audioManager;
    private MovieTexture movie;
    private MeshRenderer renderer;


    void Awake() {
        audioManager = GameManager.instance.audioManager;
        renderer = GetComponent<MeshRenderer>();
    }

    void Start () {
        renderer.enabled = false;
        // The material's main texture must be a MovieTexture, or this cast throws.
        movie = (MovieTexture)renderer.material.mainTexture;
        movie.loop = loop;
        // Stopping the movie here and hiding the renderer above keep it from showing before
        // playDelay has elapsed.
        movie.Stop();

        StartCoroutine(DelayedPlay());
        StartCoroutine(DelayedFadeOut());
	}

    void OnDestroy() {
        // Stops the delayed coroutines so they do not touch the movie after this object is
        // destroyed.
        StopAllCoroutines();
    }

	public IEnumerator DelayedPlay() {
		yield return new WaitForSeconds(playDelay);
        movie.Play();
        audioManager.PlayUI(Assets.comment.titutitech);
        renderer.enabled = true;
	}

    public IEnumerator DelayedFadeOut() {
        yield return new WaitForSeconds(fadeoutDelay);
    }
	
}
