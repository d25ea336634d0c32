/*
 * Scene transition that closes a sprite-shaped hole over the screen, loads the level, then reopens
 * it. A centred mask image and four side panels around it cover the screen, so the mask's size
 * sets how much stays visible. Transition caches the five Image components before the base class
 * starts TransitionIn. TransitionIn ends by calling LoadLevel, and the base class starts
 * TransitionOut after the scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MaskTransition : UITransition
{
	/// <summary>
	/// Extra pixels so the fully opened mask overshoots the screen's longer side.
	/// </summary>
	private const int SAFETY_MARGIN = 24;

	public List<Sprite> heads;
	public List<Sprite> characters;
	public Sprite tower;

	[Header("Mask In-Out References")]
	public RectTransform mask;
	public RectTransform rightSide;
	public RectTransform leftSide;
	public RectTransform topSide;
	public RectTransform bottomSide;

	private Image maskImg;
	private Image rightSideImg;
	private Image leftSideImg;
	private Image topSideImg;
	private Image bottomSideImg;

	[Header("Mask In-Out Properties")]
	public float fadeInSpeed = 10f;
	public float fadeOutStart = 0.75f;
	public Color color = Color.black;


    #region Mask

    public override void Transition(string levelName)
	{
		maskImg = mask.GetComponent<Image>();
        rightSideImg = rightSide.GetComponent<Image>();
        leftSideImg = leftSide.GetComponent<Image>();
        topSideImg = topSide.GetComponent<Image>();
        bottomSideImg = bottomSide.GetComponent<Image>();
        base.Transition(levelName);
    }

	/// <summary>
	/// Picks the mask sprite first; any other MaskType keeps the current sprite.
	/// </summary>
	public void Transition(string levelName, MaskType maskType)
	{
		maskImg = mask.GetComponent<Image>();
		rightSideImg = rightSide.GetComponent<Image>();
        leftSideImg = leftSide.GetComponent<Image>();
        topSideImg = topSide.GetComponent<Image>();
        bottomSideImg = bottomSide.GetComponent<Image>();

		if (maskType == MaskType.Heads) {
			maskImg.sprite = GetRandomHead();
		}
		else if (maskType == MaskType.Character) {
			maskImg.sprite = GetRandomCharacter();
		}
		else if (maskType == MaskType.Tower) {
			maskImg.sprite = tower;
		}			
		base.Transition(levelName);
	}

	protected override IEnumerator TransitionIn()
	{
		int maxSize = GetMaxSize();
		float screenHW = Screen.width * 0.5f;
		float screenHH = Screen.height * 0.5f;

		float maskSize = 1f;
		float alpha = 0f;

		// Example: inSpeed 1 closes from full size in about one second, while fadeInSpeed 10
		// reaches full opacity in about a tenth of that.
		while (maskSize > 0f) {
			maskSize -= Time.deltaTime * inSpeed;
			alpha += Time.deltaTime * fadeInSpeed;
			UpdateUI(maskSize * maxSize, screenHW, screenHH, alpha);
			yield return null;
		}

		// The last step can overshoot below zero, so the closed, opaque state is set exactly
		// before loading.
		UpdateUI(0f, screenHW, screenHH, 1f);
		LoadLevel();
	}
	
	protected override IEnumerator TransitionOut()
	{
		int maxSize = GetMaxSize();
		float screenHW = Screen.width * 0.5f;
		float screenHH = Screen.height * 0.5f;

		float maskSize = 0f;
		float alpha = 1f;

		// Maps sizes from fadeOutStart to 1 onto alpha 1 to 0; with 0.75 the scale is 4, so size
		// 0.875 gives alpha 0.5.
		float fadeOutTime = 1f / (1f - fadeOutStart);

		while (maskSize < 1f) {
			float delta = Time.deltaTime;
			// A long frame right after loading advances the reveal by at most 0.02 times outSpeed.
			if (delta > 0.02f) { // Avoid popping
				delta = 0.02f;
			}

			maskSize += delta * outSpeed;

			// Below fadeOutStart, the colours stay as TransitionIn left them, which is fully
			// opaque.
			if (maskSize > fadeOutStart && fadeOutTime > 0f) {
				alpha = 1f - (maskSize - fadeOutStart) * fadeOutTime;
				UpdateUI(maskSize * GetMaxSize(), screenHW, screenHH, alpha);
			}
			else {
				UpdateUI(maskSize * GetMaxSize(), screenHW, screenHH);
			}

			yield return null;
		}

		UpdateUI(maxSize, screenHW, screenHH);
		inTransition = false;
		gameObject.SetActive(false);
	}
	#endregion


	#region Utils

	private int GetMaxSize()
	{
		// Uses the larger screen side, so the square mask covers the whole screen when fully open.
		int max = Screen.width <= Screen.height ? Screen.height : Screen.width;
		return max + SAFETY_MARGIN;
	}

	private Sprite GetRandomHead()
	{
		int selectedHead = Random.Range(0, heads.Count);
		return heads[selectedHead];
	}

	private Sprite GetRandomCharacter()
	{
		int selectedCharacter = Random.Range(0, characters.Count);
		return characters[selectedCharacter];
	}

	#endregion


	#region UI
	private void UpdateUI(float size, float screenHW, float screenHH)
	{
		mask.sizeDelta = new Vector2(size, size);
		
		// Half the mask size; each side panel's offsets run from the mask edge out to half the
		// screen size.
		float shw = size * 0.5f;
		
		rightSide.offsetMin = new Vector2(shw, -screenHH);
		rightSide.offsetMax = new Vector2(screenHW, screenHH);

		leftSide.offsetMin = new Vector2(-screenHW, -screenHH);
		leftSide.offsetMax = new Vector2(-shw, screenHH);

		topSide.offsetMin = new Vector2(-screenHW, shw);
		topSide.offsetMax = new Vector2(screenHW, screenHH);

		bottomSide.offsetMin = new Vector2(-screenHW, -screenHH);
		bottomSide.offsetMax = new Vector2(screenHW, -shw);
	}

	private void UpdateUI(float size, float screenHW, float screenHH, float alpha)
	{
		color.a = alpha;
		maskImg.color = color;
		rightSideImg.color = color;
		leftSideImg.color = color;
		topSideImg.color = color;
		bottomSideImg.color = color;

		UpdateUI(size, screenHW, screenHH);
	}
	#endregion
}
