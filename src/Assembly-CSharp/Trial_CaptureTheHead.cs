/*
 * Runs a two-team points match through a PointsMatchState, which records each scored point and
 * decides the round leader and match end. The trial ends when that match ends or maxTime is
 * exceeded, and UpdateScore reports each team's round points separately against pointsPerRound.
 * The score is elapsed time in hundredths of a second.
 */
using UnityEngine;

public class Trial_CaptureTheHead : TrialHandler {

	/// <summary>
	/// Round points last reported per team, both starting at 0, so a first nonzero value triggers a
	/// notification.
	/// </summary>
	private int lastBluePoints;
	private int lastRedPoints;
	private PointsMatchState matchState = new PointsMatchState();

	// Awake is called when the script instance is being loaded.
	protected override void Awake () {

		base.Awake();
		trialType = TrialType.CaptureTheHead;
		
		matchState.Initialize();

	}

	#region Internal methods

	internal override MedalType GetMedal() {
		
		MedalType medal = MedalType.None;
		
		TeamColor teamLeader = matchState.GetMatchLeader();
		// A medal is given only when the match has ended and the main player's team is the leader;
		// otherwise None.
		if (matchState.IsMatchEnd() && mainPlayer.teamColor == teamLeader) {
			medal = trialManager.GetMedal(trialType, GetScore());
		}
		
		return medal;
	}

	internal override string GetPrettyPrintScore(int score) {
		
		// Turns hundredths back into seconds, e.g. 1234 becomes "12.34".
		return (score*0.01f).ToString();
		
	}
	
	internal override int GetScore() {

		// Truncates toward zero, e.g. 12.345 seconds becomes 1234; this reads the inherited
		// elapsedTime, not the local in IsTrialComplete.
		return (int)(elapsedTime*100);
		
	}
	
	internal override void ScorePoint(PlayerController playerWhoScored) {

		matchState.WinPoint(playerWhoScored.teamColor);

	}

	#endregion

	#region Protected methods

	protected override bool IsTrialComplete() {

		// This local hides the inherited elapsedTime within this method only.
		float elapsedTime = Time.time - startTime;

		return matchState.IsMatchEnd() || trialProfile.maxTime < elapsedTime;
	}

	protected override void UpdateScore(bool forceUpdate = false) {

		int bluePoints = matchState.GetCurrentRoundPoints(TeamColor.Blue);
		// Each team is checked and notified independently, so one team's change does not re-send
		// the other's unchanged points.
		if (forceUpdate || lastBluePoints != bluePoints) {
			matchController.NotifyScoreChange(TeamColor.Blue, bluePoints, matchState.pointsPerRound, 0, 0);
			lastBluePoints = bluePoints;
		}

		int redPoints = matchState.GetCurrentRoundPoints(TeamColor.Red);
		if (forceUpdate || lastRedPoints != redPoints) {
			matchController.NotifyScoreChange(TeamColor.Red, redPoints, matchState.pointsPerRound, 0, 0);
			lastRedPoints = redPoints;
		}
	}

	#endregion
}
