/*
 * Logs in through game buttons and checks what the Facebook data turns into. That covers the
 * friend models in SocialManager, the active rows of the player and mail tables, and the requests
 * FB.SentRequests records as JSON. It also covers the leaderboard frames and the friends' frames
 * on the map. The player is Pat with id 1000, and the friends are Ann 2001, Ben 2002 and Cara
 * 2003.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Facebook login, messages, requests, the challenge, the leaderboard and the map frames.</summary>
public class SocialTests
{
	/// <summary>
	/// Names of the table's active children in child order, so rows hidden by a search filter drop
	/// out.
	/// </summary>
	static string[] Rows(string table) { return Enumerable.Range(0, GameObject.Find(table).transform.childCount).Select(i => GameObject.Find(table).transform.GetChild(i)).Where(r => r.gameObject.activeSelf).Select(r => r.name).ToArray(); }

	/// <summary>
	/// A JSON list of the requests sent so far, "[]" when there are none.
	/// </summary>
	static string Sent() { return FB.SentRequests(); }

	[Fact]
	public void ASocialButtonLogsInAndLoadsFriendsIntoModelsRowsAndHidesTheFacebookBadge()
	{
		Game.Start();
		// Console.Error is captured during login so that any logged exception fails the test. The
		// finally block restores it even if a command throws.
		TextWriter console = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try { Game.Run("tap closeBtn", "tap closeBtn", "tap askLifeBtn", "wait 1"); }
		finally { Console.SetError(console); }
		Assert.DoesNotContain("Exception", log.ToString());
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(new[] { "Pat Player", "Ann Archer", "Ben Baker", "Cara Cole" }, SocialManager.userModels.Select(u => u.userName));
		Assert.Equal("1000", SocialManager.profile.fb_id);
		Assert.Null(GameObject.Find("fbBonusBtn"));

		// Once logged in, the same button opens the ask-for-life dialog, listing the three friends
		// with none selected.
		Game.Run("tap askLifeBtn");
		Assert.Equal("playerRequestDialog", Game.Dialog);
		Assert.Equal("Ask for Life", Game.Text("reqBoxTitle"));
		Assert.Equal(new[] { "Ann Archer", "Ben Baker", "Cara Cole" }, Rows("PlayerTable"));
		Assert.False(GameObject.Find("playerSelected").GetComponent<UISprite>().enabled);
	}

	[Fact]
	public void CheckedMessagesAreAcceptedByTypeAndDeleted()
	{
		Game.Start();
		Game.Run("tap closeBtn", "tap closeBtn", "tap checkMailBtn", "tap checkMailBtn");
		Assert.Null(Game.Dialog);
		Game.Run("wait 10");
		// Fetched again, the rows come after the friends' map frames of the same names; a tap goes
		// to the row of the open dialog.
		SocialManager.instance.GetAppRequests();
		Game.Run("wait 0.1");
		Assert.Equal("yourMsgDialog", Game.Dialog);
		Assert.Equal(new[] { "Ann Archer", "Cara Cole" }, Rows("MailTable"));
		// Cara's row, then check-all, then Ann's row leaves only request 3002 selected, because
		// Ann's tap unchecks hers.
		Game.Run("tap Cara Cole", "tap checkAllMailBtn", "tap Ann Archer");
		Assert.Equal(new[] { "3002" }, msgSelBtn.requests);

		Game.Run("tap sendMsgButton", "wait 3");
		Assert.Null(Game.Dialog);
		// Accepting the selected request pays giftGold, sends nothing back and deletes it, so a
		// refetch finds only 3001.
		Assert.Equal(1000 + AppRequest.giftGold, Game.Slots.creditAmt);
		Assert.Equal("[]", Sent());
		SocialManager.instance.GetAppRequests();
		Assert.Equal(new[] { "3001" }, SocialManager.appRequestHash.Keys);
	}

	[Fact]
	public void RequestButtonsActOnThePendingRequest()
	{
		Game.Start();
		Game.Run("tap closeBtn", "tap closeBtn", "tap checkMailBtn", "wait 10", "tap checkMailBtn");
		Assert.Equal(("3001", "2001"), (SocialManager.instance.requestId, SocialManager.instance.requestFriendId));
		// Accepting answers Ann with a request and moves to the next pending one. Continue then
		// drops the rest, closes the dialog and pays nothing.
		Game.Run("tap acceptRequestBtn");
		Assert.Contains("\"to\":[\"2001\"]", Sent());
		Assert.Equal("3002", SocialManager.instance.requestId);
		Assert.Equal("yourMsgDialog", Game.Dialog);
		Game.Run("tap continueRequestBtn");
		Assert.Empty(SocialManager.appRequestHash);
		Assert.Null(Game.Dialog);
		Assert.Equal(1000, Game.Slots.creditAmt);
	}

	[Fact]
	public void FriendsAreCheckedFilteredAndSentTheChosenRequest()
	{
		Game.Start();
		Game.Run("tap closeBtn", "tap closeBtn", "tap askLifeBtn", "send PopupDialog ShowGiveGoldDialog", "tap Ben Baker", "tap checkAllBtn");
		// Ben, tapped first, stays first when check-all adds the others. With two of three
		// checked, check-all clears them all.
		Assert.Equal(new[] { "2002", "2001", "2003" }, playerSelBtn.players);
		Game.Run("tap Ann Archer");
		Assert.Equal(new[] { "2002", "2003" }, playerSelBtn.players);
		Game.Run("tap checkAllBtn");
		Assert.Empty(playerSelBtn.players);
		// Searching BEN shows only Ben, so the search ignores case, and an empty search lists all
		// three again. The send then goes to Ann alone as Give Gold, data 2.
		Game.Run("tap Ann Archer", "type searchInput BEN");
		Assert.Equal(new[] { "Ben Baker" }, Rows("PlayerTable"));
		Game.Run("type searchInput ");
		Assert.Equal(3, Rows("PlayerTable").Length);
		Game.Run("tap reqSendButton");
		Assert.Null(Game.Dialog);
		Assert.Contains("\"to\":[\"2001\"],\"message\":\"Here is some gold for you!\",\"data\":\"2\"", Sent());

		Game.Run("tap reqDropDownBtn");
		Assert.Equal("playerRequestDropDownDialog", Game.Dialog);
		Assert.Equal("Ask for Help with Level", GameObject.Find("reqPopup").GetComponent<UIPopupList>().selection);
		// The drop-down starts on type 6. Choosing Give Life sets 3, and an unknown label keeps 3.
		Assert.Equal(6, sendPlayerRequestBtn.requestType);
		Game.Run("tap reqPopup", "select reqPopup Give Life");
		Assert.Equal(3, sendPlayerRequestBtn.requestType);
		Game.Run("select reqPopup Something else");
		Assert.Equal(3, sendPlayerRequestBtn.requestType);
	}

	[Fact]
	public void RequestRules_TitlesByTypeAndAcceptByType()
	{
		Assert.Equal(new[] { "Ask for Gold", "Give Gold", "Give Life", "Ask for Life", "Give Help with Level", "Ask for Help with Level" },
			Enumerable.Range(1, 6).Select(t => AppRequest.getAppRequestMsg(t).title));
		Game.Start();
		Game.Run("tap closeBtn", "tap closeBtn", "tap askLifeBtn");
		// An ask for life (4) is answered with a life (3) and an ask for help (6) with help (5). A
		// Give Life (3) sends nothing, so two ids appear in all.
		foreach (int type in new[] { 4, 6, 3 })
		{
			AppRequest req = AppRequest.getAppRequestMsg(type);
			req.fromId = "2002";
			req.id = "x" + type;
			req.acceptRequest();
		}
		Assert.Contains("\"to\":[\"2002\"],\"message\":\"Here is a life for you!\",\"data\":\"3\"", Sent());
		Assert.Contains("\"data\":\"5\"", Sent());
		Assert.Equal(2, Sent().Split("\"id\"").Length - 1);
		Assert.Equal(1000, Game.Slots.creditAmt);
	}

	[Fact]
	public void AChallengeSendsThePlayersCreditToTheFriends()
	{
		Game.Start();
		Game.Run("tap closeBtn", "tap closeBtn", "tap challengeBtn", "send PopupDialog ShowAskGoldDialog");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(3, Rows("PlayerTable").Length);
		Game.Run("tap closeBtn");
		Game.Run("tap challengeBtn");
		// The first tap logs in, and the second sends one challenge to all three friends carrying
		// the player's 1000 credit.
		Assert.Single(Sent().Split("\"data\":\"challenge\"").Skip(1));
		Assert.True(GameObject.Find("challengeBtn").renderer.enabled);
		Assert.Contains("\"to\":[\"2001\",\"2002\",\"2003\"],\"message\":\"Pat Player has 1000 gold in " + SlotsManager.GameTitle, Sent());
	}

	[Fact]
	public void TheLeaderboardShowsMaxFrameUsersAndShiftsWithinTheRanking()
	{
		// Two friends are added to a copy of the graph data. FB_DATA points at the copy, and
		// FB.Reset makes the next login read it. The file is deleted once login has run.
		string graph = File.ReadAllText(Path.Combine(Game.Root, "stubs/facebook.json")).Replace("\"friends\": [",
			"\"friends\": [ { \"id\": \"2004\", \"name\": \"Dan Dee\", \"picture\": \"blank.png\" }, { \"id\": \"2005\", \"name\": \"Eve Eck\", \"picture\": \"blank.png\" },");
		string path = Path.Combine(Game.Root, "stubs", "test-graph.json");
		File.WriteAllText(path, graph);
		try
		{
			Game.Start();
			System.Environment.SetEnvironmentVariable("FB_DATA", path);
			FB.Reset();
			Game.Run("tap closeBtn", "tap closeBtn", "tap askLifeBtn");
		}
		finally { File.Delete(path); }
		// Scores of 0 to 500 in model order give the ranking Cara, Ben, Ann, Eve, Dan, Pat.
		for (int i = 0; i < 6; i++)
			SocialManager.userModels[i].setHighScore(100 * i);
		SocialManager.instance.generateRankByScore();
		Assert.Equal(("1. Cara Cole", "500"), (Game.Text("name"), Game.Text("score")));
		Game.Run("tap leaderLeftBtn");
		Assert.Equal("1. Cara Cole", Game.Text("name"));
		// With six ranked users and four frames, the first shown rank stays between 1 and 3. Three
		// right taps stop at 3, a drag of 100 goes back to 2, and two drags of -100 stop at 3
		// again.
		Game.Run("tap leaderRightBtn", "tap leaderRightBtn", "tap leaderRightBtn");
		Assert.Equal("3. Ann Archer", Game.Text("name"));
		Game.Run("drag leaderFrameBtn 100");
		Assert.Equal("2. Ben Baker", Game.Text("name"));
		Game.Run("drag leaderFrameBtn -100", "drag leaderFrameBtn -100");
		Assert.Equal(new[] { "3. Ann Archer", "4. Eve Eck", "5. Dan Dee", "6. Pat Player" }, Game.Run("show").Split('\n').Where(l => l.StartsWith("name: ")).Select(l => l.Substring(6)));
	}

	[Fact]
	public void MapFramesStandAtTheFriendsLevelsAndHide()
	{
		Game.Start();
		Game.Run("tap closeBtn", "tap closeBtn", "tap askLifeBtn", "wait 0.1");
		// Without a server's levels, the friends with gold stand at level 1.
		GameObject ann = GameObject.Find("Ann Archer");
		Assert.Equal("PlayerFrame", ann.tag);
		Assert.Equal(GameObject.Find("map").transform, ann.transform.parent);
		// Level 1 sits at x = 1 on the map, and Ben gets no frame.
		Assert.Equal(1f, ann.transform.localPosition.x);
		Assert.Equal(new[] { "Ann Archer", "Cara Cole" }, GameObject.FindGameObjectsWithTag("PlayerFrame").Select(f => f.name));

		Game.Run("send titleScreen HideMap");
		Assert.Empty(GameObject.FindGameObjectsWithTag("PlayerFrame"));
		// checkForFrameGen rebuilds both frames after HideMap removed them.
		SocialManager.instance.checkForFrameGen();
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("PlayerFrame").Length);
	}
}
