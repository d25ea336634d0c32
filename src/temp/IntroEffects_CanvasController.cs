/*
 * Plays two screen effects with coroutines: letterbox bars that grow or shrink through
 * Image.fillAmount, and a full-screen image whose alpha ramps up or down. The entry methods set
 * the fade colour and speed, then start the matching coroutine. fadeSpeed is shared: DoFadeOut
 * does not set it, so a fade-out runs at the speed of the last fade-in. FadeIn raises
 * FadeInFinished only after alpha is pinned to 1.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

public class IntroEffects_CanvasController : MonoBehaviour
{
    public delegate void FadeInFinishedCallback();

    public event FadeInFinishedCallback FadeInFinished;

    [Header("MovieBars")]
    public GameObject horizontalBars;
    public Image topImage;
    public Image bottomImage;

    [Header("Fade To Black")]
    public GameObject fadeGO;
    public Image fadeImage;

    /// <summary>
    /// Fill added per second, so the bars take about half a second to go fully in or out.
    /// </summary>
    float fillSpeed = 2f;
    /// <summary>
    /// Alpha change per second; at 1 a fade lasts about one second, at 2 about half a second.
    /// </summary>
    float fadeSpeed = 1f;

    #region Methods

    internal void HideBars()
    {
        StartCoroutine(FillOut());
    }

    internal void ShowBars()
    {
        StartCoroutine(FillIn());
    }

    internal void DoFadeInWhite(float speed = 1f)
    {
        fadeImage.color = Color.white;
        fadeSpeed = speed;
        StartCoroutine(FadeIn());
    }

    internal void DoFadeInBlack(float speed = 1f)
    {
        fadeImage.color = Color.black;
        fadeSpeed = speed;
        StartCoroutine(FadeIn());
    }

    internal void DoFadeOut()
    {
        StartCoroutine(FadeOut());
    }

    #endregion

    #region Coroutines

    public IEnumerator FillIn()
    {
        float fillAmount = 0f;
        horizontalBars.SetActive(true);

        while( fillAmount < 1f )
        {
            topImage.fillAmount = fillAmount;
            bottomImage.fillAmount = fillAmount;
            // Growth is frame-rate independent: at 60 fps each frame adds about 2 × 0.0167 ≈
            // 0.033.
            fillAmount += fillSpeed * Time.deltaTime;

            yield return null;
        }
    }

    public IEnumerator FillOut()
    {
        float fillAmount = 1f;
        
        while( fillAmount > 0f )
        {
            topImage.fillAmount = fillAmount;
            bottomImage.fillAmount = fillAmount;
            fillAmount -= fillSpeed * Time.deltaTime;

            yield return null;
        }

        horizontalBars.SetActive( false );
    }

    IEnumerator FadeIn()
    {
        float alpha = 0f;
        fadeGO.SetActive(true);

        while(alpha < 1f)
        {
            Color color = fadeImage.color;
            color.a = alpha;
            fadeImage.color = color;

            alpha += fadeSpeed * Time.deltaTime;

            yield return null;
        }

        {
            // The last write in the loop is below 1, so alpha is set to exactly 1 here before
            // listeners hear of it.
            Color color = fadeImage.color;
            color.a = 1f;
            fadeImage.color = color;
        }

        // Listeners run after the screen is fully covered.
        if( FadeInFinished != null )
        {
            FadeInFinished();
        }
    }

    IEnumerator FadeOut()
    {
        float alpha = 1f;

        while(alpha > 0f)
        {
            Color color = fadeImage.color;
            color.a = alpha;
            fadeImage.color = color;

            alpha -= fadeSpeed * Time.deltaTime;

            yield return null;
        }

        {
            // Alpha is pinned to 0 so the image is fully clear before its object is turned off.
            Color color = fadeImage.color;
            color.a = 0f;
            fadeImage.color = color;
        }

        fadeGO.SetActive(false);
    }

    #endregion
}
