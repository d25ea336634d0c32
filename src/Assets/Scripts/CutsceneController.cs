using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
//------------------------------------------------------------
public class CutsceneController : MonoBehaviour
{
    const float DELAY_BEFORE_ALLOWING_SKIP = 0.5f;
    const int INTRO_SKIP_ACTION_ID = 11;

    public delegate void CutsceneFinishedCallback();
    public event CutsceneFinishedCallback CutsceneFinished;

    public delegate void CutsceneLastPathCallback();
    public event CutsceneLastPathCallback CutsceneLastPath;

    public List<CameraPath> paths;

    bool playing = false;
    int currentPathIdx = 0;
    bool skipping = false;
    bool allowSkipping = true;
    float allowSkipTime = 0.0f;

    Camera cameraToMove;
    IntroEffects_CanvasController introEffects;
    InputManager inputManager;
    CameraPath currentPath;

    //-------------------------------------------------------------------
    void Awake()
    {
        introEffects = FindObjectOfType<IntroEffects_CanvasController>();
        inputManager = GameManager.instance.inputManager;
    }
    
    //-------------------------------------------------------------------
    void LateUpdate()
    {
        if (!playing) return;

        UpdateSkipping();
    }

    //-------------------------------------------------------------------
    internal void PlayIntro(Camera cameraToMove)
    {
        playing = true;
        allowSkipping = true;
        skipping = false;
        this.cameraToMove = cameraToMove;

        PlayPath(0);
        allowSkipTime = Time.time + DELAY_BEFORE_ALLOWING_SKIP;
    }

    //-------------------------------------------------------------------
    void FinishCutscene()
    {
        playing = false;
        if (CutsceneFinished != null)
        {
            CutsceneFinished();
        }
    }

    //-------------------------------------------------------------------
    void OnPathFinished()
    {
        if (skipping) return;

        currentPath.PathFinished -= OnPathFinished;

        ++currentPathIdx;
        if (currentPathIdx >= paths.Count)
        {
            FinishCutscene();
            return;
        }

        PlayPath(currentPathIdx);
        
        if (currentPathIdx == paths.Count - 2)
        {
            float fadeDelay = paths[currentPathIdx].duration - 0.2f;
            StartCoroutine("FadeInOut", fadeDelay);
        }
    }

    //-------------------------------------------------------------------
    void PlayPath(int pathIdx)
    {
        currentPath = paths[pathIdx];
        currentPathIdx = pathIdx;
        currentPath.PathFinished += OnPathFinished;
        currentPath.Play(cameraToMove);
    }

    //-------------------------------------------------------------------
    IEnumerator FadeInOut(float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        
        allowSkipping = false;
        introEffects.DoFadeInBlack(5f);

        yield return new WaitForSeconds(0.2f);
        if (CutsceneLastPath != null)
        {
            CutsceneLastPath();
        }

        yield return new WaitForSeconds(0.25f);
        introEffects.DoFadeOut();
    }
    
    //-------------------------------------------------------------------
    IEnumerator SkipPathCoroutine()
    {
        currentPath.PathFinished -= OnPathFinished;
        yield return new WaitForSeconds(0.2f);

        currentPath.Stop();
        PlayPath(paths.Count - 1);

        skipping = false;
    }

    //-------------------------------------------------------------------
    void Skip()
    {
        //Stop coroutines
        StopAllCoroutines();

        GameManager.instance.audioManager.PlayUI(Assets.ui.cutsceneSkip);

        allowSkipping = false;
        skipping = true;
        
        StartCoroutine("FadeInOut", 0);
        StartCoroutine(SkipPathCoroutine());
    }
    
    
    //-------------------------------------------------------------------
    void UpdateSkipping()
    {
        if (!allowSkipping) return;
        if (Time.time <= allowSkipTime) return;

        bool skip = inputManager.IsButtonDownForMainPlayer(INTRO_SKIP_ACTION_ID);
        if (!skip) return;

        Skip();
    }

}
