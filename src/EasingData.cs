using UnityEngine;

// Settings of one EasingController movement: where it goes, how it scales and fades, and how long it takes.
[System.Serializable]
public class EasingData
{
    public float initialDelay;
    public float duration = 0.5f;
    public EasingTranslationData translation = new EasingTranslationData();
    public EasingScaleData scale = new EasingScaleData();
    public EasingColorData color = new EasingColorData();
}

[System.Serializable]
public class EasingTranslationData
{
    [Tooltip("Optional: its anchored position is used as the delta")]
    public Transform target;
    public Vector2 delta;
    public Easing.EquationType typeX = Easing.EquationType.None;
    public Easing.EquationType typeY = Easing.EquationType.None;
}

[System.Serializable]
public class EasingScaleData
{
    public Vector2 value = Vector2.one;
    public Easing.EquationType typeX = Easing.EquationType.None;
    public Easing.EquationType typeY = Easing.EquationType.None;
}

[System.Serializable]
public class EasingColorData
{
    public float alpha = 1f;
    public Easing.EquationType type = Easing.EquationType.None;
}
