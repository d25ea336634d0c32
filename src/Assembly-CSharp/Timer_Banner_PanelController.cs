using UnityEngine;
using UnityEngine.UI;

// Trial banner with the trial time: counts down from the time limit, or up when the trial has none.
public class Timer_Banner_PanelController : Banner_PanelController
{
	public Text timerText;

	private int maxTime;
	private float startTime;
	private bool running;
	private bool forced;

	public override void Update()
	{
		if (!running || forced)
			return;

		float elapsed = Time.time - startTime;
		SetTime(maxTime > 0 ? Mathf.Max(0f, maxTime - elapsed) : elapsed);
	}

	internal void SetupTimer(TimerMode timerMode, int maxTime)
	{
		this.maxTime = maxTime;
		running = false;
		forced = false;
		SetTime(maxTime);
	}

	internal void ActivateTimer()
	{
		startTime = Time.time;
		running = true;
	}

	// Shows a time the trial computes itself instead of the banner's own
	internal void ForceSet(string text)
	{
		forced = true;
		timerText.text = text;
	}

	private void SetTime(float seconds)
	{
		int s = Mathf.CeilToInt(seconds);
		timerText.text = string.Format("{0}:{1:00}", s / 60, s % 60);
	}
}
