/// <summary>
/// Plain mutable holder of public fields with no methods, constructor or checks, so any caller can
/// read or overwrite any value. Array and string fields start as null and int fields as zero until
/// assigned, so callers must check arrays before indexing them.
/// </summary>
public class SlotsResultData {
	public string sessionId;
	public int betUnit;
	public int betCoins;
	public int betAmount;
	public int betLines;
	public int slotsBonusRound;
	public int slotsBonusSelectedItem;
	public int slotsLine;
	public int[] slotsLineBets;
	public string msgType;
	public int slotsFreeSpinsWon;
	public int slotsFreeSpinsLeft;
	public int slotsBonusLevel;
	public int slotsBonusNewRound;
	public int slotsBonusLineWinCredits;
	public int slotsNumberLinesBet;
	public int winAmount;
	public int[] slotsWinLineAmounts;
	public int[] slotsResultSet;
	public int slotsBonusLinesPending;
	public int[] slotsBonusLineValues;
	public int[] slotsBonusLineStates;
	public int[] slotsBonusLineHits;
	public int[] slotsBonusLineNumbers;
	public int[] slotsWinLines;
	public int slotsWinLineCount;
	/// <summary>
	/// These are rectangular two-dimensional arrays: every row has the same length, so elements are
	/// read as [row, column] and sizes come from GetLength.
	/// </summary>
	public int[,] slotsWinLineSymbolStates;
	public int[,] slotsWinLineSymbols;
	public int[] slotsWinLineNumbers;
	public int[] slotsWinLineMap;
	public int slotsWinLinePos;
	public int slotsCurrentBonusLine;
	public int slotsProgressiveState;
	/// <summary>
	/// No value set is enforced for this string or for msgType, so any text, or null, can be
	/// stored.
	/// </summary>
	public string gameState;
	public int totalBetAmount;
	public int totalWinAmount;
	public int testBonus;
}
