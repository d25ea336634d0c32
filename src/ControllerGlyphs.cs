using UnityEngine;
using System;

using Rewired;

// Sprites of the joystick elements, per joystick hardware type
public class ControllerGlyphs : MonoBehaviour
{
	public ControllerEntry[] controllers;


	internal Sprite GetGlyph(Guid joystickGuid, int elementIdentifierId, AxisRange axisRange, bool colored)
	{
		if (controllers == null)
		{
			return null;
		}

		string guid = joystickGuid.ToString();
		for (int i = 0; i < controllers.Length; i++)
		{
			if (controllers[i].joystickGuid == guid)
			{
				return controllers[i].GetGlyph(elementIdentifierId, axisRange, colored);
			}
		}

		return null;
	}


	[Serializable]
	public class ControllerEntry
	{
		public string name;
		[Tooltip("Rewired hardware type GUID of the joystick")]
		public string joystickGuid;
		public GlyphEntry[] glyphs;

		internal Sprite GetGlyph(int elementIdentifierId, AxisRange axisRange, bool colored)
		{
			if (glyphs == null)
			{
				return null;
			}

			for (int i = 0; i < glyphs.Length; i++)
			{
				if (glyphs[i].elementId == elementIdentifierId)
				{
					return glyphs[i].GetGlyph(axisRange, colored);
				}
			}

			return null;
		}
	}


	[Serializable]
	public class GlyphEntry
	{
		public int elementId;
		public Sprite glyph;
		public Sprite glyphPos;
		public Sprite glyphNeg;
		public Sprite coloredGlyph;
		public Sprite coloredGlyphPos;
		public Sprite coloredGlyphNeg;

		internal Sprite GetGlyph(AxisRange axisRange, bool colored)
		{
			Sprite plain = glyph;
			Sprite color = coloredGlyph;

			if (axisRange == AxisRange.Positive && glyphPos != null)
			{
				plain = glyphPos;
				color = coloredGlyphPos;
			}
			else if (axisRange == AxisRange.Negative && glyphNeg != null)
			{
				plain = glyphNeg;
				color = coloredGlyphNeg;
			}

			return colored && color != null ? color : plain;
		}
	}
}
