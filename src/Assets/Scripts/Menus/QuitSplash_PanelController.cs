/*
 * Quits the application displayTime seconds after Show. For example, calling Show at 12 s with a
 * displayTime of 5 quits on the first frame after 17 s.
 */
using UnityEngine;
using UnityEngine.UI;


public class QuitSplash_PanelController : MonoBehaviour {
	public float displayTime = 5f;

	private float displayEndTime;

	public void Show() {
		gameObject.SetActive(true);
		displayEndTime = Time.time + displayTime;
	}

	public void Update() {
		if(Time.time > displayEndTime) {
			Application.Quit();
		}
	}
}
