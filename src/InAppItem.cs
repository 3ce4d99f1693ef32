using UnityEngine;

/// <summary>
/// A store item: a gold package, or a power-up whose owned count is kept in PlayerPrefs under its id.
/// </summary>
public class InAppItem {
	
	public string item_id;
	public string description;
	public string price;
	public int gold;
	
	public InAppItem(string item_id, string description, string price, int gold) {
		this.item_id = item_id;
		this.description = description;
		this.price = price;
		this.gold = gold;
	}
	
	public int getItemQty() {
		return PlayerPrefs.GetInt(item_id);
	}
	
	/// <summary>True when one is owned; otherwise opens the item's buy dialog and refuses.</summary>
	public bool selectItem() {
		if(getItemQty() > 0) {
			return true;
		}
		PopupDialog.instance.ShowInAppItemBuyDialog(this);
		return false;
	}
	
	/// <summary>The selection after unselecting: always off.</summary>
	public bool unSelectItem() {
		return false;
	}
}
