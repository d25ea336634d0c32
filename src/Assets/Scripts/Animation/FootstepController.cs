/*
 * Plays a randomly chosen footstep clip at a slightly varied pitch on each PlayStep call, ignoring
 * calls while the previous step still sounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class FootstepController : MonoBehaviour {

    #region PROPERTIES

    public List<AudioClip> footsteps;
    private AudioSource audioSource;
    private int lastIndex = -1;

    #endregion


    #region BUILT-IN METHODS

    void Awake () {
        this.audioSource = GetComponent<AudioSource>();
    }

    #endregion


    #region CLASS METHODS

    public void PlayStep () {
        if (audioSource.isPlaying) { return; }

        audioSource.clip  = GetRandomClip();
        audioSource.pitch = GetRandomPitch(1f);
        audioSource.Play();
        
    }

    private AudioClip GetRandomClip () {
        // The last index goes back into the helper and the result is kept for the next call; a
        // result of -1 yields no clip.
        lastIndex = Utils.GetNoRepeatingRandom(lastIndex, footsteps.Count);
        if (lastIndex == -1) { return null; }
        return footsteps[lastIndex];
    }


    private float GetRandomPitch (float pichBase) {
        // Integer Random.Range excludes 11, so the offset runs from -0.10 to 0.10, and a base of 1
        // gives a pitch from 0.9 to 1.1.
        var value = Random.Range(-10, 11);
        var valueFloat = ((float)value)/100f;
        return pichBase + valueFloat;
    }

    #endregion

    
}
