using UnityEngine;
using UnityEngine.UI;

// Counts down the time of a round on the HUD and tells the match when it runs out.
public class RoundTime_CanvasController : MonoBehaviour
{
    public delegate void TimerFinishedCallback();
    public event TimerFinishedCallback TimerFinished;

    public Text timeText;

    private int totalSeconds;
    private float timeLeft;
    private float lastPauseValue;
    private bool paused = true;

    void Update()
    {
        if (paused)
            return;

        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0f)
        {
            timeLeft = 0f;
            paused = true;
            UpdateText();

            if (TimerFinished != null)
                TimerFinished();
            return;
        }

        UpdateText();
    }

    internal void SetupTimer(int totalSeconds)
    {
        this.totalSeconds = totalSeconds;
        Restart();
        PauseAndHide();
    }

    internal void Restart()
    {
        timeLeft = totalSeconds;
        lastPauseValue = timeLeft;
        UpdateText();
    }

    internal void PauseAndHide()
    {
        paused = true;
        lastPauseValue = timeLeft;
        gameObject.SetActive(false);
    }

    internal void UnpauseAndShow()
    {
        paused = false;
        gameObject.SetActive(true);
        UpdateText();
    }

    // Gives back the time spent since the timer was last paused
    internal void RestoreLastPauseValue()
    {
        timeLeft = lastPauseValue;
        UpdateText();
    }

    private void UpdateText()
    {
        int seconds = Mathf.CeilToInt(timeLeft);
        timeText.text = string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
    }
}
