using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the host example, as a player's new start of it would.</summary>
static class Game
{
	public static readonly string Root = FindRoot();

	static string FindRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Slots.slnx")))
			dir = Path.GetDirectoryName(dir);
		return dir;
	}

	/// <summary>The game server the game talks to: none unless a test starts one.</summary>
	public static string ServerUrl = "http://localhost:1";

	static Game()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "slots-tests-" + Environment.ProcessId + ".json"));
	}

	/// <summary>A new start: fresh PlayerPrefs unless kept, logged out, the random numbers seeded,
	/// Slots100 loaded and its first frame run.</summary>
	public static void Start(int seed = 1, bool keepPrefs = false, RuntimePlatform platform = RuntimePlatform.LinuxPlayer, Action prefs = null)
	{
		Environment.SetEnvironmentVariable("FB_DATA", Path.Combine(Root, "stubs/facebook.json"));
		if (!keepPrefs)
			PlayerPrefs.DeleteAll();
		if (prefs != null)
			prefs();
		GameManager.serverUrl = ServerUrl;
		FB.Reset();
		FB.Canvas.answerPaid = false;
		Unibiller.answerPaid = false;
		UnityEngine.Random.generator = new System.Random(seed);
		SlotsResults.instance = null;
		SocialManager.profile = null;
		SocialManager.appFriends.Clear();
		SocialManager.userHash.Clear();
		SocialManager.userModels.Clear();
		SocialManager.friendImages.Clear();
		SocialManager.scores.Clear();
		SocialManager.appRequestHash.Clear();
		MapManager.mapUsers.Clear();
		playerSelBtn.players.Clear();
		msgSelBtn.requests.Clear();
		itemSelBtn.items.Clear();
		BonusAwardManager.dataLoadDay = null;
		ServerManager.gotInfo = false;
		Engine.Reset();
		Host.Start(platform);
	}

	public static string Run(params string[] lines) { return string.Concat(lines.Select(Host.Execute)); }

	public static string Text(string name)
	{
		GameObject o = GameObject.Find(name);
		return o.GetComponent<TextMesh>() != null ? o.GetComponent<TextMesh>().text : o.GetComponent<UILabel>().text;
	}

	public static string Dialog { get { return PopupDialog.instance.dialog == null ? null : PopupDialog.instance.dialog.name; } }
	public static SlotsManager Slots { get { return SlotsManager.instance; } }
	public static string Today { get { return DateTime.Now.ToString("yyyy-MM-dd"); } }
}
