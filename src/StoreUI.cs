using UnityEngine;

public delegate void StoreUICloseStoreDelegate();
public delegate void StoreUIWillPurchaseDelegate();
public delegate void StoreUIPurchaseHeartSuccessDelegate(string heartpack_id);
public delegate void StoreUIPurchaseHeartFailedDelegate(string error);
public delegate void StoreUIEarnFreeHeartsClickDelegate();

/// <summary>
/// The hearts store panel, on the same GameObject as the screen that opens it. Purchases go to the
/// device's store; its answers come back by name to purchaseSucceeded and purchaseFailed.
/// </summary>
public class StoreUI : BaseUI
{
	public StoreUICloseStoreDelegate storeUICloseStoreDelegate;
	public StoreUIWillPurchaseDelegate storeUIWillPurchaseDelegate;
	public StoreUIPurchaseHeartSuccessDelegate storeUIPurchaseHeartSuccessDelegate;
	public StoreUIPurchaseHeartFailedDelegate storeUIPurchaseHeartFailedDelegate;
	public StoreUIEarnFreeHeartsClickDelegate storeUIEarnFreeHeartsClickDelegate;
	
	private static string PrefsBoughtPrefix = "bought_";
	
	/// <summary>
	/// The heart packs: item id, hearts, and the event logged when its button is pressed.
	/// </summary>
	private static string[,] heartPacks = {
		{ Store.IAP_10_hearts, "10", FlurryEvent.BTN_10HEARTS },
		{ Store.IAP_50_hearts, "50", FlurryEvent.BTN_50HEARTS },
		{ Store.IAP_100_hearts, "100", FlurryEvent.BTN_100HEARTS },
		{ Store.IAP_500_hearts, "500", FlurryEvent.BTN_500HEARTS },
		{ Store.IAP_5000_hearts, "5000", FlurryEvent.BTN_5000HEARTS }
	};
	
	private bool isOpen = false;
	
	public static bool BoughtStoreId(string id)
	{
		return PlayerPrefs.GetInt(PrefsBoughtPrefix + id, 0) == 1;
	}
	
	public void openHeartStore()
	{
		isOpen = true;
	}
	
	public void closeHeartsStore()
	{
		isOpen = false;
		storeUICloseStoreDelegate();
	}
	
	public override void OnGUI()
	{
		if (isOpen)
		{
			BeginUIResizing();
			GUI.Box(new Rect(0, 0, 480, 320), notification_bg);
			for (int i = 0; i < heartPacks.GetLength(0); i++)
			{
				if (GUI.Button(new Rect(20 + (i % 3) * 150, 30 + (i / 3) * 60, 140, 50), heartPacks[i, 1] + " hearts"))
				{
					string id = heartPacks[i, 0];
					string flurryEvent = heartPacks[i, 2];
					UIClickManaged(delegate() { purchase(id, flurryEvent); });
				}
			}
			if (GUI.Button(new Rect(320, 90, 140, 50), "Remove ads"))
			{
				UIClickManaged(delegate() { purchase(Store.IAP_remove_ads, FlurryEvent.BTN_REMOVEADS); });
			}
			if (GUI.Button(new Rect(20, 160, 140, 50), "Free hearts"))
			{
				UIClickManaged(delegate() {
					storeUIEarnFreeHeartsClickDelegate();
					AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_FREEHEARTS);
				});
			}
			if (GUI.Button(new Rect(400, 5, 75, 30), "Close"))
			{
				UIClickManaged(delegate() { closeHeartsStore(); });
			}
			EndUIResizing();
		}
		base.OnGUI();
	}
	
	private void purchase(string id, string flurryEvent)
	{
		storeUIWillPurchaseDelegate();
		AndroidNativeInterface.PurchaseItemCall(id);
		AndroidNativeInterface.FlurryLogEventCall(flurryEvent);
	}
	
	#region Store answers
	
	/// <summary>
	/// Records the item; a heart pack is credited to the player's hearts.
	/// </summary>
	public void purchaseSucceeded(string id)
	{
		PlayerPrefs.SetInt(PrefsBoughtPrefix + id, 1);
		int hearts = heartsIn(id);
		if (hearts > 0)
		{
			TapJoy.getInstance().awardedHearts += hearts;
			TapJoy.getInstance().syncHearts();
		}
		storeUIPurchaseHeartSuccessDelegate(id);
	}
	
	public void purchaseFailed(string error)
	{
		storeUIPurchaseHeartFailedDelegate(error);
	}
	
	#endregion
	
	/// <summary>
	/// The device's dialog for a bought item, as "title;message".
	/// </summary>
	public void showNativeDialogForId(string id)
	{
		int hearts = heartsIn(id);
		string message = hearts > 0 ? "You got " + hearts + " hearts!" : "Ads are removed.";
		AndroidNativeInterface.ShowDialogCall("Thank you!;" + message);
	}
	
	private int heartsIn(string id)
	{
		for (int i = 0; i < heartPacks.GetLength(0); i++)
		{
			if (heartPacks[i, 0] == id)
			{
				return int.Parse(heartPacks[i, 1]);
			}
		}
		return 0;
	}
}
