/*
 * Plays a sequence of credit pages. Each page is shown, its graphics fade in after a delay and
 * hold, then fade out, and the coroutine starts the next page. Any button press stops the running
 * fade and skips to the next page; after the last page the level manager fades to the title
 * screen.
 */
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class Credits_CanvasController : MonoBehaviour
{
	public List<CreditsPage> pages;
	private int currentPage;

	private LevelManager levelManager;
	
	public float fadeInDelay = 2f;
	public float fadeOutDelay = 5f;
    public float fadeSpeed = 1f;

    void Start()
    {
		levelManager = GameManager.instance.levelManager;

		for (int i = 0; i < pages.Count; i++)
		{
			pages[i].gameObject.SetActive(false);
		}

		if(pages.Count > 0) PlayCreditsPage(0);
    }
	
	void Update()
    {
        if (InputUtils.IsAnyButtonDownForAnyPlayer())
        {
            // Stops the current page's fade so two pages never fade at once.
            StopAllCoroutines();
			PlayNextCreditsPage();
		}
    }

	private IEnumerator FadeInOut(Graphic[] elements )
	{
		float alpha = 0f;
		
		SetAlpaColor(0f, elements);
		
		yield return new WaitForSeconds(fadeInDelay);
		
		// alpha rises by fadeSpeed per second, e.g. a fadeSpeed of 1 takes about a second.
		while(alpha < 1f)
		{
			alpha += Time.deltaTime * fadeSpeed;	
													
			SetAlpaColor(alpha, elements);
			yield return null;

		}
		yield return new WaitForSeconds(fadeOutDelay);
		
		alpha = 1f;
		while(alpha >= 0f)
		{
			alpha -= Time.deltaTime * fadeSpeed;	
													
			SetAlpaColor(alpha, elements);
			yield return null;
		}
		
		PlayNextCreditsPage();
	}

	private void PlayCreditsPage(int pageNum)
	{
		var credits = pages[pageNum];
		credits.gameObject.SetActive(true);
		StartCoroutine(FadeInOut(credits.elements));
	}

	private void PlayNextCreditsPage()
	{
		// Once currentPage is past the last page, further calls return here, so the title fade is
		// requested once.
		if(pages.Count <= currentPage) return;
		
		pages[currentPage].gameObject.SetActive(false);
		currentPage++;
		
		if(currentPage < pages.Count)
			PlayCreditsPage(currentPage);
		else
			levelManager.FadeTo(Levels.Title);
			
	}
	
	private void SetAlpaColor(float alpha, Graphic[] elements)
	{		
		Graphic element = null;
		
		for (int i = 0; i < elements.Length; i++)
		{
			element = elements[i];
			Color color = element.color;
					
			color.a = alpha;
			element.color = color;
		}			
	}    
}
