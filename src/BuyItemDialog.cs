using System;

/// <summary>
/// Shows a power-up in the open item dialog and points its price button at it.
/// </summary>
public static class BuyItemDialog {
	
	public static void updateBuyItemDialog(InAppItem item) {
		dialogPriceBtn btn = PopupDialog.instance.dialog.GetComponentsInChildren<dialogPriceBtn>()[0];
		btn.index = Array.IndexOf(FBPaymentManager.instance.coinPackages, item);
		btn.itemId = item.item_id;
		btn.setPrice(item.price, item.description);
	}
}
