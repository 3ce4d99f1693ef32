/*
 * Opens the store dialogs through PopupDialog messages and checks the price labels and the
 * login-then-pay path on the desktop. It also checks the store path on mobile platforms and
 * power-up selection. Payments fail unless a test sets FB.Canvas.answerPaid or
 * Unibiller.answerPaid.
 */
using UnityEngine;
using Xunit;

/// <summary>Buying gold and power-ups; the billing stand-ins stay unpaid unless a test sets them.</summary>
public class StoreTests
{
	[Fact]
	public void TheBuyGoldAndSuccessDialogsShowEachPackagesPriceAndDescription()
	{
		Game.Start();
		Game.Run("tap closeBtn", "tap closeBtn", "send PopupDialog ShowBuyGoldDialog");
		// Each package shows as a price line followed by its description.
		Assert.Contains("price: $1.99\ndesc: 10,000 Gold\nprice: $9.99\ndesc: 60,000 Gold\n", Game.Run("show"));
		Assert.Equal("gold_500000", GameObject.Find("priceBtn3").GetComponent<dialogPriceBtn>().itemId);
		Game.Run("send PopupDialog ShowPurchaseSuccessDialog");
		Assert.Contains("price: $49.99\ndesc: 500,000 Gold\n", Game.Run("show"));
	}

	[Fact]
	public void OnTheDesktopAPriceButtonLogsInThenFacebookAnswersUnpaidAndTheCreditStays()
	{
		Game.Start();
		// The first tap only logs in and keeps the dialog open. The second pays through Facebook,
		// gets no payment and shows the failure.
		Game.Run("tap closeBtn", "tap closeBtn", "send PopupDialog ShowBuyGoldDialog", "tap priceBtn1");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal("buyGoldDialog", Game.Dialog);
		Game.Run("tap priceBtn1");
		Assert.Equal("popupMsgDialog", Game.Dialog);
		Assert.Equal("Purchase failed", Game.Text("title"));
		Assert.Equal(1000, Game.Slots.creditAmt);
	}

	[Fact]
	public void OnMobileAPriceButtonBuysThroughTheStoreWhichAnswersUnpaid()
	{
		// OSXEditor takes the store path like the two phone platforms, with no Facebook login.
		foreach (RuntimePlatform platform in new[] { RuntimePlatform.Android, RuntimePlatform.OSXEditor, RuntimePlatform.IPhonePlayer })
		{
			Game.Start(platform: platform);
			Game.Run("tap closeBtn", "tap closeBtn", "send PopupDialog ShowBuyGoldDialog", "tap priceBtn0");
			Assert.False(FB.IsLoggedIn);
			Assert.Equal("popupMsgDialog", Game.Dialog);
			Assert.Contains("10,000 Gold", Game.Text("msg"));
			Assert.Equal(1000, Game.Slots.creditAmt);
		}
	}

	[Fact]
	public void APaidPurchaseAddsThePackagesGoldAndOpensTheSuccessDialog()
	{
		Game.Start();
		Game.Run("tap closeBtn", "tap closeBtn", "tap askLifeBtn", "send PopupDialog ShowBuyGoldDialog");
		FB.Canvas.answerPaid = true;
		Game.Run("tap priceBtn0");
		// A paid 10,000 Gold package on the 1000 credit gives 11000. On Android, the 60,000
		// package gives 61000.
		Assert.Equal(11000, Game.Slots.creditAmt);
		Assert.Equal(11000, PlayerPrefs.GetInt("credit"));
		Assert.Equal("purchaseSuccessDialog", Game.Dialog);

		Game.Start(platform: RuntimePlatform.Android);
		Unibiller.answerPaid = true;
		Game.Run("tap closeBtn", "tap closeBtn", "send PopupDialog ShowBuyGoldDialog", "tap priceBtn1");
		Assert.Equal(61000, Game.Slots.creditAmt);
		Assert.Equal("purchaseSuccessDialog", Game.Dialog);
	}

	[Fact]
	public void APowerUpIsSelectedOnlyWhenOwnedElseItsBuyDialogOpens()
	{
		Game.Start();
		Game.Run("tap closeBtn", "tap closeBtn");
		PopupDialog.instance.ShowStartGameDialog("Level 1", "Target", "Objective", 1);
		Game.Run("tap itemSelBtn");
		// With none owned, the tap opens the Lucky Charm buy dialog and selects nothing.
		Assert.Equal("powerupItemBuy", Game.Dialog);
		Assert.Contains("price: $0.99\ndesc: Lucky Charm\n", Game.Run("show"));
		Assert.Empty(itemSelBtn.items);

		FB.Canvas.answerPaid = true;
		// The askLifeBtn tap logs in first. The purchase stores one powerup_lucky and costs no
		// credit.
		Game.Run("tap askLifeBtn", "tap itemBuyBtn");
		Assert.Equal(1, PlayerPrefs.GetInt("powerup_lucky"));
		Assert.Equal(1000, Game.Slots.creditAmt);
		Game.Run("tap closeBtn", "tap closeBtn");
		Assert.Equal("startGameDialog", Game.Dialog);
		Assert.Equal("1", Game.Text("invNum"));
		// Now that one is owned, a tap selects it and shows the selected mark, and a second tap
		// unselects it.
		Game.Run("tap itemSelBtn");
		Assert.True(itemSelBtn.items.ContainsKey("powerup_lucky"));
		Assert.True(GameObject.Find("playerSelected").GetComponent<UISprite>().enabled);
		Game.Run("tap itemSelBtn");
		Assert.Empty(itemSelBtn.items);
		// Held from an earlier scene, a power-up is unselected by the next tap.
		Game.Run("tap itemSelBtn");
		Application.LoadLevel("Slots100");
		Game.Run("wait 0.1");
		PopupDialog.instance.ShowStartGameDialog("Level 1", "Target", "Objective", 1);
		Game.Run("tap itemSelBtn");
		Assert.Empty(itemSelBtn.items);

		// With the count set to 0, the inventory label is expected to show + after a short wait.
		PlayerPrefs.SetInt("powerup_lucky", 0);
		Game.Run("wait 0.1");
		Assert.Equal("+", Game.Text("invNum"));
	}
}
