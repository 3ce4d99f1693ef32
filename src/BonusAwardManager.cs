using UnityEngine;
using System;

/// <summary>
/// The rewards of the timed bonus loop and the daily gates of the server calls. Each check returns
/// true when it showed its dialog.
/// </summary>
public static class BonusAwardManager {
	
	public const int dailyBonusCredits = 1000;
	public const int levelBonusCredits = 500;
	public const int firstMilestone = 10000;
	public const int rateMeFromLevel = 3;
	
	internal static string dataLoadDay;
	
	static string today {
		get { return DateTime.Now.ToString("yyyy-MM-dd"); }
	}
	
	/// <summary>Lines unlocked at a bonus level: 5, then 5 more a level, at most 100.</summary>
	public static int getLineUnlockForLevel(int level) {
		return Math.Min(100, 5 + 5 * level);
	}
	
	/// <summary>True once a day for each start of the game.</summary>
	public static bool checkDailyDataLoad() {
		if(dataLoadDay == today) {
			return false;
		}
		dataLoadDay = today;
		return true;
	}
	
	public static bool checkDailyLinkUser() {
		return onceADay("linkUserDate");
	}
	
	static bool onceADay(string key) {
		if(PlayerPrefs.GetString(key) == today) {
			return false;
		}
		PlayerPrefs.SetString(key, today);
		return true;
	}
	
	public static bool checkDailyBonus() {
		if(!onceADay("dailyBonusDate")) {
			return false;
		}
		SlotsManager.instance.giveBonusCredits(dailyBonusCredits);
		PopupDialog.instance.ShowDailyBonusDialog();
		return true;
	}
	
	/// <summary>Rewards each bonus level once, when it passes the last level rewarded.</summary>
	public static bool checkLevelBonus() {
		int level = SlotsManager.instance.getBonusLevel();
		if(level <= PlayerPrefs.GetInt("levelBonus")) {
			return false;
		}
		PlayerPrefs.SetInt("levelBonus", level);
		SlotsManager.instance.giveBonusCredits(level * levelBonusCredits);
		PopupDialog.instance.ShowBonusLevelDialog();
		return true;
	}
	
	/// <summary>
	/// The first time the credit reaches 10,000, then 100,000 and so on up to 1,000,000,000, a tenth
	/// of it is given. No larger milestone fits an int: int.MaxValue marks the awards done.
	/// </summary>
	public static bool checkAchievementBonus() {
		int milestone = PlayerPrefs.GetInt("achievement", firstMilestone);
		if(milestone == int.MaxValue || SlotsManager.instance.creditAmt < milestone) {
			return false;
		}
		PlayerPrefs.SetInt("achievement", milestone > int.MaxValue / 10 ? int.MaxValue : milestone * 10);
		SlotsManager.instance.giveBonusCredits(milestone / 10);
		PopupDialog.instance.ShowAwardMsgDialog();
		return true;
	}
	
	/// <summary>
	/// From bonus level 3, once a level. rateAppBtn stores the level plus 1000, which no level
	/// reaches, so the dialog never comes back after a rating.
	/// </summary>
	public static bool checkRateMeMsg() {
		int level = SlotsManager.instance.getBonusLevel();
		if(level < rateMeFromLevel || level <= PlayerPrefs.GetInt("rateMeLevel")) {
			return false;
		}
		PlayerPrefs.SetInt("rateMeLevel", level);
		PopupDialog.instance.ShowRateMeMsgDialog();
		return true;
	}
}
