/*
 * Implements a timed trial whose score is the player's agyo kill count, read fresh from the match
 * stats each time it is needed. UpdateScore polls that count and pushes it to the match controller
 * against the profile's repetitions target, and GetMedal turns the same count into a medal.
 */
using UnityEngine;

public class Trial_AgyoTrial : TrialHandler {
	
	GameObject bullsEye;
	/// <summary>
	/// Kill count last sent to the match controller, used so unchanged counts are not re-sent;
	/// starts at 0.
	/// </summary>
	int lastScore;

	// Awake is called when the script instance is being loaded.
	protected override void Awake () {

		base.Awake();
		
		lastScore = 0;
		trialType = TrialType.AgyoTrial;

	}

	#region Internal methods

	internal override MedalType GetMedal() {
		
		return trialManager.GetMedal(trialType, GetScore());
		
	}

	internal override string GetPrettyPrintScore(int score) {
		
		return score.ToString();
		
	}
	
	internal override int GetScore() {

		Stats stats = statsManager.GetMatchStats(playerName);
		int numCollected = stats.combat.agyoKills;

		return numCollected;
	}

	internal override void InitialSpawn() {

		base.InitialSpawn();

	}

	internal override void StartTrial() {

		base.StartTrial();

	}

	#endregion

	#region Protected methods

	protected override bool IsTrialComplete()
	{
		float elapsedTime = Time.time - startTime;
		
		// Ends only once elapsed time strictly exceeds maxTime, so reaching it exactly does not
		// yet finish the trial.
		return trialProfile.maxTime < elapsedTime;
	}

	protected override void UpdateScore(bool forceUpdate = false) {

		Stats stats = statsManager.GetMatchStats(playerName);
		int numCollected = stats.combat.agyoKills;

		// forceUpdate re-sends even an unchanged count, while otherwise a notification goes out
		// only when kills differ from the cached value.
		if (forceUpdate || lastScore != numCollected) {
			matchController.NotifyScoreChange(mainPlayer.teamColor, numCollected, trialProfile.repetitions, 0, 0);
			lastScore = numCollected;
		}
	}

	#endregion


}
