/*
 * Runs a survival trial in which InitialSpawn spawns all bots at once, and the trial ends on the
 * main player's first death, with no time limit checked here. The score is elapsed time in
 * hundredths of a second (1234 prints as 12.34) and always feeds the medal lookup, while
 * UpdateScore reports the kill count instead.
 */
using UnityEngine;

public class Trial_ItemRain : TrialHandler {

	private int lastScore;


    protected override void Awake() {
        base.Awake();
        lastScore = 0;
        trialType = TrialType.ItemRain;
    }


    internal override MedalType GetMedal() {
        return trialManager.GetMedal(trialType, GetScore());
    }


	internal override string GetPrettyPrintScore(int score) {
		return (score * 0.01f).ToString();
	}


	internal override int GetScore() {
		return (int)(elapsedTime * 100f);
	}


    internal override void InitialSpawn() {
        base.InitialSpawn();
        SpawnAllBots();
    }


    protected override bool IsTrialComplete() {

        Stats stats = statsManager.GetMatchStats(playerName);

        return 0 < stats.combat.deaths;
    }


	protected override void UpdateScore(bool forceUpdate = false) {

		Stats stats = statsManager.GetMatchStats(playerName);
		int nowScore = stats.combat.kills;

		if (forceUpdate || lastScore != nowScore) {

			matchController.NotifyScoreChange(mainPlayer.teamColor,
		                                      nowScore,
		                                      trialProfile.repetitions,
		                                      0, 0);  // char id and lifetime are not needed in this trial
			lastScore = nowScore;
		}
	}
}
