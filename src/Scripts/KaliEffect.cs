/*
 * Drives a left and a right UI image for Kali's time states. PlaySlow and PlayFast tint and show
 * both images and restart a "TurnAround" animation, starting a fade-in only when the state
 * changes, while PlayNormal stops the animator and starts a fade-out. Update writes one shared
 * alpha to both images, raising it at BLEND_IN_SPEED and lowering it at BLEND_OUT_SPEED per
 * second, and hides them once alpha reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class KaliEffect : MonoBehaviour
{
    public enum KaliEffectState
    {
        Slow,
        Fast,
        Normal
    }

    public Animator anim;
   
    public Image leftImage;
    public Image rightImage;
    public Color32 fastColor;
    public Color32 slowColor;

    /// <summary>
    /// At these defaults, a fade-in from zero takes 0.5 s and a fade-out from full takes 0.25 s.
    /// </summary>
    public float BLEND_IN_SPEED = 2.0f;
    public float BLEND_OUT_SPEED = 4.0f;

    private float alpha;
    private KaliEffectState state;

    public bool fadeOut = false;
    public bool fadeIn = false;

    private void Awake()
    {
        fadeIn = false;
        fadeOut = false;
        state = KaliEffectState.Normal;
        anim.enabled = false;
        leftImage.gameObject.SetActive(false);
        rightImage.gameObject.SetActive(false);
    }
       
    public void PlaySlow()
    {
        anim.Play("TurnAround", 0, 0f);
        anim.enabled = true;
        if (state != KaliEffectState.Slow)
        {
            alpha = 0f;
            fadeIn = true;
            fadeOut = false;
        }
        state = KaliEffectState.Slow;
        // When the state is unchanged no fade starts, so the images keep the tint's own alpha.
        leftImage.color = slowColor;
        rightImage.color = slowColor;
        leftImage.gameObject.SetActive(true);
        rightImage.gameObject.SetActive(true);
    }

    public void PlayFast()
    {
        anim.Play("TurnAround", 0, 0f);
        anim.enabled = true;
        if (state != KaliEffectState.Fast)
        {
            fadeIn = true;
            alpha = 0f;
            fadeOut = false;
        }
        state = KaliEffectState.Fast;
        leftImage.color = fastColor;
        rightImage.color = fastColor;
        leftImage.gameObject.SetActive(true);
        rightImage.gameObject.SetActive(true);
    }
   
    /// <summary>
    /// Alpha is not reset, so the fade-out starts from wherever a fade-in had reached; if fadeIn is
    /// still set, both run in the same frame for a net change of -2 per second.
    /// </summary>
    public void PlayNormal()
    {
        state = KaliEffectState.Normal;
        anim.enabled = false;
        fadeOut = true;
    }

    private void Update()
    {
        if (fadeIn)
        {
            alpha += Time.deltaTime * BLEND_IN_SPEED;
            Color newColor =  leftImage.color;
            newColor.a = alpha;
            leftImage.color = newColor;
            rightImage.color = newColor;
            if (alpha >= 1.0f)
            {
                fadeIn = false;
            }
        }
        if (fadeOut)
        {
            alpha -= Time.deltaTime * BLEND_OUT_SPEED;
            Color newColor =  leftImage.color;
            newColor.a = alpha;
            leftImage.color = newColor;
            rightImage.color = newColor;
            if (alpha <= 0.0f)
            {
                leftImage.gameObject.SetActive(false);
                rightImage.gameObject.SetActive(false);
                fadeOut = false;
            }
        }
    }
}
