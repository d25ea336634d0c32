/*
 * Runs a timed trial scored by how many times the main player received the head, with air and
 * ground receptions counted together. InitialSpawn adds one blue bot after the base setup.
 * UpdateScore pushes the count to the match controller when it changes or when forced, and
 * GetMedal looks up a medal only for a positive count; the trial ends when maxTime elapses.
 */
using UnityEngine;

public class Trial_GrabTheHead : TrialHandler {

	private int lastScore;


    protected override void Awake() {
        base.Awake();
		lastScore = 0;
        trialType = TrialType.GrabTheHead;
    }


    internal override MedalType GetMedal() {

        MedalType medal = MedalType.None;

		Stats stats = statsManager.GetMatchStats(playerName);

        int score = stats.head.airReceptions + stats.head.groundReceptions;

        if (0 < score) {
            medal = trialManager.GetMedal(trialType, score);
        }

        return medal;
    }


	internal override string GetPrettyPrintScore(int score) {
		return score.ToString();
	}


	internal override int GetScore() {
        Stats stats = statsManager.GetMatchStats(playerName);
		return stats.head.airReceptions + stats.head.groundReceptions;
	}


    protected override TeamColor GetSpawnpointColor(int idx) {
        // Ignores idx, so every spawn point is treated as blue.
        return TeamColor.Blue;
    }


    internal override void InitialSpawn() {
        base.InitialSpawn();
        SpawnBotOrdered(TeamColor.Blue);
    }


    protected override bool IsTrialComplete() {
		float nowTime = Time.time - startTime;
		return trialProfile.maxTime < nowTime;
    }


	protected override void UpdateScore(bool forceUpdate = false) {

		Stats stats = statsManager.GetMatchStats(playerName);
		int nowScore = stats.head.airReceptions + stats.head.groundReceptions;

		if (forceUpdate || lastScore != nowScore) {

			matchController.NotifyScoreChange(mainPlayer.teamColor,
		                                      nowScore,
		                                      trialProfile.repetitions,
		                                      0, 0);  // char id and lifetime are not needed in this trial
			lastScore = nowScore;
		}
	}
}
