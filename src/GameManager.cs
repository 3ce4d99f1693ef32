/// <summary>
/// Game-wide settings: the game server's address (this machine by default), the game's name on
/// that server and the highest map level.
/// </summary>
public static class GameManager {
	public static string serverUrl = "http://localhost:5080";
	public static string appName = "slots100";
	public static int maxLevel = 100;
}
