using UnityEngine;
using System.Linq;

/// <summary>
/// Buys the store's items through the app stores' billing (Unibill) by item id, with the same
/// outcome as FBPaymentManager.
/// </summary>
public class UnibillManager : MonoBehaviour {
	
	public static UnibillManager instance;
	
	void Awake() {
		instance = this;
		// The handlers are static, so a scene reload does not add them twice.
		Unibiller.onPurchaseComplete -= onPurchaseComplete;
		Unibiller.onPurchaseComplete += onPurchaseComplete;
		Unibiller.onPurchaseFailed -= onPurchaseFailed;
		Unibiller.onPurchaseFailed += onPurchaseFailed;
	}
	
	public void OnBuyProduct(string itemId) {
		Unibiller.initiatePurchase(itemId);
	}
	
	static InAppItem findItem(string itemId) {
		return FBPaymentManager.instance.coinPackages.First(item => item.item_id == itemId);
	}
	
	static void onPurchaseComplete(string itemId) {
		FBPaymentManager.onPaid(findItem(itemId));
	}
	
	static void onPurchaseFailed(string itemId) {
		FBPaymentManager.onUnpaid(findItem(itemId), "the store declined it");
	}
}
