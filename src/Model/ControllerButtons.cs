// Rewired action ids of the controller menu buttons
public static class ControllerButtons
{
	public const int Start = 11;
	public const int BackSelect = 12;
}
