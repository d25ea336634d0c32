using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row pairing an icon with a text label. Callers set the sprite, tint and text, and toggle the
/// whole GameObject to show or hide it.
/// </summary>
public class IconTextTuple : MonoBehaviour
{
    public Image icon;
    public Text text;

    /// <summary>
    /// Disable the object.
    /// </summary>
    internal void Disable()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Enable the object.
    /// </summary>
    internal void Enable()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Set the icon background color.
    /// </summary>
    /// <param name="color">Color to set.</param>
    internal void SetIconColor(Color32 color)
    {
        // Color32 converts implicitly to the Image's Color.
        icon.color = color;
    }

    /// <summary>
    /// Set the icon image.
    /// </summary>
    /// <param name="icon">Sprite image to set.</param>
    internal void SetIcon(Sprite icon)
    {
        this.icon.sprite = icon;
    }

    /// <summary>
    /// Set the text field.
    /// </summary>
    /// <param name="text">Text to set.</param>
    internal void SetText(string text)
    {
        this.text.text = text;
    }
}
