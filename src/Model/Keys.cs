// Keys of the AI memory board entries
public static class Keys
{
	public const string AccumHoldingTime = "AccumHoldingTime";
	public const string AccumIdleTime = "AccumIdleTime";
	public const string AccumReactionTime = "AccumReactionTime";
	public const string AccumWandererTime = "AccumWandererTime";
	public const string AngleMarginOfError = "AngleMarginOfError";
	public const string ClosestEnemy = "ClosestEnemy";
	public const string ClosestItem = "ClosestItem";
	public const string ClosestTeammate = "ClosestTeammate";
	public const string CurrentWaypoint = "CurrentWaypoint";
	public const string DangerousItem = "DangerousItem";
	public const string DistanceMarginOfError = "DistanceMarginOfError";
	public const string EnemyTarget = "EnemyTarget";
	public const string ExecuteItem = "ExecuteItem";
	public const string ExistInterceptor = "ExistInterceptor";
	public const string GrabHead = "GrabHead";
	public const string GrabItem = "GrabItem";
	public const string Head = "Head";
	public const string HeadEvilDetected = "HeadEvilDetected";
	public const string HeadEvilStartTime = "HeadEvilStartTime";
	public const string HeadRandomObjective = "HeadRandomObjective";
	public const string HoldingHead = "HoldingHead";
	public const string HomeLocation = "HomeLocation";
	public const string IsJumpAttacking = "IsJumpAttacking";
	public const string IsJumping = "IsJumping";
	public const string IsThrowing = "IsThrowing";
	public const string JumpAttack = "JumpAttack";
	public const string JumpAttackRandomness = "JumpAttackRandomness";
	public const string MustResetDecisions = "MustResetDecisions";
	public const string MustThrowAttack = "MustThrowAttack";
	public const string NextTimeToThrow = "NextTimeToThrow";
	public const string RandomObjective = "RandomObjective";
	public const string ReactToHead = "ReactToHead";
	public const string ReactionTime = "ReactionTime";
	public const string SlideAttack = "SlideAttack";
	public const string SlideAttackRandomness = "SlideAttackRandomness";
	public const string TeamLostHead = "TeamLostHead";
	public const string ThrowHead = "ThrowHead";
	public const string ThrowItem = "ThrowItem";
}
