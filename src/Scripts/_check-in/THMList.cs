/*
 * Serializable music clip set. AudioManager reads clips with these exact field names through
 * Assets.thm: one frontend track, and a normal and High track for each level theme plus the
 * generic fallback.
 */
using UnityEngine;

[System.Serializable]
public class THMList
{
    public AudioClip frontendMusic;
    public AudioClip levelMusic_Generic;
    public AudioClip levelMusic_GenericHigh;
    public AudioClip levelMusic_Japan;
    public AudioClip levelMusic_JapanHigh;
    public AudioClip levelMusic_Egypt;
    public AudioClip levelMusic_EgyptHigh;
    public AudioClip levelMusic_Forest;
    public AudioClip levelMusic_ForestHigh;
    public AudioClip levelMusic_Greece;
    public AudioClip levelMusic_GreeceHigh;
    public AudioClip levelMusic_Tropical;
    public AudioClip levelMusic_TropicalHigh;
    public AudioClip levelMusic_Viking;
    public AudioClip levelMusic_VikingHigh;
}
