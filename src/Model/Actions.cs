// Rewired action ids
public static class Actions
{
	public const int Escape = 10;
	public const int EndPoint = 15;
	public const int FairMode1 = 81;
	public const int FairMode2 = 82;
	public const int FairMode3 = 83;
	public const int FairMode4 = 84;
}
