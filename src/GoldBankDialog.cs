/// <summary>
/// Fills the open dialog's price buttons from the store's packages, by each button's index.
/// </summary>
public static class GoldBankDialog {
	
	public static void updateGoldBankDialog() {
		foreach(dialogPriceBtn btn in PopupDialog.instance.dialog.GetComponentsInChildren<dialogPriceBtn>()) {
			InAppItem item = FBPaymentManager.instance.coinPackages[btn.index];
			btn.itemId = item.item_id;
			btn.setPrice(item.price, item.description);
		}
	}
}
