/*
 * These tests check the title screen, the map and PopupDialog's stack of dialogs. They run the
 * game with Game.Start and Game.Run, find objects by name, read labels with Game.Text and read the
 * top dialog from Game.Dialog. GameObject.Find returns only active objects, so a null result shows
 * that a dialog is hidden beneath another. PopupDialog.instance.dialog is the top dialog, and
 * dialogQueue holds the dialogs below it, earliest first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The title screen, the map and the dialog stack.</summary>
public class DialogTests
{
	static GameObject Find(string name) { return GameObject.Find(name); }

	[Fact]
	public void TheTitleScreenSwitchesCreditsMusicMapAndLoading()
	{
		Game.Start();
		titleScreen title = titleScreen.instance;
		Assert.True(title.titleBGM.isPlaying);
		// ShowCredits swaps the title music for the credits music and shows the credits;
		// HideCredits undoes both.
		Game.Run("tap closeBtn", "tap closeBtn", "send titleScreen ShowCredits");
		Assert.True(title.cysaVik.isPlaying && !title.titleBGM.isPlaying);
		Assert.True(Find("titleCredits").renderer.enabled);
		Game.Run("send titleScreen HideCredits");
		Assert.True(!title.cysaVik.isPlaying && title.titleBGM.isPlaying);
		Assert.False(Find("titleCredits").renderer.enabled);

		// StartPlay moves the map to y 6 and slides the title screen to x -50.
		Game.Run("send titleScreen StartPlay");
		Assert.Equal(6f, Find("map").transform.position.y);
		Assert.Equal(-50f, title.transform.localPosition.x);
		Game.Run("send titleScreen ShowLoading");
		Assert.True(title.loading.renderer.enabled);
		// Once loading is hidden, the slot music plays unmuted.
		Game.Run("send titleScreen HideLoading");
		Assert.False(title.loading.renderer.enabled);
		Assert.True(Game.Slots.audioBgm.isPlaying && !Game.Slots.audioBgm.mute);

		// ShowMap brings the leaderboard forward to z -25; HideMap moves the map and the
		// leaderboard to x -500.
		Game.Run("send titleScreen ShowMap");
		Assert.Equal(-25f, title.leaderboard.transform.position.z);
		Game.Run("send titleScreen HideMap");
		Assert.Equal(-500f, Find("map").transform.position.x);
		Assert.Equal(-500f, title.leaderboard.transform.position.x);
	}

	[Fact]
	public void TheMapPlacesFramesAndShowsTheTitleOnlyInTheFirstSeconds()
	{
		// A returning player with 4321 saved credit, which the later load restores.
		Game.Start(prefs: () => { PlayerPrefs.SetString("isFirst", "no"); PlayerPrefs.SetInt("credit", 4321); });
		// SlotsManager and MapManager each open the title dialog in the first ten seconds.
		Game.Run("tap closeBtn");
		Assert.Equal("titleDialog", Game.Dialog);
		// Slots100 is loaded again only after eleven seconds, so that load opens no title dialog
		// and plays the slot music rather than the title music.
		Game.Run("tap closeBtn", "tap askLifeBtn", "wait 11");
		Application.LoadLevel("Slots100");
		Game.Run("wait 0.1");
		Assert.Null(Game.Dialog);
		Assert.True(Game.Slots.audioBgm.isPlaying && !Game.Slots.audioTitleBgm.isPlaying);
		Assert.Equal(4321, Game.Slots.creditAmt);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("PlayerFrame").Length);
		Assert.False(Find("map").GetComponent<UISprite>().enabled);
		// The show command prints the first leaderboard entry, with its level as the score.
		Assert.Contains("name: 1. Ann Archer\nscore: Level 1\n", Game.Run("show"));
	}

	[Fact]
	public void DialogsStackLastInFirstOutAndTheLastCloseTurnsTheMapCameraBackOn()
	{
		Game.Start();
		Game.Run("tap closeBtn", "tap closeBtn");
		GameObject mapCam = Find("Map Cam");
		// A dialog turns the map camera off, and a second dialog hides the first, so Find no
		// longer sees it.
		Game.Run("tap getGoldBtn");
		Assert.Equal("getGoldDialog", Game.Dialog);
		Assert.False(mapCam.activeSelf);
		Game.Run("tap optionsBtn");
		Assert.Equal("optionsDialog", Game.Dialog);
		Assert.Null(Find("getGoldDialog"));
		// ShowPopupMessage pushes a third dialog and sets its texts; SetTitle changes the title in
		// place.
		PopupDialog.instance.ShowPopupMessage("Hello", "Greeting");
		Assert.Equal(("Hello", "Greeting"), (Game.Text("msg"), Game.Text("title")));
		PopupDialog.instance.SetTitle("Changed");
		Assert.Equal("Changed", Game.Text("title"));

		// Each close reopens the dialog below it. Only the last close turns the camera back on,
		// and a further tap finds no active close button.
		Game.Run("tap closeBtn");
		Assert.Equal("optionsDialog", Game.Dialog);
		Game.Run("tap closeBtn");
		Assert.Equal("getGoldDialog", Game.Dialog);
		Assert.False(mapCam.activeSelf);
		Game.Run("tap closeBtn");
		Assert.Null(Game.Dialog);
		Assert.True(mapCam.activeSelf);
		Assert.Equal("no active object closeBtn\n", Game.Run("tap closeBtn"));
	}

	[Fact]
	public void TheMessageDialogWaitsTenSecondsAfterALevelLoad()
	{
		Game.Start();
		// Nine seconds after the load the message dialog is refused and the camera stays on; at
		// 10.1 seconds it opens.
		Game.Run("tap closeBtn", "tap closeBtn", "wait 9", "send PopupDialog ShowChkMsgDialog");
		Assert.Null(Game.Dialog);
		Assert.True(Find("Map Cam").activeSelf);
		Game.Run("wait 1.1", "send PopupDialog ShowChkMsgDialog");
		Assert.Equal("yourMsgDialog", Game.Dialog);
	}

	[Fact]
	public void LevelDialogsShowTheirTextsAndStars()
	{
		Game.Start();
		Game.Run("tap closeBtn", "tap closeBtn");
		PopupDialog.instance.ShowStartGameDialog("Level 4", "Target 300", "Clear the reels", 2);
		Assert.Equal(("Level 4", "Target 300", "Clear the reels"), (Game.Text("gameObjLevelText"), Game.Text("gameObjTargetText"), Game.Text("gameObjText")));
		// A count of two lights the first two stars and leaves the third off.
		Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(i => Find("sgstar" + i).renderer.enabled));

		PopupDialog.instance.ShowGameWonDialog("Level 4", "Target 300", "Won", 3, 450);
		Assert.Equal("Score: 450", Game.Text("gameObjScoreText"));
		Assert.True(Find("sgstar3").renderer.enabled);
		// ShowYouWinDialog shows the bare score, and the two earlier dialogs wait below it in
		// order.
		PopupDialog.instance.ShowYouWinDialog(70);
		Assert.Equal("70", Game.Text("gameObjScoreText"));
		Assert.Equal(new[] { "startGameDialog", "gameWonDialog" }, PopupDialog.instance.dialogQueue.Select(d => d.name));
	}

	[Fact]
	public void GivingUpOnOutOfMovesOrTimeOpensGameFailedWithTheSameTexts()
	{
		Game.Start();
		Game.Run("tap closeBtn", "tap closeBtn");
		PopupDialog.instance.ShowOutOfMovesDialog("Level 2", "Target 90", "No moves left", 1);
		Assert.Equal(("Level 2", "No moves left"), (Game.Text("gameObjLevelText"), Game.Text("gameObjText")));
		// Giving up replaces the out-of-moves dialog with gameFailedDialog, which keeps its texts
		// and leaves nothing queued.
		Game.Run("tap Giveup Button");
		Assert.Equal("gameFailedDialog", Game.Dialog);
		Assert.Equal(("Level 2", "Target 90", "No moves left"), (Game.Text("gameObjLevelText"), Game.Text("gameObjTargetText"), Game.Text("gameObjText")));
		Assert.Empty(PopupDialog.instance.dialogQueue);

		// Giving up on out of time over an open gameFailedDialog opens a new one with the new
		// target and queues the old one.
		PopupDialog.instance.ShowOutOfTimeDialog("Level 3", "Target 10", "Out of time", 0);
		Game.Run("tap Giveup Button");
		Assert.Equal(("gameFailedDialog", "Target 10"), (Game.Dialog, Game.Text("gameObjTargetText")));
		Assert.Equal(new[] { "gameFailedDialog" }, PopupDialog.instance.dialogQueue.Select(d => d.name));
	}
}
