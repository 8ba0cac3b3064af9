/*
 * Opens the hearts store from the main menu and checks its buttons, closing paths and purchase
 * results.
 */
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
	/// <summary>The menu's own way in, which nothing calls today.</summary>
	private static StoreUI OpenStore()
	{
		Load("MainMenu");
		GameObject ui = GameObject.Find("UI");
		// openHeartsStore is private, so it is called by reflection; one frame then lets the store
		// draw before the StoreUI is returned.
		typeof(MainMenuUI).GetMethod("openHeartsStore", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(ui.GetComponent(typeof(MainMenuUI)), null);
		EngineHost.Frame();
		return (StoreUI) ui.GetComponent(typeof(StoreUI));
	}

	[Fact]
	public void StoreOffersThePacksAndAnUnpaidAnswerClosesItWithTheError()
	{
		OpenStore();
		Assert.False(Shows("bt_play"));
		foreach (string button in new[] { "10 hearts", "50 hearts", "100 hearts", "500 hearts", "5000 hearts", "Remove ads", "Free hearts", "Close" })
			Assert.True(Find(button).Enabled);

		Click("50 hearts");
		Assert.True(Shows("Loading...") && !Find("10 hearts").Enabled);
		// RequireReceiver makes the send fail unless something on UI handles purchaseFailed. A
		// failure closes the store, shows its text on the menu and records no purchase.
		GameObject.Find("UI").SendMessage("purchaseFailed", "unpaid", SendMessageOptions.RequireReceiver);
		EngineHost.Frame();
		Assert.True(Shows("bt_play") && Shows("unpaid"));
		Assert.False(Shows("50 hearts"));
		Assert.False(StoreUI.BoughtStoreId(Store.IAP_50_hearts));
	}

	[Fact]
	public void CloseAndTheBackKeyReturnToTheMenu()
	{
		OpenStore();
		Click("Close");
		Assert.True(Shows("bt_play") && !Shows("Close"));
		OpenStore();
		// Escape closes the store without raising the menu's quit prompt.
		Key(KeyCode.Escape);
		EngineHost.Frame();
		Assert.True(Shows("bt_play") && !Shows("Close"));
		Assert.False(Shows("Are you sure you want to quit?"));
	}

	[Fact]
	public void APaidPackIsRecordedAndCreditedToTheHearts()
	{
		StoreUI store = OpenStore();
		// A hearts pack is recorded and adds its hearts, while Remove ads is recorded but leaves
		// the total at 100.
		store.purchaseSucceeded(Store.IAP_100_hearts);
		Assert.True(StoreUI.BoughtStoreId(Store.IAP_100_hearts));
		Assert.Equal(100, TapJoy.getInstance().totalHearts);
		store.purchaseSucceeded(Store.IAP_remove_ads);
		Assert.True(StoreUI.BoughtStoreId(Store.IAP_remove_ads));
		Assert.Equal(100, TapJoy.getInstance().totalHearts);
	}
}
