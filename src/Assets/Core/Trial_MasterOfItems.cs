/*
 * Runs a timed team trial with one blue teammate bot against two red bots, which InitialSpawn
 * spawns after the base setup. The score, from GetCntKills, is the main player's kills plus the
 * teammate's. It drives both the medal lookup, which is skipped when the score is zero, and the
 * notifications UpdateScore sends when the count changes. The trial ends only when maxTime
 * elapses.
 */
using UnityEngine;

public class Trial_MasterOfItems : TrialHandler {

	private int lastScore;
    private PlayerController teammate;


    protected override void Awake() {
        base.Awake();
        lastScore = 0;
        trialType = TrialType.MasterOfItems;
    }


    internal override MedalType GetMedal() {

        MedalType medal = MedalType.None;

        int cntKills = GetCntKills();

        if (0 < cntKills) {
            medal = trialManager.GetMedal(trialType, cntKills);
        }

        return medal;
    }


	internal override string GetPrettyPrintScore(int score) {
		return score.ToString();
	}


	internal override int GetScore() {
        return GetCntKills();
	}


    protected override TeamColor GetSpawnpointColor(int idx) {
        // Spawn point 0 is blue and all others are red, matching the teammate and the opponents
        // spawned below.
        return idx == 0 ? TeamColor.Blue : TeamColor.Red;
    }


    internal override void InitialSpawn() {
        base.InitialSpawn();
        teammate = SpawnBotOrdered(TeamColor.Blue);
        SpawnBotOrdered(TeamColor.Red);
        SpawnBotOrdered(TeamColor.Red);
    }


    protected override bool IsTrialComplete() {

		float nowTime = Time.time - startTime;
		return trialProfile.maxTime < nowTime;
    }


	protected override void UpdateScore(bool forceUpdate = false) {

        int nowScore = GetCntKills();

		if (forceUpdate || lastScore != nowScore) {

			matchController.NotifyScoreChange(mainPlayer.teamColor,
		                                      nowScore,
		                                      trialProfile.repetitions,
		                                      0, 0);  // char id and lifetime are not needed in this trial
			lastScore = nowScore;
		}
	}

    private int GetCntKills() {

        int teamScore = 0;
        int mainScore = statsManager.GetMatchStats(playerName).combat.kills;

        // teammate is null until InitialSpawn runs, and until then only the main player's kills
        // count.
        if (teammate != null) {
            teamScore = statsManager.GetMatchStats(teammate.playerName).combat.kills;
        }

        return mainScore + teamScore;
    }
}
