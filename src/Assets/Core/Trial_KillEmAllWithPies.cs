/*
 * Runs a race to trialProfile.repetitions pie kills against red bots that spawn one every
 * timeBetweenSpawns seconds until maximumCpus are present. nextSpawnTime starts at zero, so the
 * first bot appears on the first frame. The trial ends when pie kills reach the target or maxTime
 * elapses. The score is elapsed time in hundredths of a second and earns a medal only if the
 * target was met. UpdateScore reports the pie-kill count whenever it changes.
 */
using UnityEngine;

public class Trial_KillEmAllWithPies : TrialHandler {

	public float timeBetweenSpawns = 3f;
	public int maximumCpus = 6;

	private int lastScore;
	private float nextSpawnTime;


    protected override void Awake() {
        base.Awake();
        lastScore = 0;
        trialType = TrialType.KillEmAllWithPies;
    }


    internal override MedalType GetMedal() {

        MedalType medal = MedalType.None;

		Stats stats = statsManager.GetMatchStats(playerName);

        int score = stats.combat.pieKills;

        if (trialProfile.repetitions <= score) {
            medal = trialManager.GetMedal(trialType, GetScore());
        }

        return medal;
    }


	internal override string GetPrettyPrintScore(int score) {
		return (score * 0.01f).ToString();
	}


	internal override int GetScore() {
		return (int)(elapsedTime * 100f);
	}


    protected override void DoConcreteTasks() {
        // Spawning pauses while cpus holds maximumCpus or more entries.
        if (maximumCpus <= cpus.Count) return;

        if (nextSpawnTime <= Time.time) {

            SpawnBot(TeamColor.Red, true);
            // Scheduling from the current time means a late frame does not bring extra spawns to
            // catch up.
            nextSpawnTime = Time.time + timeBetweenSpawns;
        }
    }


    protected override bool IsTrialComplete() {

		bool isComplete = false;

		float nowTime = Time.time - startTime;
		if (trialProfile.maxTime < nowTime) {
		
			isComplete = true;

		} else {

            Stats stats = statsManager.GetMatchStats(playerName);

            int score = stats.combat.pieKills;

            if (trialProfile.repetitions <= score) {
                isComplete = true;
            }
        }

        return isComplete;
    }


	protected override void UpdateScore(bool forceUpdate = false) {

		Stats stats = statsManager.GetMatchStats(playerName);
        int nowScore = stats.combat.pieKills;

		if (forceUpdate || lastScore != nowScore) {

			matchController.NotifyScoreChange(mainPlayer.teamColor,
		                                      nowScore,
		                                      trialProfile.repetitions,
		                                      0, 0);  // char id and lifetime are not needed in this trial
			lastScore = nowScore;
		}
	}
}
