/// <summary>
/// Keeps each scene name as a string constant so that every caller uses one spelling. Several
/// constant names differ from their values: BUILD_MENU holds UseManager and CONTENT_MANAGER holds
/// FirstScene. Changing a value changes which scene every caller refers to.
/// </summary>
public static class Scenes
{
    public const string BANNER_SCENE = "Banner";
    
	public const string BUILD_MENU = "UseManager";
	/// <summary>
	/// Главное меню
	/// </summary>
	public const string MAIN_MENU = "MenuScene";

	/// <summary>
	/// Сцена-посредник
	/// </summary>
	public const string LOADING_SCENE = "SceneLoader";

	/// <summary>
	/// Игровая сцена
	/// </summary>
	public const string GAME_SCENE = "GameScene";

	/// <summary>
	/// Глобал карта
	/// </summary>
	public const string GLOBAL_MAP = "GlobalMap";

	/// <summary>
	/// Геймплейные эффекты
	/// </summary>
	public const string WEATHER = "Weather";

	/// <summary>
	/// Сцена с уткатом
	/// </summary>
	public const string CUTSCENE = "NewGameCutscene";

	/// <summary>
	/// Сцена для хелпера
	/// </summary>
	public const string HELPER_INTERFACE = "HelperInterface";
	/// <summary>
	/// Сцена Контент Менеджер
	/// </summary>
	public const string CONTENT_MANAGER = "FirstScene";
	/// <summary>
	/// Сцена с ошибками
	/// </summary>
	public const string ERROR_DIALOG = "ErrorScene";
	/// <summary>
	///Rate Us
	/// </summary>
	public const string RATE_US = "RateUsWindow";
	/// <summary>
	///Daily bonus
	/// </summary>
	public const string DAILY_BONUS = "DailyBonus";
}

/// <summary>
/// Tag names as string constants for the fire place, the player and the terrain; each is compared
/// as an exact, case-sensitive string.
/// </summary>
public static class Tags
{
	public const string FIRE_PLACE = "FirePlace";
    public const string PLAYER = "Player";
    public const string TERRAIN = "Terrain";
}
