/*
 * Runs a possession trial. Each frame, DoConcreteTasks adds the frame time to the total of
 * whichever team owns the Gaia head and marks that team dirty. UpdateScore reports each dirty
 * team's total in hundredths of a second, then clears its flag. The main player's team total, in
 * hundredths, is both the score and the medal input. InitialSpawn must run before DoConcreteTasks,
 * since it caches the head.
 */
using UnityEngine;

public class Trial_GaiaTrial : TrialHandler {

	private Gaia gaia;
	/// <summary>
	/// Indexed by TeamColor cast to int, with one slot per color below Total.
	/// </summary>
	private float[] possessionTimes = new float[(int)TeamColor.Total];
	private bool[] dirty = new bool[(int)TeamColor.Total];


    protected override void Awake() {
        base.Awake();
        trialType = TrialType.GaiaTrial;
		for (int i = 0; i < (int)TeamColor.Total; ++i) {
			dirty[i] = false;
            possessionTimes[i] = 0f;
		}
    }


    internal override MedalType GetMedal() {
        return trialManager.GetMedal(trialType, GetScore());
    }


	internal override string GetPrettyPrintScore(int score) {
		return (score * 0.01f).ToString();
	}


	internal override int GetScore() {
		return (int)(possessionTimes[(int)mainPlayer.teamColor] * 100f);
	}


    protected override TeamColor GetSpawnpointColor(int idx) {
        // Spawn point 0 is blue and every other one is red, which matches the one blue and two red
        // bots spawned below.
        return idx == 0 ? TeamColor.Blue : TeamColor.Red;
    }


    internal override void InitialSpawn() {
        base.InitialSpawn();
        SpawnBotOrdered(TeamColor.Blue);
        SpawnBotOrdered(TeamColor.Red);
        SpawnBotOrdered(TeamColor.Red);

        gaia = matchController.head as Gaia;
    }


    protected override void DoConcreteTasks() {
        PlayerController owner = gaia.GetOwner();
        if (owner != null) {
            int idx = (int)owner.teamColor;
            dirty[idx] = true;
            possessionTimes[idx] += Time.deltaTime;
        }
    }


    protected override bool IsTrialComplete() {
		float nowTime = Time.time - startTime;
		return trialProfile.maxTime < nowTime;
    }


    protected override void UpdateScore(bool forceUpdate = false) {
        for (int i = 0; i < (int)TeamColor.Total; ++i) {
            if (forceUpdate || dirty[i]) {
                matchController.NotifyScoreChange((TeamColor)i,
		                                          (int)(100 * possessionTimes[i]),
	                                              trialProfile.repetitions,
	                                              0, 0);  // char id and lifetime are not needed in this trial
                dirty[i] = false;
            }
        }
    }
}
