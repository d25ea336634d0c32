/*
 * Tracks a speed cap that is either fixed or follows a curve over time. ApplyCap with a float sets
 * a fixed value and drops any curve, while ApplyCap with a curve restarts time at zero. Update
 * must be called each frame to advance time and evaluate the curve, and RemoveCap restores the
 * maximum of 1.
 */
using System;
using UnityEngine;


[Serializable]
public class SpeedCapSetup
{
	// CONSTANTS --------------------------
	private const float MAX_SPEED = 1.0f;


	// VARIABLES --------------------------
	internal float speedCap = MAX_SPEED;
	private AnimationCurve speedCapOvertime;
	private float cappingTime;



	// METHODS ----------------------------
	public void ApplyCap (float speedCap)
	{
		speedCapOvertime = null;
		this.speedCap = speedCap;
	}

	/// <summary>
	/// speedCap keeps its previous value until the next Update. That first Update reads the curve
	/// at deltaTime, not at 0: Update(0.5f) evaluates it at 0.5 seconds.
	/// </summary>
	public void ApplyCap (AnimationCurve speedCap)
	{
		cappingTime = 0.0f;
		speedCapOvertime = speedCap;
	}

	public void RemoveCap ()
	{
		speedCapOvertime = null;
		cappingTime = 0.0f;
		speedCap = MAX_SPEED;
	}

	public void Update (float deltaTime)
	{
		// With no curve active, a fixed cap set by ApplyCap or RemoveCap is left unchanged.
		if (speedCapOvertime == null)
		{
			return;
		}
		
		cappingTime += deltaTime;
		// Past the curve's last key, the result follows the curve's wrap mode.
		speedCap = speedCapOvertime.Evaluate(cappingTime);
	}
}
