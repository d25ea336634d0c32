/*
 * Shows or hides the panel, optionally enabling the main camera's Blur effect while it is visible.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityStandardAssets.ImageEffects;

public class ConfirmationPanel : MonoBehaviour
{
	public bool enableBlur;

	[Header("Localized text")]
	public Text txtMessage;

	private Blur cameraBlur;

	void Awake()
	{
		// The camera tagged MainCamera is looked up once here for later use by Show and Hide.
		GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		cameraBlur = mainCamera.GetComponent<Blur>();
	}

	internal void Show()
	{
		gameObject.SetActive(true);

		if (enableBlur) {
			cameraBlur.enabled = true;	
		}
	}

	internal void Hide()
	{
		if (enableBlur) {
			cameraBlur.enabled = false;
		}
		gameObject.SetActive(false);
	}
}
