/*
 * Coroutine-driven fade of one image. TransitionIn activates the object and raises alpha to 1, and
 * TransitionOut lowers alpha below 0 and then deactivates the object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FadingHelper : MonoBehaviour
{
	[Header("Fade In-Out Properties")]
	public Image image;

	private Color color;

	[Header("Base Transition Properties")]
	public float inSpeed = 1f;
	public float outSpeed = 1.5f;

	private Color defaultColor = Color.black;

	void Start() {
		color = defaultColor;
	}

	internal IEnumerator TransitionIn()
	{
		gameObject.SetActive(true);
		float alpha = 0f;
		image.color = defaultColor;
		SetAlphaColor(alpha);
		// Example: at inSpeed 1 and 60 frames per second, alpha rises about 0.017 per frame and
		// reaches 1 in about one second.
		while (alpha < 1.0f) {
			alpha += Time.deltaTime * inSpeed;
			SetAlphaColor(alpha);
			yield return null;
		}
	}

	internal IEnumerator TransitionOut()
	{
		float alpha = 1f;
		image.color = defaultColor;
		SetAlphaColor(alpha);
		while (alpha >= 0.0f) {
			alpha -= Time.deltaTime * outSpeed;
			SetAlphaColor(alpha);
			yield return null;
		}
		gameObject.SetActive(false);
	}

	private void SetAlphaColor(float alpha)
	{
		color.a = alpha;
		image.color = color;
	}
}
