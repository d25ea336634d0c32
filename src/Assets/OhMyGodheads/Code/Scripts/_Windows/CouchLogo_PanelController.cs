/*
 * Fading splash panel that fills its text with a localized string on start and, once its fade
 * finishes, fades white to the title level.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CouchLogo_PanelController : Fading_Controller
{
    public Text gamepadSofaText;

    protected override void Start()
    {
        base.Start();

        gamepadSofaText.text = GameManager.instance.textManager.GetText("INT_BST_DSC");
    }

    protected override void FadeFinished()
    {
        GameManager.instance.levelManager.FadeTo(Levels.Title, Color.white);
    }
}
