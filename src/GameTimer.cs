using UnityEngine;

public class GameTimer : MonoBehaviour
{
	private const float SLOWMO_TIME_SCALE = 0.25f;

	internal bool isPaused;

	private float kaliTimeScale = 1f;
	private bool slowMotion;
	private float slowMotionEndTime;
	private float defaultFixedDeltaTime = 0.02f;


	void Update()
	{
		if (slowMotion && !isPaused && Time.unscaledTime >= slowMotionEndTime)
		{
			slowMotion = false;
			ApplyTimeScale();
		}
	}


	internal void InitializeInstance()
	{
		defaultFixedDeltaTime = Time.fixedDeltaTime;
		isPaused = false;
		slowMotion = false;
		kaliTimeScale = 1f;
		ApplyTimeScale();
	}


	// Stops the game time
	internal void Pause()
	{
		if (isPaused)
		{
			return;
		}

		isPaused = true;
		ApplyTimeScale();
	}


	// Resumes the game time with the time scale in effect before pausing
	internal void Unpause()
	{
		if (!isPaused)
		{
			return;
		}

		isPaused = false;
		ApplyTimeScale();
	}


	// Slows the game down for the specified real time seconds
	internal void ApplySlowMotion(float duration)
	{
		slowMotion = true;
		slowMotionEndTime = Time.unscaledTime + duration;
		ApplyTimeScale();
	}


	internal bool IsInSlowMode()
	{
		return slowMotion;
	}


	// Kali accelerates or decelerates the time while her head is in play
	internal void ApplyKaliTimeScale(float timeScale)
	{
		kaliTimeScale = timeScale;
		ApplyTimeScale();
	}


	internal void UnapplyKaliTimeScale()
	{
		kaliTimeScale = 1f;
		ApplyTimeScale();
	}


	void ApplyTimeScale()
	{
		if (isPaused)
		{
			Time.timeScale = 0f;
			return;
		}

		float timeScale = kaliTimeScale;
		if (slowMotion)
		{
			timeScale *= SLOWMO_TIME_SCALE;
		}

		Time.timeScale = timeScale;
		Time.fixedDeltaTime = defaultFixedDeltaTime * timeScale;
	}
}
