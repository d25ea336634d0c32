/*
 * Base for screens that fade a set of graphics in after a delay, hold them, then fade them out
 * together with a background image, calling the FadeInFinished and FadeFinished hooks for
 * subclasses. When canSkip is set, any button press stops the fade and calls FadeFinished at once,
 * skipping FadeInFinished if the fade-in had not ended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Fading_Controller : MonoBehaviour {

	public Graphic[] elementsToFade;
	public Image bgImage;
	
	public float fadeInDelay = 2f;
	public float fadeOutDelay = 5f;
    public float fadeSpeed = 1f;
	
	public bool canSkip = true;

    protected virtual void Awake()
	{
		// Elements start hidden before the first frame.
		SetAlpaColor(0f);
	}

	protected virtual void Start()
	{
		StartCoroutine(FadeInOut());	
	}

	protected virtual void Update()
	{
		if(!canSkip) return;

		if(InputUtils.IsAnyButtonDownForAnyPlayer()) {
			StopAllCoroutines();
			FadeFinished();
		}
	}

	protected virtual void FadeFinished(){}

	protected virtual void FadeInFinished(){}

	private IEnumerator FadeInOut()
	{
		float alpha = 0f;
		
		yield return new WaitForSeconds(fadeInDelay);
		
		while(alpha < 1f)
		{
			alpha += Time.deltaTime * fadeSpeed;
			SetAlpaColor(alpha);
		
			yield return null;
		}

		FadeInFinished();

		yield return new WaitForSeconds(fadeOutDelay);
		
		alpha = 1f;
		while(alpha >= 0f)
		{
			alpha -= Time.deltaTime * fadeSpeed;			
			SetAlpaColor(alpha);
			// The background fades only during the fade-out, following the same alpha.
			SetBgColor(alpha);

			yield return null;
		}

		FadeFinished();
	}

	private void SetAlpaColor(float alpha)
	{		
		Graphic element = null;
		
		for (int i = 0; i < elementsToFade.Length; i++)
		{
			element = elementsToFade[i];
			Color color = element.color;
					
			color.a = alpha;
			element.color = color;
		}			
	}

    private void SetBgColor(float alpha)
	{
        Color color = bgImage.color;
					
        color.a = alpha;
        bgImage.color = color;
    }
}
