/*
 * Runs the SlotsResults engine directly on SlotsResultData, with no scene. payLines covers line
 * wins and bonus detection, and proc_bonus and proc_spin cover the pick round. The 15 cells go
 * reel by reel, three per reel, so the first line is cells 1, 4, 7, 10, 13 and the second is 0, 3,
 * 6, 9, 12.
 */
using System.Linq;
using Xunit;

/// <summary>The engine's rules: line pays, played lines, the total, bonus detection and the bonus round.</summary>
public class SlotsResultsTests
{
	// No two reels next to each other share a symbol, so no line pays until a test sets one.
	static int[] Filler() { return new[] { 4, 5, 6, 7, 8, 9, 10, 11, 0, 4, 5, 6, 7, 8, 9 }; }

	static SlotsResultData Pay(int[] set, int betLines)
	{
		SlotsResultData data = new SlotsResultData { slotsResultSet = set, betLines = betLines, betAmount = 2 };
		new SlotsResults().payLines(data);
		return data;
	}

	[Fact]
	public void ALineOfThreePaysThePayTableTimesTheBetAndMarksItsCells()
	{
		int[] set = Filler();
		// Three 13s open the first line. A win of 40 at bet 2 means a table value of 20, and only
		// the three matched cells are marked.
		set[1] = set[4] = set[7] = 13;
		SlotsResultData data = Pay(set, 1);
		Assert.Equal(new[] { 1, 4, 7, 10, 13 }, Enumerable.Range(0, 5).Select(r => data.slotsWinLineSymbols[0, r]));
		Assert.Equal(3, data.slotsWinLines[0]);
		Assert.Equal(40, data.slotsWinLineAmounts[0]);
		Assert.Equal(new[] { 1, 4, 7 }, Enumerable.Range(0, 15).Where(c => data.slotsWinLineSymbolStates[0, c] > 0));
		Assert.Equal(new[] { 1 }, data.slotsWinLineNumbers);
		Assert.Equal(40, data.totalWinAmount);

		// With every line played, more lines cross those cells, so several pay and the total is
		// their sum.
		SlotsResultData all = Pay(set, 100);
		Assert.True(all.slotsWinLineCount > 1);
		Assert.Equal(all.slotsWinLineAmounts.Sum(), all.totalWinAmount);
		Assert.Equal(all.slotsWinLineCount, all.slotsWinLines.Count(w => w > 0));
	}

	[Fact]
	public void LinesBeyondBetLinesNeverPay()
	{
		int[] set = Filler();
		// Five 12s lie on the second line. One played line misses it, two played lines pay 400,
		// and the reported line number is 1-based.
		set[0] = set[3] = set[6] = set[9] = set[12] = 12;
		Assert.Equal(0, Pay(set, 1).totalWinAmount);
		SlotsResultData data = Pay(set, 2);
		Assert.Equal(5, data.slotsWinLines[1]);
		Assert.Equal(400, data.totalWinAmount);
		Assert.Equal(new[] { 2 }, data.slotsWinLineNumbers);
	}

	[Fact]
	public void ThreeOfABonusSymbolAnywhereMarksTheHighestBonusAndPaysNoLine()
	{
		int[] set = Filler();
		// Three 1s and three 2s sit on the first three reels. The pending bonus is numbered 100
		// plus the higher symbol, and no line pays. Breaking the 2s leaves 101, and breaking the
		// 1s as well leaves no bonus.
		set[0] = set[3] = set[6] = 1;
		set[2] = set[5] = set[8] = 2;
		SlotsResultData data = Pay(set, 100);
		Assert.Equal(1, data.slotsBonusLinesPending);
		Assert.Equal(new[] { 102 }, data.slotsWinLineNumbers);
		Assert.Equal(0, data.totalWinAmount);

		set[8] = 4;
		Assert.Equal(new[] { 101 }, Pay(set, 100).slotsWinLineNumbers);
		set[6] = 4;
		Assert.Equal(0, Pay(set, 100).slotsBonusLinesPending);
	}

	[Fact]
	public void TheBonusRoundRepeatsForATestSeedAndEndsOnAZeroOrTheFifthPick()
	{
		for (int seed = 1; seed <= 20; seed++)
		{
			SlotsResults engine = new SlotsResults();
			int[] values = new int[12];
			int picks = 0;
			SlotsResultData data;
			do
			{
				data = engine.proc_bonus(new SlotsResultData { slotsBonusSelectedItem = picks, betAmount = 5, testBonus = seed });
				values[picks] = data.slotsBonusLineValues[picks];
				picks++;
			} while (data.gameState == "BonusPick");
			Assert.Equal("BonusCollect", data.gameState);
			Assert.True(picks == 5 || values[picks - 1] == 0);
			Assert.DoesNotContain(0, values.Take(picks - 1));
			// Unpicked slots stay 0, so the sum covers only the picks, paid at bet 5.
			Assert.Equal(values.Sum() * 5, data.totalWinAmount);
			Assert.Equal(Enumerable.Range(0, picks), data.slotsBonusLineNumbers.Take(picks));

			// Left after one pick, the round starts again from nothing on the next spin.
			SlotsResults left = new SlotsResults();
			left.proc_bonus(new SlotsResultData { slotsBonusSelectedItem = 0, betAmount = 5, testBonus = seed });
			left.proc_spin(new SlotsResultData { betLines = 1, betAmount = 1 });
			// The same seed gives the same first value, so a fresh round 1 pays that value times 5
			// again.
			SlotsResultData again = left.proc_bonus(new SlotsResultData { slotsBonusSelectedItem = 0, betAmount = 5, testBonus = seed });
			Assert.Equal((1, values[0] * 5), (again.slotsBonusRound, again.totalWinAmount));
		}
	}
}
