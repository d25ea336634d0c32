/*
 * Runs a timed trial scored by the main player's jump-attack kills. InitialSpawn spawns all bots
 * at once after the base setup, and the trial ends when maxTime elapses. GetScore, UpdateScore and
 * GetMedal read the same jumpAttackKills stat, and GetMedal returns None for zero kills.
 */
using UnityEngine;

public class Trial_JumpAttackKillingMachine : TrialHandler {

	private int lastScore;


    protected override void Awake() {
        base.Awake();
        lastScore = 0;
        trialType = TrialType.JumpAttackKillingMachine;
    }


    internal override MedalType GetMedal() {

        MedalType medal = MedalType.None;

		Stats stats = statsManager.GetMatchStats(playerName);

        int score = stats.combat.jumpAttackKills;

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
		return stats.combat.jumpAttackKills;
	}


    internal override void InitialSpawn() {
        base.InitialSpawn();
        SpawnAllBots();
    }


    protected override bool IsTrialComplete() {
		float nowTime = Time.time - startTime;
		return trialProfile.maxTime < nowTime;
    }


	protected override void UpdateScore(bool forceUpdate = false) {

		Stats stats = statsManager.GetMatchStats(playerName);
        int nowScore = stats.combat.jumpAttackKills;

		// lastScore starts at 0, so no notification goes out before the first kill unless the
		// update is forced.
		if (forceUpdate || lastScore != nowScore) {

			matchController.NotifyScoreChange(mainPlayer.teamColor,
		                                      nowScore,
		                                      trialProfile.repetitions,
		                                      0, 0);  // char id and lifetime are not needed in this trial
			lastScore = nowScore;
		}
	}
}
