/*
 * Copies a reference Image's alpha onto this object's TextMeshProUGUI text every frame, keeping
 * the text's own RGB.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;


public class SyncTextAlpha : MonoBehaviour {
    public Image refImage;
    private TextMeshProUGUI thisText;

	void Start () {
        thisText = GetComponent<TextMeshProUGUI>();
	}

    void Update() {
        Color color = thisText.color;
        color.a = refImage.color.a;
        thisText.color = color;
    }
	
}
