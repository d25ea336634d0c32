/*
 * Covers the screen with a CanvasGroup whose alpha is one minus the brightness setting. It is
 * moved last among its siblings so that it draws over them.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class Brightness : MonoBehaviour {

	private float value = 1f;
	private CanvasGroup _alpha;
	private CanvasGroup alpha {
		get {
			if(_alpha == null) _alpha = GetComponent<CanvasGroup>();
			return _alpha;
		}
	}

	// Use this for initialization
	void Start () {
		transform.SetAsLastSibling();
        GameSettings gameSettings = GameManager.instance.gameSettings;
        SetValue(gameSettings.display.brightness);
	}
	
	public void SetValue(float val){
		value = val;
		// A brightness of 1 gives alpha 0, and 0.7 gives 0.3.
		alpha.alpha = 1f - value;
	}
}
