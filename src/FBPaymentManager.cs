using UnityEngine;
using Facebook;

/// <summary>
/// The store's items and buying them with Facebook payments. A paid purchase adds a package's gold
/// to the credit, or one of a power-up, and opens the purchase success dialog; an unpaid one shows
/// a message and changes nothing.
/// </summary>
public class FBPaymentManager : MonoBehaviour {
	
	public static FBPaymentManager instance;
	
	// The buy-gold dialog's price buttons show the first four; the last is a power-up.
	public InAppItem[] coinPackages = {
		new InAppItem("gold_10000", "10,000 Gold", "$1.99", 10000),
		new InAppItem("gold_60000", "60,000 Gold", "$9.99", 60000),
		new InAppItem("gold_150000", "150,000 Gold", "$19.99", 150000),
		new InAppItem("gold_500000", "500,000 Gold", "$49.99", 500000),
		new InAppItem("powerup_lucky", "Lucky Charm", "$0.99", 0)
	};
	
	void Awake() {
		instance = this;
	}
	
	public void OnBuyCoins(InAppItem item) {
		FB.Canvas.Pay(item.item_id, delegate(FBResult result) {
			if(result.Error == null) {
				onPaid(item);
			}
			else {
				onUnpaid(item, result.Error);
			}
		});
	}
	
	internal static void onPaid(InAppItem item) {
		if(item.gold > 0) {
			SlotsManager.instance.addCredits(item.gold);
		}
		else {
			PlayerPrefs.SetInt(item.item_id, item.getItemQty() + 1);
		}
		PopupDialog.instance.ShowPurchaseSuccessDialog();
	}
	
	internal static void onUnpaid(InAppItem item, string error) {
		PopupDialog.instance.ShowPopupMessage("The purchase of " + item.description + " failed: " + error, "Purchase failed");
	}
}
