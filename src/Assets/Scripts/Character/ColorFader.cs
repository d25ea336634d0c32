using System.Collections;
using UnityEngine;

// Flashes the renderers of a model towards a color and back, a number of times (invincibility, spawn effects).
public class ColorFader : MonoBehaviour
{
	public delegate void FadingFinishedCallback();
	public event FadingFinishedCallback FadingFinished;

	[Tooltip("Renderers to flash; all the child renderers when empty")]
	public Renderer[] renderers;

	private Color color = Color.white;
	private Color[] originalColors;

	void Awake()
	{
		if (renderers == null || renderers.Length == 0)
			renderers = GetComponentsInChildren<Renderer>();

		originalColors = new Color[renderers.Length];
		for (int i = 0; i < renderers.Length; i++)
			originalColors[i] = renderers[i].material.color;
	}

	internal void SetColor(Color color)
	{
		this.color = color;
	}

	internal void FadeSequence(float speed, int count)
	{
		StopAllCoroutines();
		StartCoroutine(Fading(speed, count));
	}

	IEnumerator Fading(float speed, int count)
	{
		for (int i = 0; i < count; i++)
		{
			float t = 0f;
			while (t < 1f)
			{
				t += Time.deltaTime * speed;
				ApplyFade(Mathf.PingPong(t * 2f, 1f));
				yield return null;
			}
		}

		ApplyFade(0f);

		if (FadingFinished != null)
			FadingFinished();
	}

	void ApplyFade(float amount)
	{
		for (int i = 0; i < renderers.Length; i++)
			renderers[i].material.color = Color.Lerp(originalColors[i], color, amount);
	}
}
