/*
 * Runs a timed trial scored by the main player's triple kills. Each frame, DoConcreteTasks spawns
 * bots in waves of cpusPerTeam, and each wave gets the next team color, until maximumCpus is
 * reached. Every ASSIGN_TIME seconds, SetNextCPUTargets sends the bots to new random three-cell
 * lines around each base point, which ComputePositions works out. Both timers start at zero, so
 * the first frame both spawns a wave and assigns targets. UpdateScore, GetScore and GetMedal all
 * read the same tripleKills stat, and the trial ends only when maxTime elapses.
 */
using UnityEngine;

public class Trial_DashKillingMachine : TrialHandler {

	/// <summary>
	/// Seconds between rounds of re-targeting every bot.
	/// </summary>
	const float ASSIGN_TIME = 5f;

    /// <summary>
    /// One anchor per bot group; group i takes the cpus entries starting at index i*cpusPerTeam.
    /// </summary>
    public GameObject[] basePoints;
    public int maximumCpus = 12;
    public float timeBetweenSpawns = 2f;


    private int lastScore;
    private float nextAssignTime;
    private float nextSpawnTime;


    protected override void Awake() {
        base.Awake();
		lastScore = 0;
        trialType = TrialType.DashKillingMachine;
    }


    internal override MedalType GetMedal() {

        MedalType medal = MedalType.None;

		Stats stats = statsManager.GetMatchStats(playerName);

        int score = stats.combat.tripleKills;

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
        return stats.combat.tripleKills;
    }


    protected override void DoConcreteTasks() {
        if (nextAssignTime < Time.time) {
            SetNextCPUTargets();
            nextAssignTime = Time.time + ASSIGN_TIME;
        }

        // This is checked before a whole wave spawns, so the count can pass maximumCpus: with 10
        // bots, a cap of 12 and three per team, the next wave brings it to 13.
        if (maximumCpus <= cpus.Count) return;

        if (nextSpawnTime <= Time.time) {

            // The post-increment gives each wave its own next color index.
            TeamColor color = GetTeamColor(cpuTeamColorIdx++);

            for (int i = 0; i < trialProfile.cpusPerTeam; ++i) {
                SpawnBot(color, false);
            }
            nextSpawnTime = Time.time + timeBetweenSpawns;
        }
    }


    protected override bool IsTrialComplete() {

		float nowTime = Time.time - startTime;
		return trialProfile.maxTime < nowTime;
    }


    private void SetNextCPUTargets() {
        if (cpus.Count % trialProfile.cpusPerTeam != 0) {
            Debug.Log("This trial needs at least " +
                      trialProfile.cpusPerTeam +
                      " bots per grid");
        }

        // ComputePositions fills only indices 0 to 2, so cpusPerTeam must be at least three.
        Vector3[] positions = new Vector3[trialProfile.cpusPerTeam];

        for (int i = 0; i < basePoints.Length; ++i) {

            ComputePositions(basePoints[i].transform.position, ref positions);

            // k walks this base point's block, but j advances only on CPU entries, so any skipped
            // non-CPU entry lets the scan run into the next block until cpusPerTeam targets are
            // handed out or cpus ends.
            for (int k = i * trialProfile.cpusPerTeam, j = 0; k < cpus.Count && j < trialProfile.cpusPerTeam; ++k) {
                if (cpus[k].playerType == PlayerType.CPU) {
                    matchController.aiDirector.AssignTargetPosition(cpus[k], positions[j++]);
                }
            }
        }
    }


    /// <summary>
    /// Picks three adjacent cells in a line on a 4x4 grid with 2-unit spacing anchored at
    /// basePoint, with columns going +x and rows going -z: a random interior center, a random
    /// neighbor of it, and the cell mirrored on the center's other side.
    /// </summary>
    private void ComputePositions(Vector3 basePoint, ref Vector3[] tmpPositions) {

		int distance = 2;

		int gridSize = 4;

		// Range with int arguments excludes the max, so the center row and column are 1 or 2,
		// which keeps neighbors on both sides inside the grid.
		int i = UnityEngine.Random.Range(1, gridSize - 1);
		int j = UnityEngine.Random.Range(1, gridSize - 1);

		int newI = UnityEngine.Random.Range(i - 1, i + 2);
		if (gridSize <= newI) newI = gridSize - 1;

		int newJ = UnityEngine.Random.Range(j - 1, j + 2);
		if (gridSize <= newJ) newJ = gridSize - 1;

		// Moves the neighbor off the center; j is at least 1, so newJ stays at least 0.
		if ((newI == i) && (newJ == j)) newJ--;

        int tmpI = 0;
		int tmpJ = 0;

		// Mirrors the neighbor through the center. Example: i=1 and j=1 with neighbor (1,1)
		// becomes (1,0), so the mirror is (1,2), giving x offsets 0, 2 and 4 at z offset -2.
		if (newI < i) tmpI = i + 1;
		else if (i < newI) tmpI = i - 1;
		else tmpI = i;

		if (newJ < j) tmpJ = j + 1;
		else if (j < newJ) tmpJ = j - 1;
		else tmpJ = j;


		tmpPositions[0].x = basePoint.x + (newJ * distance);
		tmpPositions[0].y = basePoint.y;
		tmpPositions[0].z = basePoint.z - (newI * distance);


		tmpPositions[1].x = basePoint.x + (j * distance);
		tmpPositions[1].y = basePoint.y;
		tmpPositions[1].z = basePoint.z - (i * distance);


		tmpPositions[2].x = basePoint.x + (tmpJ * distance);
		tmpPositions[2].y = basePoint.y;
		tmpPositions[2].z = basePoint.z - (tmpI * distance);
	}


	protected override void UpdateScore(bool forceUpdate = false) {

		Stats stats = statsManager.GetMatchStats(playerName);
        int nowScore = stats.combat.tripleKills;

		if (forceUpdate || lastScore != nowScore) {

			matchController.NotifyScoreChange(mainPlayer.teamColor,
		                                      nowScore,
		                                      trialProfile.repetitions,
		                                      0, 0);  // char id and lifetime are not needed in this trial
            lastScore = nowScore;
		}
	}
}
