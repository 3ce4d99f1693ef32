using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Toggles a power-up; static items holds selections across all instances by item_id.
/// </summary>
public class itemSelBtn : MonoBehaviour {
	public static Dictionary<string, InAppItem> items = new Dictionary<string, InAppItem>();
	bool selected = false;
	internal InAppItem myItem;
	UILabel itemNumText;
	UISprite selectedSprite;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Refreshes every frame while a dialog is open so quantities stay current.
		if(PopupDialog.instance!=null && PopupDialog.instance.DialogEnabled)
		{
			updatePanel();
		}
	}
	
	void OnEnable(){
		updatePanel();
	}
	
	void updatePanel(){
		if(myItem!=null){
			int itm_qty = myItem.getItemQty();
			itemNumText.text = "" + itm_qty;
			// Quantities below one show "+" instead of the number.
			if(itm_qty < 1)
			{
				itm_qty = 0;
				itemNumText.text = "+";
			}
			
			//Hide the selection sprite while the engine is running
			if(SlotsManager.instance!=null && SlotsManager.instance.isAlive)
			{
				selectedSprite.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Must run before updatePanel's label and sprite use; looks up children "invNum" and
	/// "playerSelected".
	/// </summary>
	public void setItem(InAppItem item){
			myItem = item;
			if(!items.ContainsKey(item.item_id)){
				// An item not already selected starts unchecked without calling unSelectItem.
				setChecked(false, false);
			}else{
				selected = true;
			}
			itemNumText = transform.FindChild("invNum").gameObject.GetComponent<UILabel>();
			selectedSprite = transform.FindChild("playerSelected").gameObject.GetComponent<UISprite>();
			updatePanel();
	}
	
	void OnPress (bool press)
	{
		if (press)
			OnMouseDown () ;
	}
	
	
	void OnMouseDown ()
	{
		
		if(selected) {
				selected = false;
		}
		else{
			selected = true; 
		}
		setChecked(selected, !selected);
		updatePanel();
	}
	
	/// <summary>
	/// priorChecked false with selected false means an initial reset, not a user untoggle.
	/// </summary>
	public void setChecked(bool selected, bool priorChecked){
			// While the engine runs, any toggle selects the item through selectItem; nothing is
			// removed from items.
			if(SlotsManager.instance!=null && SlotsManager.instance.isAlive){
				if(!selected && !priorChecked){
				//If this is from the screen before a game is played, and it has yet to be toggled, it should not toggle
				}else {
				selected = myItem.selectItem();
				if(selected) {
					items[myItem.item_id] = myItem;	
				}
				}
			
			//Hide the selection sprite while the engine is running
			UISprite child = transform.FindChild("playerSelected").gameObject.GetComponent<UISprite>();
			child.enabled = false;
		}else {
			if(selected) {
				// selectItem's return decides the final state, so selection can be refused.
				selected = myItem.selectItem();
			} else if(priorChecked){
				selected = myItem.unSelectItem();
			}
			
			if(selected) {
				items[myItem.item_id] = myItem;	
			}else if(priorChecked){
				// Removes only on a real untoggle; a reset leaves the dictionary untouched.
				items.Remove(myItem.item_id);
			}
			UISprite child = transform.FindChild("playerSelected").gameObject.GetComponent<UISprite>();
			child.enabled = selected;
			Debug.Log("Start Game with Loaded Powerup: "+items.Count);
		}
		this.selected = selected;
	}
}
