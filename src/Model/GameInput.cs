// Rewired action ids used in the player select screen
public enum GameInput
{
	SUBMIT = 9,
	START = 11,
	RESET = 13,
	REMOVE_AI = 14
}
