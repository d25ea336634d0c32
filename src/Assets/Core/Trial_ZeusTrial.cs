/*
 * Runs a timed trial scored by the main player's Zeus kills. InitialSpawn puts every bot on its
 * own team and then overrides the head's charge and lightning timing with the two public fields,
 * so changes to those fields take effect only if made before InitialSpawn runs. GetScore,
 * UpdateScore and GetMedal all read zeusKills, with no medal for zero, and the trial ends when
 * maxTime elapses.
 */
using UnityEngine;

public class Trial_ZeusTrial : TrialHandler {

    public float zeusChargeTime = 2f;
    public float zeusTimeToThrowLightnings = 1f;

	private int lastScore;


    protected override void Awake() {
        base.Awake();
        lastScore = 0;
        trialType = TrialType.ZeusTrial;
    }


    internal override MedalType GetMedal() {

        MedalType medal = MedalType.None;

		Stats stats = statsManager.GetMatchStats(playerName);

        int score = stats.combat.zeusKills;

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
        return stats.combat.zeusKills;
	}


    internal override void InitialSpawn() {
        base.InitialSpawn();
        SpawnAllBotsInDifferentTeams();

        // The as cast yields null if the match head is not a Zeus.
        Zeus zeus = matchController.head as Zeus;
        zeus.timeToCharge = zeusChargeTime;
        zeus.timeToThrowLightnings = zeusTimeToThrowLightnings;
    }


    protected override bool IsTrialComplete() {
        float nowTime = Time.time - startTime;
        return trialProfile.maxTime < nowTime;
    }


	protected override void UpdateScore(bool forceUpdate = false) {

		Stats stats = statsManager.GetMatchStats(playerName);
		int nowScore = stats.combat.zeusKills;

		if (forceUpdate || lastScore != nowScore) {
			matchController.NotifyScoreChange(mainPlayer.teamColor,
		                                      nowScore,
		                                      trialProfile.repetitions,
		                                      0, 0);  // char id and lifetime are not needed in this trial
			lastScore = nowScore;
		}
	}
}
