/// <summary>
/// Holds the lowercase identifier string for the core game bundle.
/// </summary>
public static class Bundles
{
	public const string GAME_CORE = "gamecore";
}
