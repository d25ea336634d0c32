/*
 * Serializable UI sound set. AudioManager reads select, submitCancel and submitConfirm from
 * Assets.ui and plays them through PlayUI.
 */
using UnityEngine;

[System.Serializable]
public class UIList
{
    public AudioClip change;
    public AudioClip changeCharacter;
    public AudioClip changeHead;
    public AudioClip changeLevel;
    public AudioClip changeNotAllowed;
    public AudioClip changePage;
    public AudioClip cutsceneSkip;
    public AudioClip error;
    public AudioClip folderFold;
    public AudioClip folderUnfold;
    public AudioClip hudAppear;
    public AudioClip select;
    public AudioClip stampHit;
    public AudioClip submitCancel;
    public AudioClip submitConfirm;
    public AudioClip transitionIn;
    public AudioClip transitionOut;

    /// <summary>
    /// This group mixes AudioClip fields, which suit PlayUI, with AudioClipProfile fields, which
    /// need the profile-based Play path instead.
    /// </summary>
    [Header("Match Flow")]
    public AudioClip countdownEnd;
    public AudioClip countdownTick;
    public AudioClipProfile matchDraw;
    public AudioClipProfile matchLose;
    public AudioClipProfile matchWin;
    public AudioClip pointScored;
    public AudioClip roundEnd;
}
