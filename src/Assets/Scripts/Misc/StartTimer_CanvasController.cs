/*
 * Runs the pre-match countdown, showing and voicing each number from countdownFrom down to 1 and
 * then Go. It tells MatchController when the countdown starts and when it ends. The HUD is enabled
 * separately, 1.5 seconds after the start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class StartTimer_CanvasController : MonoBehaviour {
	public Announcements_CanvasController announcements;
    private AudioManager audioManager;
    private MatchController matchController;

	[Range(1, 5)]
	public int countdownFrom = 3;
	public float fadingTime = 1.0f;

    protected void Awake() {
        audioManager = GameManager.instance.audioManager;
        matchController = SceneController.instance.matchController;    
    }

    public void StartCountdown() {
		announcements.StartCountdownAnimation();
		StartCoroutine(DoCountdown());
	}

    public void ShowHUD() {
        matchController.EnableHUD();
    }


    IEnumerator DoCountdown() {
		matchController.StartTimerStarted();
        // Invoke finds the method by name, so ShowHUD must keep that name.
        Invoke("ShowHUD", 1.5f);

		// With countdownFrom at 3 and fadingTime at 1, the numbers 3, 2 and 1 show one second
		// apart, and Go follows after three seconds.
		for(int i = countdownFrom; i > 0; --i) {
            PlayNumber(i);
			yield return new WaitForSeconds(fadingTime);
        }

		PlayCountdownEnd();
		matchController.StartTimerFinished();
    }

	void PlayCountdownEnd() {
		announcements.ShowGo();
        audioManager.PlayAnnouncer(Assets.comment.start);
        audioManager.PlayUI(Assets.ui.countdownEnd);
    }

	void PlayNumber(int number) {
		announcements.ShowCountdownNumber(number);
        AudioClip comment = Assets.comment.GetNumber(number);
        audioManager.PlayAnnouncer(comment, true);
        audioManager.PlayUI(Assets.ui.countdownTick);
	}

}
