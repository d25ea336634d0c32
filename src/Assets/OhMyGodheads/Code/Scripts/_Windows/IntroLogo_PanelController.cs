/*
 * Fading logo panel that moves to the title level, fading white, when done.
 */
using UnityEngine;

public class IntroLogo_PanelController : Fading_Controller
{
    protected override void FadeFinished()
    {
        GameManager.instance.levelManager.FadeTo(Levels.Title, Color.white);
    }
}
