// Animator parameters
public static class AnimatorKeys
{
	public const string DRAWING = "Drawing";
	public const string LOSING = "Losing";
	public const string POINT_SCORED = "PointScored";
	public const string WINNING = "Winning";
}
