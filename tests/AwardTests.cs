/*
 * Each test starts the game with Game.Start, sets any PlayerPrefs it needs through the prefs
 * callback before the first frame, drives the game with Game.Run commands (taps, sent messages,
 * waits) and then checks SlotsManager fields, PlayerPrefs keys and the top dialog. Some tests call
 * the BonusAwardManager checks directly. Those checks return true once and false on a repeat, so
 * each award is recorded between calls. Rate captures the console to see which store link is
 * opened.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Bonus levels, awards, the bonus meter, the options and rating the app.</summary>
public class AwardTests
{
	[Fact]
	public void LinesUnlockWithTheBonusLevel()
	{
		// The unlock table gives 5, 15, 100 and 100 lines at levels 0, 2, 19 and 30, so it has
		// reached 100 by level 19.
		Assert.Equal(new[] { 5, 15, 100, 100 }, new[] { 0, 2, 19, 30 }.Select(BonusAwardManager.getLineUnlockForLevel));
		Game.Start(prefs: () => PlayerPrefs.SetInt("bonus", 250));
		Assert.Equal(15, Game.Slots.betLines);
		// With 250 saved points the game starts with 15 lines unlocked, and asking for 40 leaves
		// the count unchanged.
		Game.Run("tap closeBtn", "tap closeBtn", "send SlotsManager setLine 40");
		Assert.Equal(15, Game.Slots.betLines);
		// Stepping up from the top count wraps to one line, and stepping down from one wraps back
		// to the top.
		Game.Run("send SlotsManager incLine");
		Assert.Equal(1, Game.Slots.betLines);
		Game.Run("send SlotsManager decLine");
		Assert.Equal(15, Game.Slots.betLines);
	}

	[Fact]
	public void TheTimedBonusAddsPointsAndGivesTheDailyBonusOnceADay()
	{
		Game.Start(2);
		// Eight seconds after a spin the daily bonus is shown and today's date is stored, so it is
		// not given twice.
		Game.Run("tap closeBtn", "tap closeBtn", "send SlotsManager doSingleSpin", "wait 8");
		Assert.Equal("dailyBonusDialog", Game.Dialog);
		Assert.Equal(Game.Today, PlayerPrefs.GetString("dailyBonusDate"));
		int credit = Game.Slots.creditAmt;
		// A win sound left unassigned stops no bonus points.
		Game.Slots.winAudios[13] = null;
		// Forty seconds with the daily dialog closed raise the bonus points while the credit stays
		// put, so the timed bonus adds points, not credit.
		Game.Run("tap closeBtn", "wait 20");
		int bonus = Game.Slots.bonusAmt;
		Game.Run("wait 20");
		Assert.True(Game.Slots.bonusAmt > bonus);
		Assert.Equal(credit, Game.Slots.creditAmt);

		// A restart that keeps the prefs keeps today's dailyBonusDate, so the same steps open no
		// dialog.
		Game.Start(2, keepPrefs: true);
		Game.Run("tap closeBtn", "tap closeBtn", "send SlotsManager doSingleSpin", "wait 8");
		Assert.Null(Game.Dialog);
	}

	[Fact]
	public void TheTimedBonusGivesTheLevelBonusThenTheRateMeDialog()
	{
		Game.Start(2, prefs: () => { PlayerPrefs.SetString("dailyBonusDate", Game.Today); PlayerPrefs.SetInt("bonus", 350); PlayerPrefs.SetInt("levelBonus", 2); });
		Game.Run("tap closeBtn", "tap closeBtn", "send SlotsManager doSingleSpin", "wait 0.5");
		// The credit is read half a second after the spin, before its win is paid, so the expected
		// credit adds both the 1500 level bonus and the spin's total win.
		int credit = Game.Slots.creditAmt;
		Game.Run("wait 8");
		Assert.Equal("bonusLevelDialog", Game.Dialog);
		Assert.Equal(credit + 1500 + Game.Slots.data.totalWinAmount, Game.Slots.creditAmt);
		// Eight more seconds stack the rate-me dialog above the level bonus dialog, which waits in
		// the queue.
		Game.Run("wait 8");
		Assert.Equal("rateMeMsgDialog", Game.Dialog);
		Assert.Equal(new[] { "bonusLevelDialog" }, PopupDialog.instance.dialogQueue.Select(d => d.name));
	}

	[Fact]
	public void AwardRules_OnceADayOnceALevelMilestonesAndNeverAfterRating()
	{
		Game.Start(prefs: () => PlayerPrefs.SetString("isFirst", "no"));
		// A daily check is true once and false on a repeat; an old stored date makes it due again.
		Assert.True(BonusAwardManager.checkDailyBonus());
		Assert.False(BonusAwardManager.checkDailyBonus());
		PlayerPrefs.SetString("dailyBonusDate", "2000-01-01");
		Assert.True(BonusAwardManager.checkDailyBonus());
		Assert.True(BonusAwardManager.checkDailyLinkUser());
		Assert.False(BonusAwardManager.checkDailyLinkUser());
		Assert.True(BonusAwardManager.checkDailyDataLoad());
		Assert.False(BonusAwardManager.checkDailyDataLoad());

		// 250 points earn the level bonus once and 300 earns it again; rate-me is due first at
		// 300, only once, and a stored rateMeLevel of 1003 keeps it off at 900.
		Game.Slots.bonusAmt = 250;
		Assert.True(BonusAwardManager.checkLevelBonus());
		Assert.False(BonusAwardManager.checkLevelBonus());
		Assert.False(BonusAwardManager.checkRateMeMsg());
		Game.Slots.bonusAmt = 300;
		Assert.True(BonusAwardManager.checkLevelBonus());
		Assert.True(BonusAwardManager.checkRateMeMsg());
		Assert.False(BonusAwardManager.checkRateMeMsg());
		PlayerPrefs.SetInt("rateMeLevel", 1003);
		Game.Slots.bonusAmt = 900;
		Assert.False(BonusAwardManager.checkRateMeMsg());

		// Milestones start at 10,000: reaching one adds a tenth of it and stores the next, ten
		// times larger. So 10,000 gives 1,000 and stores 100,000, and the billion milestone turns
		// 1,500,000,000 into 1,600,000,000.
		Game.Slots.creditAmt = 9999;
		Assert.False(BonusAwardManager.checkAchievementBonus());
		Game.Slots.creditAmt = 10000;
		Assert.True(BonusAwardManager.checkAchievementBonus());
		Assert.Equal(11000, Game.Slots.creditAmt);
		Assert.False(BonusAwardManager.checkAchievementBonus());
		Assert.Equal(100000, PlayerPrefs.GetInt("achievement"));
		Assert.Equal("awardMsgDialog", Game.Dialog);
		// 1,000,000,000 is the last milestone an int holds.
		PlayerPrefs.SetInt("achievement", 1000000000);
		Game.Slots.creditAmt = 1500000000;
		Assert.True(BonusAwardManager.checkAchievementBonus());
		Assert.Equal(1600000000, Game.Slots.creditAmt);
		// After the billion award no later milestone pays, even at int.MaxValue.
		Game.Slots.creditAmt = int.MaxValue;
		Assert.False(BonusAwardManager.checkAchievementBonus());
	}

	[Fact]
	public void TheTimedBonusFetchesAppRequestsWhenLoggedIn()
	{
		Game.Start(2, prefs: () => PlayerPrefs.SetString("dailyBonusDate", Game.Today));
		// No dialog follows within eight seconds; yourMsgDialog appears only within a further 370.
		Game.Run("tap closeBtn", "tap closeBtn", "tap askLifeBtn", "send SlotsManager doSingleSpin", "wait 8");
		Assert.Null(Game.Dialog);
		Game.Run("wait 370");
		Assert.Equal("yourMsgDialog", Game.Dialog);
	}

	[Fact]
	public void TheBonusMeterOpensTheBonusLevelDialogWithItsStats()
	{
		Game.Start(prefs: () => PlayerPrefs.SetInt("bonus", 345));
		Game.Run("tap closeBtn", "tap closeBtn", "tap bonusMeterBtn");
		Assert.Equal("bonusLevelDialog", Game.Dialog);
		// At 345 points the meter shows level 3, 20 lines and 55 points to go, so level 4 starts
		// at 400.
		Assert.Equal(("Level 3", "20 lines unlocked", "55 points to level 4"), (Game.Text("meterLevelText"), Game.Text("meterLinesText"), Game.Text("meterNextText")));
	}

	[Fact]
	public void OptionsToggleMusicSetAndKeepTheVolumeAndSetTheEffects()
	{
		Game.Start();
		// The first tap mutes the music; the second unmutes it and leaves it playing.
		Game.Run("tap closeBtn", "tap closeBtn", "tap optionsBtn", "tap audioBtn");
		Assert.True(Game.Slots.audioBgm.mute);
		Game.Run("tap audioBtn");
		Assert.False(Game.Slots.audioBgm.mute);
		Assert.True(Game.Slots.audioBgm.isPlaying);

		// The slider sets audioBgm2's volume and saves audioVol; a slider forced to 1 reads 0.3
		// again once the options reopen.
		Game.Run("slide audioVolBtn 0.3");
		Assert.Equal(0.3f, Game.Slots.audioBgm2.volume);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("audioVol"));
		UISlider slider = GameObject.Find("audioVolBtn").GetComponent<UISlider>();
		slider.sliderValue = 1f;
		Game.Run("tap closeBtn", "tap optionsBtn");
		Assert.Equal(0.3f, slider.sliderValue);

		// soundToggle mutes the effect sources, win sounds included, and soundVol sets their
		// volume.
		Game.Run("send SlotsManager soundToggle", "send SlotsManager soundVol 0.2");
		Assert.True(Game.Slots.audioClick.mute && Game.Slots.winAudios[13].mute);
		Assert.Equal(0.2f, Game.Slots.audioReelStop.volume);
	}

	/// <summary>
	/// Opens the rate-me dialog on the given platform and taps rate, returning what was printed;
	/// the finally restores the console even if a step throws.
	/// </summary>
	static string Rate(RuntimePlatform platform)
	{
		Game.Start(platform: platform, prefs: () => PlayerPrefs.SetInt("bonus", 700));
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { Game.Run("tap closeBtn", "tap closeBtn", "send PopupDialog ShowRateMeMsgDialog", "tap rateAppBtn"); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	[Fact]
	public void RatingOpensTheStoreAndStopsTheRateMeDialogOnAndroidOnly()
	{
		// Only Android stores rateMeLevel after rating, which stops rate-me even at 5000 points;
		// IPhonePlayer opens its link without storing it, and Linux prints nothing.
		Assert.Contains("OpenURL: market://details?id=", Rate(RuntimePlatform.Android));
		Assert.Equal(1007, PlayerPrefs.GetInt("rateMeLevel"));
		Game.Slots.bonusAmt = 5000;
		Assert.False(BonusAwardManager.checkRateMeMsg());

		Assert.Contains("OpenURL: http://phobos.apple.com/", Rate(RuntimePlatform.IPhonePlayer));
		Assert.False(PlayerPrefs.HasKey("rateMeLevel"));
		Assert.Equal("", Rate(RuntimePlatform.LinuxPlayer));
	}
}
