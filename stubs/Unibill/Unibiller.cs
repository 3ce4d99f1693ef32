// Stand-in for the Unibill store billing plug-in: a purchase always fails (unpaid) unless a test's
// own call sets answerPaid.
using System;

public static class Unibiller
{
	public static event Action<string> onPurchaseComplete;
	public static event Action<string> onPurchaseFailed;
	public static bool answerPaid;

	public static void initiatePurchase(string itemId)
	{
		Action<string> answer = answerPaid ? onPurchaseComplete : onPurchaseFailed;
		if (answer != null)
			answer(itemId);
	}
}
