/*
 * Two-option texture quality selector whose slider index runs opposite to the stored quality
 * value.
 */
using UnityEngine;

public class TextureQualitySelector : CustomSelector  {

    protected override void Awake() {
        base.Awake();
        maxValue = 1;
        UpdateUI();
    }

    /// <summary>
    /// Inverts the index: value 1 returns 0 and value 0 returns 1.
    /// </summary>
    public int GetValue() {
        // HIGH QUALITY = 0
        return (int)(1f - value);
    }

    protected override int GetNumElements() {
        return 2;
    }

    protected override string GetCurrentText() {
        int textureQuality = (int)value;

        return GameManager.instance.textManager.GetTextureQuality((TextureQualityType)textureQuality);
    }

    /// <summary>
    /// Values above 1 are clamped first, so 3 becomes 1 and is stored as index 0.
    /// </summary>
    internal void SetValue(int textureQuality) {
        if (1 < textureQuality) {
            textureQuality = 1;
        }

        value = 1 - textureQuality;
    }
}
