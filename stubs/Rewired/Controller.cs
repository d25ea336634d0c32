// Stand-in for Rewired's controllers (Controller, Joystick, Keyboard, Mouse): no device behind them;
// their buttons read as those of the players they are assigned to.
using System;
using System.Collections.Generic;

namespace Rewired
{
	public class Controller
	{
		public int id;
		public string name;
		public string hardwareName;
		public ControllerType type;
		public bool enabled = true;
		public bool isConnected;
		internal readonly List<Player> owners = new List<Player>();

		public bool GetAnyButton() { return owners.Exists(p => p.AnyButton); }
		public bool GetAnyButtonDown() { return owners.Exists(p => p.AnyButtonDown); }
		public bool GetAnyButtonUp() { return owners.Exists(p => p.AnyButtonUp); }
	}

	public class Joystick : Controller
	{
		readonly float[] motors = new float[2];

		public Joystick() { type = ControllerType.Joystick; }

		public Guid hardwareTypeGuid { get { return Guid.Empty; } }
		public bool supportsVibration { get { return true; } }
		public int vibrationMotorCount { get { return motors.Length; } }

		public float GetVibration(int motorIndex) { return motors[motorIndex]; }
		public void SetVibration(int motorIndex, float motorLevel) { motors[motorIndex] = Math.Clamp(motorLevel, 0f, 1f); }
		public void SetVibration(float leftMotorLevel, float rightMotorLevel) { SetVibration(0, leftMotorLevel); SetVibration(1, rightMotorLevel); }
		public void StopVibration() { motors[0] = motors[1] = 0f; }
	}

	public class Keyboard : Controller
	{
		public Keyboard() { type = ControllerType.Keyboard; }
	}

	public class Mouse : Controller
	{
		public Mouse() { type = ControllerType.Mouse; }
	}
}
