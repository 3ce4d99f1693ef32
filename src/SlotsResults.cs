using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The slots' engine. A spin draws 15 symbols, cell = 3 x reel + row with row 0 the top, and pays
/// every played payline that starts at reel 0 with 3, 4 or 5 equal symbols. Symbols 1, 2 and 3 are
/// bonus symbols: three or more of one anywhere start its bonus round. The bonus round is 12 items
/// whose values are drawn on its first pick; a 0 or the fifth pick ends it.
/// </summary>
public class SlotsResults {
	
	// Set by the constructor, so the bonus scene finds the engine the slots made.
	public static SlotsResults instance;
	
	public const int reelCount = 5;
	public const int rowCount = 3;
	public const int symbolCount = 14;
	public const int lineCount = 100;
	public const int bonusItemCount = 12;
	public const int bonusMaxPicks = 5;
	
	// Multiples of the line bet for 3, 4 and 5 equal symbols; bonus symbols pay no line.
	static readonly int[,] payTable = {
		{5, 20, 100}, {0, 0, 0}, {0, 0, 0}, {0, 0, 0}, {2, 5, 20}, {2, 5, 20}, {3, 10, 40},
		{3, 10, 40}, {4, 15, 60}, {4, 15, 60}, {5, 20, 80}, {5, 25, 100}, {10, 50, 200}, {20, 100, 500}
	};
	
	// Row of each reel for the 100 paylines; the first three are the middle, top and bottom rows.
	internal static readonly int[,] paylines = makePaylines();
	
	int[] bonusValues;
	int[] bonusStates;
	int[] bonusHits;
	int[] bonusNumbers;
	int bonusPicks;
	int bonusWin;
	System.Random bonusRandom;
	
	public SlotsResults() {
		instance = this;
	}
	
	/// <summary>
	/// Every row pattern of the five reels in counting order, after the three straight rows, until
	/// 100 distinct lines are made.
	/// </summary>
	static int[,] makePaylines() {
		int[,] lines = new int[lineCount, reelCount];
		int[] straight = { 1, 0, 2 };
		int n = 0;
		for(; n < straight.Length; n++) {
			for(int reel=0; reel<reelCount; reel++) {
				lines[n, reel] = straight[n];
			}
		}
		for(int code=0; n < lineCount; code++) {
			int[] rows = new int[reelCount];
			bool isStraight = true;
			for(int reel=0, c=code; reel<reelCount; reel++, c/=rowCount) {
				rows[reel] = c % rowCount;
				isStraight &= rows[reel] == rows[0];
			}
			if(!isStraight) {
				for(int reel=0; reel<reelCount; reel++) {
					lines[n, reel] = rows[reel];
				}
				n++;
			}
		}
		return lines;
	}
	
	public SlotsResultData proc_spin(SlotsResultData data) {
		// A new spin starts a fresh bonus round, even if the last one was collected before it ended.
		bonusValues = null;
		data.slotsResultSet = new int[reelCount * rowCount];
		for(int i=0; i<data.slotsResultSet.Length; i++) {
			data.slotsResultSet[i] = Random.Range(0, symbolCount);
		}
		payLines(data);
		return data;
	}
	
	/// <summary>
	/// Pays the first betLines paylines of the drawn symbols at betAmount per line, and marks a bonus
	/// when three or more of one bonus symbol show.
	/// </summary>
	internal void payLines(SlotsResultData data) {
		int[] set = data.slotsResultSet;
		data.slotsWinLines = new int[lineCount];
		data.slotsWinLineAmounts = new int[lineCount];
		data.slotsWinLineSymbols = new int[lineCount, reelCount];
		data.slotsWinLineSymbolStates = new int[lineCount, set.Length];
		List<int> numbers = new List<int>();
		int total = 0;
		
		for(int line=0; line<lineCount; line++) {
			for(int reel=0; reel<reelCount; reel++) {
				data.slotsWinLineSymbols[line, reel] = rowCount * reel + paylines[line, reel];
			}
			if(line >= data.betLines) {
				continue;
			}
			int symbol = set[data.slotsWinLineSymbols[line, 0]];
			int count = 1;
			while(count < reelCount && set[data.slotsWinLineSymbols[line, count]] == symbol) {
				count++;
			}
			if(count < 3 || payTable[symbol, count - 3] == 0) {
				continue;
			}
			int win = payTable[symbol, count - 3] * data.betAmount;
			data.slotsWinLines[line] = count;
			data.slotsWinLineAmounts[line] = win;
			for(int reel=0; reel<count; reel++) {
				data.slotsWinLineSymbolStates[line, data.slotsWinLineSymbols[line, reel]] = 1;
			}
			numbers.Add(line + 1);
			total += win;
		}
		data.slotsWinLineCount = numbers.Count;
		
		data.slotsBonusLinesPending = 0;
		for(int symbol=3; symbol>=1; symbol--) {
			if(System.Array.FindAll(set, s => s == symbol).Length >= 3) {
				data.slotsBonusLinesPending = 1;
				numbers.Add(lineCount + symbol);
				break;
			}
		}
		
		data.slotsWinLineNumbers = numbers.ToArray();
		data.totalBetAmount = data.betAmount * data.betLines;
		data.winAmount = total;
		data.totalWinAmount = total;
	}
	
	/// <summary>
	/// One pick of the bonus round. The values are drawn on the round's first pick, seeded by
	/// testBonus when it is above 0; each pick reveals its item's value.
	/// </summary>
	public SlotsResultData proc_bonus(SlotsResultData data) {
		if(bonusValues == null) {
			bonusRandom = data.testBonus > 0 ? new System.Random(data.testBonus) : null;
			bonusValues = new int[bonusItemCount];
			for(int i=0; i<bonusItemCount; i++) {
				bonusValues[i] = bonusRandom != null ? bonusRandom.Next(0, 11) : Random.Range(0, 11);
			}
			bonusStates = new int[bonusItemCount];
			bonusHits = new int[bonusItemCount];
			bonusNumbers = new int[bonusItemCount];
			bonusPicks = 0;
			bonusWin = 0;
		}
		
		int item = data.slotsBonusSelectedItem;
		int value = bonusValues[item];
		bonusNumbers[bonusPicks] = item;
		bonusPicks++;
		bonusStates[item] = 1;
		bonusHits[item] = bonusPicks;
		bonusWin += value;
		
		data.slotsBonusLineValues = new int[bonusItemCount];
		for(int i=0; i<bonusItemCount; i++) {
			if(bonusStates[i] > 0) {
				data.slotsBonusLineValues[i] = bonusValues[i];
			}
		}
		data.slotsBonusLineStates = (int[])bonusStates.Clone();
		data.slotsBonusLineHits = (int[])bonusHits.Clone();
		data.slotsBonusLineNumbers = (int[])bonusNumbers.Clone();
		data.slotsBonusRound = bonusPicks;
		data.slotsCurrentBonusLine = item;
		data.slotsBonusLineWinCredits = value * data.betAmount;
		data.winAmount = value * data.betAmount;
		data.totalWinAmount = bonusWin * data.betAmount;
		
		if(value == 0 || bonusPicks >= bonusMaxPicks) {
			data.gameState = "BonusCollect";
			bonusValues = null;
		}
		else {
			data.gameState = "BonusPick";
		}
		return data;
	}
}
