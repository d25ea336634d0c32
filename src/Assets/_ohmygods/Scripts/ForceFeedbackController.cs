/*
 * Runs timed rumble on every joystick of one Rewired player. A new request replaces the current
 * one only when its duration exceeds the time left. Update counts that time down and stops all
 * motors when it reaches zero, or whenever Time.timeScale is 0. Initialize must run before
 * StopVibration, which OnDestroy and OnApplicationQuit also call, because it reads player.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForceFeedbackController : MonoBehaviour {

	float timeLeftVibrating;
	bool vibrating;

	Rewired.Player player;
	GameSettings gameSettings;

	void Awake() {
		gameSettings = GameManager.instance.gameSettings;
	}

	void OnApplicationQuit() {
		StopVibration();
	}

	void OnDestroy() {
		StopVibration();
	}

	void Update() {
		if (!gameSettings.general.forceFeedback) {
			return;
		}

		UpdateVibration();
	}

	internal void Initialize(Rewired.Player player) {
		this.player = player;
	}

	internal void SetVibration(VibrationProfile profile) {
		SetTimedVibration(profile.leftMotor, profile.rightMotor, profile.duration);
	}

	internal void StopVibration() {
		IList<Rewired.Joystick> joysticks = player.controllers.Joysticks;
		for (int i = 0; i < joysticks.Count; i++) {
			if (0 != joysticks[i].GetVibration(0) || 0 != joysticks[i].GetVibration(1)) {
				joysticks[i].StopVibration();
			}
		}

		vibrating = false;
	}

	void SetTimedVibration(float leftMotorValue, float rightMotorValue, float time) {
		// Example: with 0.3 s left, a 0.5 s request takes over, while a 0.2 s request is dropped
		// along with its motor values.
		if (time > timeLeftVibrating) {
			timeLeftVibrating = time;
			SetVibration(leftMotorValue, rightMotorValue);
			vibrating = true;
		}
	}

	void SetVibration(float leftMotorValue, float rightMotorValue) {
		if (!gameSettings.general.forceFeedback) {
			return;
		}

		Rewired.Joystick joystick = null;
		IList<Rewired.Joystick> joysticks = player.controllers.Joysticks;

		for (int i = 0; i < joysticks.Count; i++) {
			joystick = joysticks[i];
			if (!joystick.supportsVibration) {
				continue;
			}
			joystick.SetVibration(leftMotorValue, rightMotorValue);
		}
	}

	void UpdateVibration() {
		if (0 < timeLeftVibrating) {
			timeLeftVibrating -= Time.deltaTime;
		}

		if ((vibrating && 0 >= timeLeftVibrating) || 0f == Time.timeScale) {
			timeLeftVibrating = 0;
			StopVibration();
		}
	}
}
