/*
 * Counts a trial score up on screen over animationTime seconds once Initialize supplies it. Each
 * frame, Update advances a timer, asks Easing.Linear for the interim value and formats it through
 * the trial handler, wrapping time scores in a localized format string. When the timer reaches the
 * end, it reveals the medal and, for a best score, the new-record label with a stamp sound, then
 * stops.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreAnimator : MonoBehaviour {

    public GameObject medalPlaceholder;
    public Text trialScore;

    private float currTime;
    private bool isBestScore;
    private MedalType medalType;
    private int score;
    private LeaderboardEntryType scoreType;
    private string timeFormat;
    private TrialHandler trialHandler;
    private Text newRecord;

    private float animationTime = 1f;
    /// <summary>
    /// Starts true, so nothing animates and HasFinished reports true until Initialize runs.
    /// </summary>
    private bool finished = true;

    private void Update() {
        if (finished) {
            return;
        }

        int newScore = 0;
        bool ready = false;

        currTime += Time.deltaTime;
        // Clamping makes the final frame use exactly animationTime: 0.98 s plus a 0.05 s frame
        // becomes 1.0 rather than 1.03.
        if (animationTime < currTime) {
            currTime = animationTime;
        }

        // Score types without a case leave the text unchanged but still finish on time.
        switch (scoreType) {
            case (LeaderboardEntryType.Numeric):
                newScore = (ready) ? score : (int)Easing.Linear(currTime, 0, score, animationTime);
                trialScore.text = trialHandler.GetPrettyPrintScore(newScore);
                break;
            case (LeaderboardEntryType.Seconds):
                newScore = (ready) ? score : (int)Easing.Linear(currTime, 0, score, animationTime);
                string secs = trialHandler.GetPrettyPrintScore(newScore);
                // The pretty-printed value is the single argument to the localized format string.
                trialScore.text = string.Format(timeFormat, secs);
                break;
            case (LeaderboardEntryType.Milliseconds):
                newScore = (ready) ? score : (int)Easing.Linear(currTime, 0, score, animationTime);
                string ms = trialHandler.GetPrettyPrintScore(newScore);
                trialScore.text = string.Format(timeFormat, ms);
                break;
        }

        // Runs once, because finished stops later frames from reaching here again.
        if (animationTime <= currTime) {
            finished = true;

            if (medalType != MedalType.None) {
                medalPlaceholder.SetActive(true);
            }

            if (isBestScore) {
                GameManager.instance.audioManager.PlayUI(Assets.ui.stampHit);
                newRecord.gameObject.SetActive(true);
            }
        }
    }

    internal bool HasFinished() {
        return finished;
    }

    internal void Initialize(TrialHandler trialHandler, LeaderboardEntryType scoreType, MedalType medalType, int score, bool isBestScore, Text newRecord) {
        finished = false;
        this.isBestScore = isBestScore;
        this.medalType = medalType;
        this.score = score;
        this.scoreType = scoreType;
        this.trialHandler = trialHandler;
        this.newRecord = newRecord;
        currTime = 0f;
        // The localized time format is fetched again on each Initialize.
        timeFormat = GameManager.instance.textManager.GetText("RES_TRI_TMS");
    }
}
