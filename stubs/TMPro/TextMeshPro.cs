// Stand-in for TextMesh Pro's UI text (TMPro.TMP_Text, TMPro.TextMeshProUGUI): keeps the text and color it is given.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : MaskableGraphic
	{
		string content = "";
		public float fontSize = 36f;

		public virtual string text { get { return content; } set { content = value ?? ""; } }

		public float alpha
		{
			get { return color.a; }
			set { Color c = color; c.a = value; color = c; }
		}

		public void SetText(string text) { this.text = text; }
	}

	public class TextMeshProUGUI : TMP_Text { }
}
