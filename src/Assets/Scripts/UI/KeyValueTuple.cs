using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row with a tinted background, a key label and a value label. It is shown and hidden by toggling
/// its GameObject.
/// </summary>
public class KeyValueTuple : MonoBehaviour
{
    public Image background;
    public Text key;
    public Text value;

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
    /// Set the background color.
    /// </summary>
    /// <param name="bgColor">Color to set.</param>
    internal void SetBackgroundColor(Color32 bgColor)
    {
        background.color = bgColor;
    }

    /// <summary>
    /// Set the key field.
    /// </summary>
    /// <param name="key">Text to set.</param>
    internal void SetKey(string key)
    {
        this.key.text = key;
    }

    /// <summary>
    /// Set the value field.
    /// </summary>
    /// <param name="value">Text to set.</param>
    internal void SetValue(string value)
    {
        this.value.text = value;
    }
}
