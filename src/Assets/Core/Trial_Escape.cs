/*
 * Runs a survival trial in which red bots spawn one at a time every timeBetweenSpawns seconds, up
 * to maximumCpus. The trial ends on the main player's first kill or first death, or when maxTime
 * elapses. A medal is looked up only if the player made no kills, and the score it uses is the
 * elapsed time in hundredths of a second.
 */
using UnityEngine;

public class Trial_Escape : TrialHandler {

	public float timeBetweenSpawns = 20f;
	public int maximumCpus = 8;

	private float nextSpawnTime;


    protected override void Awake() {
        base.Awake();
        trialType = TrialType.Escape;
    }


    internal override MedalType GetMedal() {

        MedalType medal = MedalType.None;

		Stats stats = statsManager.GetMatchStats(playerName);

        int score = stats.combat.kills;

        if (score == 0) {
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
        if (maximumCpus <= cpus.Count) return;

        if (nextSpawnTime <= Time.time) {

            SpawnBot(TeamColor.Red, true);
            nextSpawnTime = Time.time + timeBetweenSpawns;
        }
    }


    protected override bool IsTrialComplete() {

        Stats stats = statsManager.GetMatchStats(playerName);

        int kills = stats.combat.kills;
        int deaths = stats.combat.deaths;

        if (0 < kills || 0 < deaths) return true;

		float nowTime = Time.time - startTime;
		return trialProfile.maxTime < nowTime;
    }
}
