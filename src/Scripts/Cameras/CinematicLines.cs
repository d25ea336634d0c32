/*
 * Flickers a UI image by giving it a random alpha and a random spin each frame, and destroys its
 * own object once the deadline set by DelayedDestroy passes. Until then hideTime is
 * float.MaxValue, so the object never goes away.
 */
using UnityEngine;
using UnityEngine.UI;

public class CinematicLines : MonoBehaviour {

    public Image image;

    RectTransform rectTransform;
    Canvas canvas;
    float hideTime = float.MaxValue;
	
    void Start () {
        rectTransform = image.GetComponent<RectTransform>();
        canvas = GetComponent<Canvas>();
        canvas.worldCamera = Camera.main;
    }

    void Update() {
        if (Time.time > hideTime) {
            Object.DestroyImmediate(gameObject);
        } else {
            UpdateColor();
            UpdateRotation();
        }                
    }

    void UpdateColor() {
        var color = image.color;
        // Alpha is random between 0 and 0.25.
        color.a = Random.Range(0.0f, 0.25f);
        image.color = color;
    }

    void UpdateRotation() {
        // Adds a random 0–360° turn each frame.
        rectTransform.Rotate(new Vector3(0, 0, 360 * Random.Range(0.0f, 1.0f)));
    }

    public void DelayedDestroy(float displayTime) {
        hideTime = Time.time + displayTime;
    }
}
