/*
 * Copies a reference Image's alpha onto this object's Image every frame, keeping this Image's own
 * RGB.
 */
using UnityEngine;
using UnityEngine.UI;

public class SyncImageAlpha : MonoBehaviour {
    public Image refImage;
    private Image thisImage;

	void Start () {
        thisImage = GetComponent<Image>();
	}

    void Update() {
        Color color = thisImage.color;
        color.a = refImage.color.a;
        thisImage.color = color;
    }
	
}
