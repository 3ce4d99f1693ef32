using UnityEngine;

/// <summary>
/// Fills the bonus level dialog: the level, the lines it unlocks and the points to the next level.
/// </summary>
public static class BonusMeterDialog {
	
	public static void updateBonusStats() {
		SlotsManager slots = SlotsManager.instance;
		int level = slots.getBonusLevel();
		setLabel("meterLevelText", "Level " + level);
		setLabel("meterLinesText", BonusAwardManager.getLineUnlockForLevel(level) + " lines unlocked");
		setLabel("meterNextText", (100 - (slots.bonusAmt - level * 100)) + " points to level " + (level + 1));
	}
	
	static void setLabel(string name, string text) {
		GameObject.Find(name).GetComponent<UILabel>().text = text;
	}
}
