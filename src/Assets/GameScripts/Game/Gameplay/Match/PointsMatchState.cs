/*
 * Tracks scores for a points-based match. RoundScore holds one round's points for four teams.
 * PointsMatchState keeps a list of these rounds, the current round, and how many rounds each team
 * has won. Initialize reads the round and point targets from MatchSettings and opens the first
 * round, so it must run before any other query. Leader, round-point and match-point queries
 * compare these counts with the targets, and MatchStart and MatchEnd time the match with
 * Time.time.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoundScore {
	private float 	pointsPerRound;
	/// <summary>
	/// One slot per team, indexed by (int)team; GetLeaders reports slots 0 to 3 as Red, Blue, Green
	/// and Yellow.
	/// </summary>
	private int[] 	points = new int[4];
	
	public RoundScore(int pointsPerRound) {
		this.pointsPerRound = pointsPerRound;

		for (int i = 0; i < points.Length; i++) {
			points[i] = 0;
		}
	}

	/// <summary>
	/// Returns the single leader, or None on a tie; points 3,3,1,0 give leaders Red and Blue and so
	/// None.
	/// </summary>
	internal TeamColor GetLeader() {
		List<TeamColor> teams = GetLeaders();
		if (teams.Count == 1) {
			return teams[0];
		}
		return TeamColor.None;
	}

	/// <summary>
	/// The maximum starts at 0, so an all-zero round lists all four teams.
	/// </summary>
	internal List<TeamColor> GetLeaders() {
		int maxPoints = GetLeadersPoints();
		List<TeamColor> leaders = new List<TeamColor>();

		if(points[0] == maxPoints)
			leaders.Add(TeamColor.Red);

		if(points[1] == maxPoints)
			leaders.Add(TeamColor.Blue);

		if(points[2] == maxPoints)
			leaders.Add(TeamColor.Green);

		if(points[3] == maxPoints)
			leaders.Add(TeamColor.Yellow);

		return leaders;
	}
	
	internal int GetLeadersPoints() {
		int maxPoints = 0;
		for (int i = 0; i < points.Length; i++) {
			int pts = points[i];
			if (pts > maxPoints) {
				maxPoints = pts;
			}
		}
		return maxPoints;
	}
	
	internal int GetPoints(TeamColor team) {
		return points[(int) team];
	}

	/// <summary>
	/// Returns the live array, so writes by the caller change this round's score.
	/// </summary>
	internal int[] GetPoints() {
		return points;
	}
	
	/// <summary>
	/// True once any team reaches pointsPerRound.
	/// </summary>
	internal bool IsEnded() {
		for (int i = 0; i < points.Length; i++) {
			int p = points[i];
			if (p >= pointsPerRound) {
				return true;
			}
		}
		return false;
	}

	internal bool IsLeader(TeamColor team) {
		return GetLeader() == team;
	}

	/// <summary>
	/// A round is perfect when a team reached the target while the others scored nothing. With a
	/// target of 5, the points 5,0,0,0 sum to the maximum and count as perfect, while 5,1,0,0 sum
	/// to 6 and do not.
	/// </summary>
	internal bool IsPerfect() {
		int r = points[(int) TeamColor.Red];
		int b = points[(int) TeamColor.Blue];
		int g = points[(int) TeamColor.Green];
		int y = points[(int) TeamColor.Yellow];

		int maxPoints = Mathf.Max(new int[] { r, b, g, y});

		if (maxPoints < pointsPerRound) {
			return false;
		}

		return r + b + g + y == maxPoints;
	}
	
	/// <summary>
	/// Never goes below 0; at 0 the call does nothing.
	/// </summary>
	internal void RemovePoint(TeamColor team) {
		int point = points[(int) team] - 1;
		if (point >= 0) {
			points[(int) team] = point;
		}
	}
	
	internal void Restart() {
		for (int i = 0; i < points.Length; i++) {
			points[i] = 0;
		}
	}
	
	internal void SetPoints(TeamColor team, int numOfPoints) {
		points[(int) team] = numOfPoints;
	}
	
	/// <summary>
	/// Returns the team's new total so callers can test it against the target.
	/// </summary>
	internal int WinPoint(TeamColor team) {
		int pts = points[(int) team] + 1;
		points[(int) team] = pts;
		return pts;
	}
}

public class PointsMatchState {
	private float 		matchDuration;
	private float 		matchStartTime;

	private List<RoundScore> matchScores;
	private RoundScore	currRound;
	/// <summary>
	/// Both targets are copied from MatchSettings in Initialize.
	/// </summary>
	internal int 	roundsPerMatch;
	internal int 	pointsPerRound;

	internal TeamColor 	lastScoringTeam = TeamColor.None;
	/// <summary>
	/// Rounds won per team, indexed by (int)team.
	/// </summary>
	private int[]		teamRounds 		= new int[4];

	internal List<TeamColor> GetCurrentRoundLeaders() {
		return currRound.GetLeaders();
	}

	internal int GetCurrentRoundPoints(TeamColor team) {
		return currRound.GetPoints(team);
	}

	internal int[] GetCurrentRoundPoints() {
		return currRound.GetPoints();
	}
	
	internal bool IsCurrentRoundEnd() {
		return currRound.IsEnded();
	}

	internal bool IsCurrentRoundLeader(TeamColor team) {
		return currRound.IsLeader(team);
	}

	internal void SetCurrentRoundPoints(TeamColor team, int points) {
		currRound.SetPoints(team, points);
	}

	internal int GetRoundPoints(TeamColor team, int round) {
		return matchScores[round].GetPoints(team);
	}

	internal List<TeamColor> GetRoundLeaders(int round) {
		return matchScores[round].GetLeaders();
	}

	/// <summary>
	/// A single-round match shows round 0's points; longer matches show rounds won.
	/// </summary>
	internal int GetDisplayScore(TeamColor team) {
		if (this.roundsPerMatch == 1) {
			return GetRoundPoints(team, 0);
		} else {
			return GetRounds(team);
		}
	}

	internal TeamColor GetMatchLeader() {
		List<TeamColor> teams = GetMatchLeaders();
		if (teams.Count == 1) {
			return teams[0];
		}
		return TeamColor.None;
	}

	/// <summary>
	/// Ties are kept, so with no rounds won yet every team is a leader.
	/// </summary>
	internal List<TeamColor> GetMatchLeaders() {
		int r = GetRounds(TeamColor.Red);
		int b = GetRounds(TeamColor.Blue);
		int g = GetRounds(TeamColor.Green);
		int y = GetRounds(TeamColor.Yellow);
		
		int maxRounds = Mathf.Max(new int[] { r, b, g, y});

		List<TeamColor> leaders = new List<TeamColor>();

		if(r == maxRounds)
			leaders.Add(TeamColor.Red);

		if(b == maxRounds)
			leaders.Add(TeamColor.Blue);

		if(g == maxRounds)
			leaders.Add(TeamColor.Green);

		if(y == maxRounds)
			leaders.Add(TeamColor.Yellow);

		return leaders;
	}

	internal int GetRounds(TeamColor team) {
		return teamRounds[(int) team];
	}

	internal void Initialize() {
		for (int i = 0; i < teamRounds.Length; i++) {
			teamRounds[i] = 0;
		}

		lastScoringTeam = TeamColor.None;

		// matchScores and currRound are created only here, so the round queries hit null
		// references until Initialize has run.
		matchScores		= new List<RoundScore>();
		roundsPerMatch	= MatchSettings.instance.rounds;
		pointsPerRound	= MatchSettings.instance.winScore;
		StartNewRound();
	}

	internal bool IsMatchEnd() {
		for (int i = 0; i < teamRounds.Length; i++) {
			int r = teamRounds[i];
			if (r >= roundsPerMatch) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the current leaders when they are one point short of the target, else null; with a
	/// target of 5, leaders at 4 qualify. With a target of 1, a fresh round returns all four teams.
	/// </summary>
	internal List<TeamColor> GetTeamsInRoundPoint() {
		int prevPoint		= pointsPerRound - 1;
		int maxPoints		= currRound.GetLeadersPoints();

		if(maxPoints == prevPoint) {
			return currRound.GetLeaders();
		}
		
		return null;
	}


	/// <summary>
	/// Narrows the round-point teams to those one round short of the match target. With 3 rounds
	/// per match, Red at 4 of 5 points with 2 rounds won gives [Red]. Returns null, never an empty
	/// list, when no team qualifies.
	/// </summary>
	internal List<TeamColor> GetTeamsInMatchPoint() {
		int prevRound		= roundsPerMatch - 1;
		List<TeamColor> teams	= GetTeamsInRoundPoint();
		
		if(teams == null) return null;

		List<TeamColor> prevRoundTeams = new List<TeamColor>();
		for(int i = 0; i < teams.Count; i++) {
			TeamColor team = teams[i];

			if(teamRounds[(int) team] == prevRound) {
				prevRoundTeams.Add(team);
			}
		}
		
		if(prevRoundTeams.Count > 0) {
			return prevRoundTeams;
		}
		
		return null;
	}

	/// <summary>
	/// Across several rounds, perfect means a team reached the round target while every other team
	/// won no round.
	/// </summary>
	internal bool IsPerfect() {
		if (this.roundsPerMatch == 1) {
			return this.currRound.IsPerfect();
		}

		int r = GetRounds(TeamColor.Red);
		int b = GetRounds(TeamColor.Blue);
		int g = GetRounds(TeamColor.Green);
		int y = GetRounds(TeamColor.Yellow);

		int maxPoints = Mathf.Max(new int[] { r, b, g, y});
		if (maxPoints < this.roundsPerMatch) {
			return false;
		}
		return r + b + g +  y == maxPoints;
	}
	
	/// <summary>
	/// Zeros the current RoundScore in place; it is the same object held in matchScores, so that
	/// entry is zeroed too.
	/// </summary>
	internal void ResetCurrentRoundState() {
		currRound.Restart();
		lastScoringTeam		= TeamColor.None;
	}

	internal void StartNewRound() {
		currRound	= new RoundScore(pointsPerRound);
		matchScores.Add(currRound);
	}

	/// <summary>
	/// Counts the round for the team and opens a fresh round appended to matchScores.
	/// </summary>
	internal void WinCurrentRound(TeamColor team) {
		teamRounds[(int) team]++;

		StartNewRound();
	}

	/// <summary>
	/// Counts a round for the team as soon as its points reach the target, without opening a new
	/// round.
	/// </summary>
	internal void WinPoint(TeamColor team) {
		int roundPoints = currRound.WinPoint(team);

		if(roundPoints >= pointsPerRound) {
			teamRounds[(int) team]++;
		}
	}

	internal void RemovePoint(TeamColor team) {
		currRound.RemovePoint(team);
	}

	#region Avatar Format 
	internal float GetMatchDuration() {
		return matchDuration;
	}
	
	/// <summary>
	/// Measured from MatchStart; if MatchStart never ran, the start time is 0 and the duration is
	/// the time since the game started.
	/// </summary>
	internal void MatchEnd() {
		matchDuration = Time.time - matchStartTime;
	}
	
	internal void MatchStart() {
		matchStartTime = Time.time;
	}
	#endregion
}
