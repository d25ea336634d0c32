public static class Constants
{
	public const string PLAYER_MODEL_TAG = Tags.PLAYER_MODEL;
	public const string HEAD_COLLISION_TAG = Tags.HEAD_COLLIDER;
}
