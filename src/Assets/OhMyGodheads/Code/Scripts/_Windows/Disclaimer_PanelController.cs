/*
 * Fading disclaimer panel that loads the Intro scene in the background and holds back its
 * activation until the disclaimer has faded in and stayed on screen for a fixed time.
 * FadeInFinished sets the deadline, and the loading coroutine checks it every frame. Until the
 * fade-in ends the deadline is float.MaxValue, so activation cannot happen early. Two helpers pick
 * the title and message for the language stored in player preferences, and fall back to English
 * for any value they do not match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

[System.Serializable]
public class Disclaimer
{
    public string title;

    [TextArea]
    public string message;
}

public class Disclaimer_PanelController : Fading_Controller
{
    public Disclaimer engDisclaimer;
    public Disclaimer freDisclaimer;
    public Disclaimer itaDisclaimer;
    public Disclaimer gerDisclaimer;
    public Disclaimer spaDisclaimer;
    public Disclaimer catDisclaimer;
    public Disclaimer japDisclaimer;

    const float showTime = 3f;

    /// <summary>
    /// Stays at float.MaxValue until the fade-in completes, so the activation check in
    /// AsynchronousLoad cannot pass before then.
    /// </summary>
    float endTransitionTime = float.MaxValue;

    protected override void Start()
    {
        base.Start();

        // Started as a coroutine so the load runs over several frames while the panel keeps
        // fading.
        StartCoroutine("AsynchronousLoad", "Intro");
    }

    /// <summary>
    /// Left empty so the end of the fade triggers nothing here; the scene change comes only from
    /// AsynchronousLoad.
    /// </summary>
    protected override void FadeFinished()
    {       
    }

    protected override void FadeInFinished()
    {
        // Example: if the fade-in finishes at Time.time 5, activation is allowed from 8 onward.
        endTransitionTime = Time.time + showTime;
    }

    string GetDisclaimerMessage()
    {
        int def = 1;
        Language lang = (Language)PlayerPrefs.GetInt("OhMyGodheads.Language", def);

        if (lang == Language.Catalan)
        {
            return catDisclaimer.message;
        }
        else if (lang == Language.English)
        {
            return engDisclaimer.message;
        }
        else if (lang == Language.French)
        {
            return freDisclaimer.message;
        }
        else if (lang == Language.German)
        {
            return gerDisclaimer.message;
        }
        else if (lang == Language.Italian)
        {
            return itaDisclaimer.message;
        }
        else if (lang == Language.Japanese)
        {
            return japDisclaimer.message;
        }
        else if (lang == Language.Spanish)
        {
            return spaDisclaimer.message;
        }
        else
        {
            return engDisclaimer.message;
        }
    }

    string GetDisclaimerTitle()
    {
        int def = 2;
        Language lang = (Language)PlayerPrefs.GetInt("OhMyGodheads.Language", def);

        if (lang == Language.Catalan)
        {
            return catDisclaimer.title;
        }
        else if (lang == Language.English)
        {
            return engDisclaimer.title;
        }
        else if (lang == Language.French)
        {
            return freDisclaimer.title;
        }
        else if (lang == Language.German)
        {
            return gerDisclaimer.title;
        }
        else if (lang == Language.Italian)
        {
            return itaDisclaimer.title;
        }
        else if (lang == Language.Japanese)
        {
            return japDisclaimer.title;
        }
        else if (lang == Language.Spanish)
        {
            return spaDisclaimer.title;
        }
        else
        {
            return engDisclaimer.title;
        }
    }

    IEnumerator AsynchronousLoad(string scene)
    {
        yield return null;

        AsyncOperation ao = SceneManager.LoadSceneAsync(scene);
        // With activation held, Unity keeps the loaded scene from replacing this one and stops
        // progress at 0.9 until activation is allowed.
        ao.allowSceneActivation = false;

        while (!ao.isDone)
        {                        
            // Check if the load has finished
            if (ao.progress == 0.9f && endTransitionTime <= Time.time)
            {
                // Reached once loading has paused at 0.9 and the deadline has passed; isDone
                // becomes true only after the activation completes.
                ao.allowSceneActivation = true;
            }

            yield return null;
        }
    }
}
