/*
 * Serializable set of announcer clips. Plain AudioClip fields suit PlayAnnouncer(AudioClip, bool).
 * The AudioClipProfile fields start, points and funnyDeath carry their own playback settings and
 * go through the profile overload of PlayAnnouncer, which creates a prefab instance.
 */
using UnityEngine;

[System.Serializable]
public class CommentatorList
{
    /// <summary>
    /// Header attributes only group fields in the Unity inspector and do not affect playback.
    /// </summary>
    [Header("General")]
    public AudioClip ohMyGodheads;
    public AudioClip titutitech;

    [Header("Match Flow")]
    public AudioClip one;
    public AudioClip two;
    public AudioClip three;
    public AudioClip four;
    public AudioClip five;
    public AudioClipProfile start;
    public AudioClip roundStart;
    public AudioClipProfile points;
    public AudioClip draw;
    public AudioClip perfect;
    public AudioClip timeIsOver;
    public AudioClip trialCompleted;
    public AudioClip trialFailed;
    public AudioClip killTime;

    [Header("Won Match")]
    public AudioClip wonMatchBlue;
    public AudioClip wonMatchGreen;
    public AudioClip wonMatchRed;
    public AudioClip wonMatchYellow;

    [Header("Won Point")]
    public AudioClip wonPointBlue;
    public AudioClip wonPointGreen;
    public AudioClip wonPointRed;
    public AudioClip wonPointYellow;

    [Header("Won Round")]
    public AudioClip wonRoundBlue;
    public AudioClip wonRoundGreen;
    public AudioClip wonRoundRed;
    public AudioClip wonRoundYellow;

    [Header("Match Event")]
    public AudioClip agyoExplosion;
    public AudioClip airIntercept;
    public AudioClip airReception;
    public AudioClip alleyOop;
    public AudioClip assist;
    public AudioClip autopass;
    public AudioClip doubleDoubleKill;
    public AudioClip doubleKill;
    public AudioClip everythingOrNothing;
    public AudioClip friendlyFire;
    public AudioClip givenPoint;
    public AudioClip groundIntercept;
    public AudioClip groundReception;
    public AudioClip lightningDeath;
    public AudioClip massacre;
    public AudioClip matchPoint;
    public AudioClip onTheFly;
    public AudioClip onTheLine;
    public AudioClip outOfBoundsDeath;
    public AudioClip pieDeflect;
    public AudioClip rightPass;
    public AudioClip roundPoint;
    public AudioClip tripleKill;
    public AudioClipProfile funnyDeath;

    /// <summary>
    /// Maps 1 to 4 to their own clips. Every other value, including 0, negative numbers and
    /// anything above 5, returns five.
    /// </summary>
    public AudioClip GetNumber(int number)
    {
        if (number == 1) return one; else
        if (number == 2) return two; else
        if (number == 3) return three; else
        if (number == 4) return four; else return five;
    }
}
