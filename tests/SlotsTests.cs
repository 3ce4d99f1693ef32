/*
 * Drives the game through Game.Start, whose prefs callback sets PlayerPrefs before the scene
 * starts, and through Game.Run command strings that tap, send messages, wait and show the screen.
 * Engine.Frame steps single frames. Assertions read SlotsManager state, label texts, the open
 * dialog and the PlayerPrefs the game saves.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start, the slot machine's jobs and the bonus round, through the host's commands.</summary>
public class SlotsTests
{
	// No daily, level or rate-me award interrupts these jobs.
	static void NoAwards()
	{
		PlayerPrefs.SetString("dailyBonusDate", Game.Today);
		PlayerPrefs.SetInt("levelBonus", 99);
		PlayerPrefs.SetInt("rateMeLevel", 1000);
	}

	[Fact]
	public void FirstStartShowsTitleWithGrantAndARestartKeepsTheSavedCredit()
	{
		Game.Start();
		// A first start opens the title dialog with a 1000 credit grant. Two closes and a spin
		// leave no dialog, and a restart that keeps prefs reloads the credit saved after the spin.
		Assert.Contains("dialog: titleDialog\n", Game.Run("show"));
		Assert.Contains("Credit Text: 1000\n", Game.Run("show"));
		Assert.Contains("dialog: none\n", Game.Run("tap closeBtn", "tap closeBtn", "send SlotsManager doSingleSpin", "wait 10", "show"));
		int saved = PlayerPrefs.GetInt("credit");
		Assert.NotEqual(1000, saved);

		Game.Start(keepPrefs: true);
		Assert.Equal(saved, Game.Slots.creditAmt);
	}

	[Fact]
	public void StartLoadsSavedStatsAndLastResultAndShowsTitleOnlyInTheFirstSeconds()
	{
		Game.Start(prefs: () => {
			PlayerPrefs.SetString("isFirst", "no");
			PlayerPrefs.SetInt("credit", 777);
			PlayerPrefs.SetInt("gold", 5);
			PlayerPrefs.SetInt("bonus", 250);
			PlayerPrefs.SetString("Slots100", "0,1,2,3,4,5,6,7,8,9,10,11,12,13,0");
		});
		Assert.Equal("777", Game.Text("Credit Text"));
		Assert.Equal(5, Game.Slots.goldAmt);
		// A saved bonus of 250 is expected to show as level 2 with 50.
		Assert.Equal("2", Game.Text("Bonus Level Text"));
		Assert.Equal("50", Game.Text("Bonus Text"));
		// Each symbol's number is read from its object name between the first '_' and '(', so a
		// name like sym_5(Clone) gives 5.
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 0 }, Game.Slots.symbols.Select(s => int.Parse(s.name.Split('_', '(')[1])));
		Assert.Equal("titleDialog", Game.Dialog);

		// After 11 seconds of run time, a scene reload no longer shows the title.
		Engine.Run(11);
		Engine.Load("Slots100");
		Engine.Frame();
		Assert.Null(Game.Dialog);
		Assert.False(Game.Slots.titleShowing);
	}

	[Fact]
	public void SpinTakesTheBetStopsTheReelsShowsTheResultAndPaysTheWin()
	{
		Game.Start(7, prefs: () => { NoAwards(); PlayerPrefs.SetInt("bonus", 1900); });
		Game.Run("tap closeBtn", "tap closeBtn", "send SlotsManager doSingleSpin", "wait 0.5");
		// The bet takes the whole 1000 credit, so the label shows 0 while the reels turn.
		Assert.Equal("0", Game.Text("Credit Text"));

		// A bet changed while the reels start turning leaves this spin at the bet it took.
		Game.Run("send SlotsManager incBet", "wait 10");
		SlotsResultData data = Game.Slots.data;
		Assert.False(Game.Slots.isSpinning);
		Assert.Equal(1000, data.totalBetAmount);
		Assert.True(data.totalWinAmount > 0);
		Assert.Equal(data.slotsResultSet, Game.Slots.symbols.Select(s => int.Parse(s.name.Split('_', '(')[1])));
		int line = Array.FindIndex(data.slotsWinLines, w => w > 0);
		// Steps up to 60 frames until the first winning line's prefab is drawn.
		Assert.Contains(Enumerable.Range(0, 60), _ => { Engine.Frame(); return Game.Slots.linePrefabs[line].renderer.enabled; });

		Game.Run("wait 30");
		// Starting from 0, the credit after the win equals the win, both on screen and saved. The
		// result set is saved comma-joined, the same format the start reads back.
		Assert.Equal(data.totalWinAmount.ToString(), Game.Text("Credit Text"));
		Assert.Equal(data.totalWinAmount, PlayerPrefs.GetInt("credit"));
		Assert.True(PlayerPrefs.GetInt("bonus") > 1900);
		Assert.Equal(string.Join(",", data.slotsResultSet), PlayerPrefs.GetString("Slots100"));
	}

	[Fact]
	public void SpinWithTooLittleCreditOpensGetGoldAndTakesNothing()
	{
		Game.Start(prefs: () => { PlayerPrefs.SetString("isFirst", "no"); PlayerPrefs.SetInt("credit", 10); });
		Game.Run("tap closeBtn", "tap closeBtn", "send SlotsManager doSingleSpin", "wait 1");
		Assert.Equal("getGoldDialog", Game.Dialog);
		Assert.Equal(10, Game.Slots.creditAmt);
		Assert.False(Game.Slots.isSpinning);
	}

	[Fact]
	public void MaxBetSetsUnlockedLinesAndTenTimesDenomination_AutoSpinKeepsSpinningUntilOff()
	{
		Game.Start(2, prefs: () => { NoAwards(); PlayerPrefs.SetInt("bonus", 250); });
		// incCur raises the denomination to 5, so max bet is 10 × 5 = 50, on the 15 lines unlocked
		// at bonus 250.
		Game.Run("tap closeBtn", "tap closeBtn", "send SlotsManager incCur", "send SlotsManager doMaxSpin", "wait 0.5");
		Assert.Equal(15, Game.Slots.betLines);
		Assert.Equal(50, Game.Slots.betAmt);
		Assert.False(Game.Slots.isSpinning);

		Game.Run("send SlotsManager decCur", "send SlotsManager autoOn", "send SlotsManager doSingleSpin");
		int spins = CountSpins(20);
		Assert.True(spins >= 2, "spins: " + spins);
		Game.Run("send SlotsManager autoOff", "wait 5");
		Assert.Equal(0, CountSpins(20));
	}

	static int CountSpins(float seconds)
	{
		int spins = 0;
		bool spinning = Game.Slots.isSpinning;
		for (int i = 0; i < seconds / Engine.FrameTime; i++)
		{
			Engine.Frame();
			if (Game.Slots.isSpinning && !spinning)
				spins++;
			spinning = Game.Slots.isSpinning;
		}
		return spins;
	}

	[Fact]
	public void BetLinesAndDenominationWrapAndPaytableShows()
	{
		Game.Start();
		// Bet text wraps: incBet gives 1 and decBet from 1 gives 10. Two decCur from 5 Gold reach
		// 100000 Gold, shown with a bet text of 1000000.
		Game.Run("tap closeBtn", "tap closeBtn", "send SlotsManager incBet");
		Assert.Equal("1", Game.Text("Bet Text"));
		Game.Run("send SlotsManager decBet");
		Assert.Equal("10", Game.Text("Bet Text"));
		Game.Run("send SlotsManager incCur");
		Assert.Equal(("5 Gold", "50"), (Game.Text("Currency Text"), Game.Text("Bet Text")));
		Game.Run("send SlotsManager decCur", "send SlotsManager decCur");
		Assert.Equal(("100000 Gold", "1000000"), (Game.Text("Currency Text"), Game.Text("Bet Text")));
		Game.Run("send SlotsManager incLine");
		Assert.Equal("1", Game.Text("Line Text"));
		Game.Run("send SlotsManager decLine");
		Assert.Equal("5", Game.Text("Line Text"));
		// Lines wrap between 1 and 5 in the same way, and setLine 20 leaves 5 in place.
		Game.Run("send SlotsManager setLine 20");
		Assert.Equal("5", Game.Text("Line Text"));
		Game.Run("send SlotsManager ShowPaytable");
		Assert.True(Game.Slots.payTable.renderer.enabled);
	}

	[Fact]
	public void BonusSymbolsLoadTheBonusWherePicksPayIntoTheCreditKeptBackInTheSlots()
	{
		Game.Start(1, prefs: NoAwards);
		// A bet changed while the reels start turning leaves the bonus round at the spin's stake.
		Game.Run("tap closeBtn", "tap closeBtn", "send SlotsManager doSingleSpin", "wait 0.3", "send SlotsManager incBet", "wait 8");
		Assert.Equal("Bonus3", Application.loadedLevelName);
		Assert.Equal("10", Game.Text("Bet Text"));
		// The credit on entering the bonus is the baseline, and the win is what the saved credit
		// gained over it.
		int start = Bonus1Manager.instance.creditAmt;

		int picks = 0;
		// Items are tapped in order until play stops, with at most 12 taps.
		while (Bonus1Manager.instance.isPlay && picks < 12)
			Game.Run("tap item" + picks++, "wait 2");
		// The round ends on the fifth pick or on a 0, which shows the no-win figure on its item.
		Transform lastPick = GameObject.Find("item" + (picks - 1)).transform;
		Assert.True(picks == 5 || GameObject.Find("doggy").transform.parent == lastPick, "picks: " + picks);
		Game.Run("wait 5");
		Assert.True(Bonus1Manager.instance.isDone);
		int won = PlayerPrefs.GetInt("credit") - start;
		Assert.Equal(start + won, Bonus1Manager.instance.creditAmt);
		Assert.Contains("congratsTxt: " + won + "\n", Game.Run("show"));

		// Collecting returns to the slots with the bonus credit carried over.
		Game.Run("tap collectBtn", "wait 3");
		Assert.Equal("Slots100", Application.loadedLevelName);
		Assert.Equal(start + won, Game.Slots.creditAmt);
	}
}
