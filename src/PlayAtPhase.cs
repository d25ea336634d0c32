/*
 * In Awake, starts the attached AudioSource from an offset: anywhere in the clip when style is
 * Random, or at phase seconds when it is Manual.
 */
using UnityEngine;

public class PlayAtPhase : MonoBehaviour {

	public PhaseStyle style;

	public float phase;

	void Awake () {
		switch (style){
		case PhaseStyle.Random:
			AudioSource a = GetComponent<AudioSource>();
			a.time = Random.Range(0f, a.clip.length);
			a.Play();
			break;
		case PhaseStyle.Manual:
			AudioSource b = GetComponent<AudioSource>();
			b.time = phase;
			b.Play ();
			break;
		}
	}

	public enum PhaseStyle{
		Random,
		Manual
	}
}
