/*
 * Holds head voice lines as AudioClipProfile assets, so each carries its own volume, pitch and
 * loop settings for playback.
 */
using UnityEngine;

[System.Serializable]
public class VoicesList
{
    [Header("Head Voices")]
    public AudioClipProfile agyoAngry;
    public AudioClipProfile agyoExplode;
    public AudioClipProfile badbRedGreenLight;
    public AudioClipProfile bastetEvil;
    public AudioClipProfile bastetGood;
    public AudioClipProfile bastetPur;
    public AudioClipProfile namazuBreathe;
    public AudioClipProfile skadiAngry;
    public AudioClipProfile skadiExplode;
    public AudioClipProfile zeusChargedVoice;
}
