// Stand-in for Unity's UI layout components in UnityEngine: Canvas, CanvasGroup and RectTransform (a Transform
// whose anchored position is its local x/y; the rectangle is kept as size and pivot).
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class CanvasGroup : Behaviour
	{
		float alphaValue = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;

		public float alpha { get { return alphaValue; } set { alphaValue = Mathf.Clamp01(value); } }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		static Vector2 Mul(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }

		public Vector2 anchoredPosition
		{
			get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		// Corner offsets from the anchors; setting one moves that edge and keeps the other.
		public Vector2 offsetMin
		{
			get { return anchoredPosition - Mul(sizeDelta, pivot); }
			set
			{
				Vector2 d = value - offsetMin;
				sizeDelta -= d;
				anchoredPosition += Mul(d, Vector2.one - pivot);
			}
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + Mul(sizeDelta, Vector2.one - pivot); }
			set
			{
				Vector2 d = value - offsetMax;
				sizeDelta += d;
				anchoredPosition += Mul(d, pivot);
			}
		}
	}
}
