/*
 * Each test starts a fresh GameServer on a loopback port the system picks, and points
 * Game.ServerUrl and GameManager.serverUrl at it. Dispose stops the server and sets Game.ServerUrl
 * to the port-1 address that the failing-load case also uses. Tests seed the server through Post,
 * start the game and log in through taps. They then compare the game's values with the user JSON,
 * linked ids, scores, map placement and cached pictures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>ServerManager's jobs against the game server stand-in, started here on a free port.</summary>
public class ServerTests : IDisposable
{
	readonly GameServer server;

	public ServerTests()
	{
		// Binding to port 0 makes the system pick a free port. The listener is stopped so that
		// GameServer can bind the same number.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = new GameServer("http://localhost:" + port + "/");
		// Post builds its URL from GameManager.serverUrl, while the game runs on Game.ServerUrl,
		// so both need the server's address.
		Game.ServerUrl = GameManager.serverUrl = "http://localhost:" + port;
	}

	public void Dispose()
	{
		server.Stop();
		Game.ServerUrl = "http://localhost:1";
	}

	/// <summary>
	/// Each field goes into the form as its ToString text, so a score of 5000 is sent as the digits
	/// "5000". The reply body comes back as text.
	/// </summary>
	static string Post(string path, params (string, object)[] fields)
	{
		WWWForm form = new WWWForm();
		foreach (var (name, value) in fields)
			form.AddField(name, value.ToString());
		return new WWW(GameManager.serverUrl + path, form).text;
	}

	/// <summary>
	/// Reads back the stored user for fb_id 1000, whose JSON the tests compare verbatim.
	/// </summary>
	static string User() { return Post("/s3/user", ("fb_id", "1000")); }

	/// <summary>
	/// Closes the two opening dialogs. The askLifeBtn tap logs in, and the wait lets the user load
	/// finish.
	/// </summary>
	static void Login() { Game.Run("tap closeBtn", "tap closeBtn", "tap askLifeBtn", "wait 1"); }

	[Fact]
	public void LoadingTheUserTakesHigherServerValuesAndPostsBackHigherLocalOnes()
	{
		Post("/s3/user", ("fb_id", "1000"), ("score", 5000), ("gold", 7), ("bonus", 50), ("post", 1));
		Game.Start();
		Login();
		Assert.Equal((5000, 7, 50), (Game.Slots.creditAmt, Game.Slots.goldAmt, Game.Slots.bonusAmt));
		Assert.Equal("5000", Game.Text("Credit Text"));

		// The server now holds score 100, below the local 1000, and gold 9, above the earlier 7.
		// The expected result keeps credit 1000, takes gold 9 and writes score 1000 back.
		Post("/s3/user", ("fb_id", "1000"), ("score", 100), ("gold", 9), ("bonus", 0), ("post", 1));
		Game.Start();
		Login();
		Assert.Equal((1000, 9), (Game.Slots.creditAmt, Game.Slots.goldAmt));
		Assert.Equal("{\"score\":1000,\"gold\":9,\"bonus\":0}", User());

		// A load that fails lets no later save overwrite the server's values.
		string url = Game.ServerUrl;
		Game.ServerUrl = "http://localhost:1";
		Game.Start(2, prefs: () => PlayerPrefs.SetString("dailyBonusDate", Game.Today));
		Login();
		// With the address restored, a save could reach the server, so the unchanged JSON shows
		// that none was made.
		GameManager.serverUrl = Game.ServerUrl = url;
		Game.Run("send SlotsManager doSingleSpin", "wait 8");
		Assert.Equal("{\"score\":1000,\"gold\":9,\"bonus\":0}", User());
	}

	[Fact]
	public void ASpinWhileLoggedInSavesTheUserAndSubmitsTheScoreToTheGraph()
	{
		Game.Start(2, prefs: () => PlayerPrefs.SetString("dailyBonusDate", Game.Today));
		Login();
		Game.Run("send SlotsManager doSingleSpin", "wait 8");
		Assert.Contains("\"score\":" + Game.Slots.creditAmt + ",", User());
		string me = null;
		// The /me reply must carry the same credit, which is how the score submitted to the graph
		// is checked.
		FB.API("/me", Facebook.HttpMethod.GET, r => me = r.Text);
		Assert.Contains("\"score\":" + Game.Slots.creditAmt, me);

		// The load done before a scene load still lets the next spin save the user.
		Application.LoadLevel("Slots100");
		Game.Run("wait 0.1", "send SlotsManager doSingleSpin", "wait 8");
		Assert.Contains("\"score\":" + Game.Slots.creditAmt + ",", User());
	}

	[Fact]
	public void BeforeTheFirstLoadASaveLinksTheUserOnceADay()
	{
		// Login here is FB.Login plus a hand-set profile rather than the button path, so no user
		// load runs before the spins.
		Game.Start(2, prefs: () => PlayerPrefs.SetString("dailyBonusDate", Game.Today));
		Game.Run("tap closeBtn", "tap closeBtn");
		FB.Login("", r => { });
		BonusAwardManager.checkDailyDataLoad();
		SocialManager.profile = new UserModel("1000", "Pat Player", "", 0);
		Game.Run("send SlotsManager doSingleSpin", "wait 8");
		Assert.Equal(new[] { "1000" }, server.linkedIds);
		Assert.Equal(Game.Today, PlayerPrefs.GetString("linkUserDate"));
		// A second save on the same day must not link again, because linkUserDate already holds
		// today.
		Game.Run("send SlotsManager doSingleSpin", "wait 8");
		Assert.Single(server.linkedIds);
	}

	[Fact]
	public void ScoresAreSavedWithTheMaxLevelAndFriendsScoresLoadRanked()
	{
		Post("/score/scores", ("id", "2003"), ("level", 4), ("score", 900), ("star", 3), ("game", GameManager.appName), ("post", 1));
		// The local score is 300 with 2 stars at level 4. The saved MaxLevel is expected to be 5,
		// one past that level.
		Game.Start(prefs: () => { PlayerPrefs.SetInt("score", 300); PlayerPrefs.SetInt("star", 2); PlayerPrefs.SetInt("level", 4); PlayerPrefs.SetString("StartGame", "4"); });
		Login();
		ServerManager.instance.SaveScore();
		Game.Run("wait 1");
		Assert.Equal(5, PlayerPrefs.GetInt("MaxLevel"));
		Assert.Contains("{\"fb_id\":\"1000\",\"score\":300,\"star\":2}", Post("/score/scores", ("id", "1000"), ("level", 4), ("game", GameManager.appName)));

		ServerManager.instance.LoadScore();
		Game.Run("wait 1");
		// Ranked by score, Cara's 900 leads Pat's 300, and her 3 stars come from the server row.
		Assert.Equal(new[] { "Cara Cole", "Pat Player" }, SocialManager.scores.Take(2).Select(u => u.userName));
		Assert.Equal(3, SocialManager.userHash["2003"].getStar());
		Assert.Equal(("1. Cara Cole", "900"), (Game.Text("name"), Game.Text("score")));
	}

	[Fact]
	public void LevelStatusPlacesFriendsOnTheMapWithClampsAndGoldPlayersAtLevelOne()
	{
		Post("/score/scores", ("id", "2002"), ("level", 150), ("score", 10), ("game", GameManager.appName), ("post", 1));
		Post("/score/scores", ("id", "2003"), ("level", 7), ("score", 20), ("game", GameManager.appName), ("post", 1));
		Game.Start();
		Login();
		// Ben at level 150 is clamped to map level 99. Ann has no server level and stands at level
		// 1, which makes three frames in all.
		Assert.Equal(new[] { "Ben Baker" }, MapManager.mapUsers[99].Select(u => u.userName));
		Assert.Equal(new[] { "Cara Cole" }, MapManager.mapUsers[7].Select(u => u.userName));
		Assert.Equal(new[] { "Ann Archer" }, MapManager.mapUsers[1].Select(u => u.userName));
		Assert.Equal(3, MapManager.mapUsers.Values.Sum(l => l.Count));
		Assert.Equal("Level 99", Game.Text("score"));
	}

	[Fact]
	public void PicturesLoadIntoTheModelsAndAreServedFromTheCacheAfterwards()
	{
		Game.Start();
		Login();
		UserModel ann = SocialManager.userHash["2001"];
		Assert.Equal(64, ann.picture.width);
		string copy = System.IO.Path.GetTempFileName();
		System.IO.File.Copy(System.IO.Path.Combine(Game.Root, "stubs/blank.png"), copy, true);
		string url = new Uri(copy).AbsoluteUri;
		// The first load reads the temp copy and caches its texture under the URL. After the file
		// is deleted and the picture cleared, the same texture object comes back, so it can only
		// come from friendImages.
		ServerManager.instance.LoadPictureEnumerator(url, ann);
		Game.Run("wait 0.1");
		Texture2D first = ann.picture;
		Assert.Same(first, SocialManager.friendImages[url]);
		System.IO.File.Delete(copy);
		ann.picture = null;
		ServerManager.instance.LoadPictureEnumerator(url, ann);
		Game.Run("wait 0.1");
		Assert.Same(first, ann.picture);
	}
}
