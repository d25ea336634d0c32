/*
 * Shows one set of control-hint images for a player slot: non-human players get aiImages with the
 * other sets hidden, while humans get one set picked by controller type. Each branch turns the
 * other two sets off before turning its chosen set on.
 */
using UnityEngine;
using Rewired;

public class ControllerButtons_PanelController : MonoBehaviour {
	public GameObject[] controllerImages;
	public GameObject[] keyboardWASDImages;
	public GameObject[] keyboardArrowImages;
	public GameObject aiImages;

	public void DisableImages() {
		EnableControllerImages(false);
		EnableKeyboardArrowImages(false);
		EnableKeyboardWASDImages(false);
	}

	public void SetActive(bool active) {
		gameObject.SetActive(active);
	}

	public void SetImages(PlayerType playerType, ControllerType type) {
		if (playerType != PlayerType.Human) {
			DisableImages();
			// aiImages may be left unassigned because of this null check, but the three arrays
			// have no such check, so they need to be assigned.
			if (aiImages != null) aiImages.SetActive(true);
		} else {
			if (aiImages != null) aiImages.SetActive(false);

			switch(type) {
			// Keyboard by default uses WASD
			case ControllerType.Keyboard:
				EnableControllerImages(false);
				EnableKeyboardArrowImages(false);
				EnableKeyboardWASDImages(true);
				break;
			// There may be cases where keyboard uses arrows
			case ControllerType.Mouse:
				EnableControllerImages(false);
				EnableKeyboardWASDImages(false);
				EnableKeyboardArrowImages(true);
				break;
			case ControllerType.Joystick:
			// Joystick and any other controller type fall through to the gamepad images.
			default:
				EnableKeyboardWASDImages(false);
				EnableKeyboardArrowImages(false);
				EnableControllerImages(true);
				break;
			}
		}
	}

	/// <summary>
	/// These helpers give every object in one array the same state, and an empty array does
	/// nothing.
	/// </summary>
	void EnableControllerImages(bool active) {
		for (int i = 0; i < controllerImages.Length; i++) {
			controllerImages[i].SetActive(active);
		}
	}

	void EnableKeyboardWASDImages(bool active) {
		for (int i = 0; i < keyboardWASDImages.Length; i++) {
			keyboardWASDImages[i].SetActive(active);
		}
	}

	void EnableKeyboardArrowImages(bool active) {
		for (int i = 0; i < keyboardArrowImages.Length; i++) {
			keyboardArrowImages[i].SetActive(active);
		}
	}
}
