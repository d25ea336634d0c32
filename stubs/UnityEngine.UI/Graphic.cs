// Stand-in for Unity UI's graphics (UnityEngine.UI): Graphic, MaskableGraphic, Image, Text, and UnityEngine.CanvasRenderer.
// Nothing is drawn: they keep what the game sets; cross-fades apply at once.
namespace UnityEngine
{
	public class CanvasRenderer
	{
		Color color = Color.white;
		public void SetColor(Color color) { this.color = color; }
		public Color GetColor() { return color; }
		public void SetAlpha(float alpha) { color.a = alpha; }
		public float GetAlpha() { return color.a; }
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : EventSystems.UIBehaviour
	{
		Color colorValue = Color.white;
		readonly CanvasRenderer renderer = new CanvasRenderer();

		public virtual Color color { get { return colorValue; } set { colorValue = value; } }
		public virtual Material material { get; set; }
		public bool raycastTarget = true;
		public CanvasRenderer canvasRenderer { get { return renderer; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

		public virtual void SetAllDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }

		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			Color c = renderer.GetColor();
			renderer.SetColor(new Color(targetColor.r, targetColor.g, targetColor.b, useAlpha ? targetColor.a : c.a));
		}

		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { renderer.SetAlpha(alpha); }
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable = true;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		public Sprite sprite;
		Sprite overrideValue;
		float fill = 1f;
		public Type type;
		public bool preserveAspect;

		public Sprite overrideSprite { get { return overrideValue != null ? overrideValue : sprite; } set { overrideValue = value; } }
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class Text : MaskableGraphic
	{
		string content = "";
		public int fontSize = 14;

		public virtual string text { get { return content; } set { content = value ?? ""; } }
	}
}
