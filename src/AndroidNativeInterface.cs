/*
 * Forwards game events, ad requests, sharing, purchases and analytics calls to functions in the
 * nativebridge native library. Every public ...Call method passes its argument through only when
 * Configuration.isDevice() is true, and otherwise does nothing. Creating and showing ads, and
 * showing interstitials, are also skipped once the remove-ads store item has been bought; hiding
 * and caching ads are not. Interstitials are further held back until the stored games-played count
 * reaches a threshold.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;

public class AndroidNativeInterface {

	// ANDROID USE ONLY
	
	[DllImport ("nativebridge")]
	private static extern void OpenedScene(string sceneid);
	
	public static void OpenedSceneCall(string sceneid)
	{
		if (Configuration.isDevice())
			OpenedScene(sceneid);
	}
	
	[DllImport ("nativebridge")]
	private static extern void SetGameState(string state);
	
	public static void SetGameStateCall(string state)
	{
		if (Configuration.isDevice())
			SetGameState(state);
	}
	
	[DllImport ("nativebridge")]
	private static extern void CreateAd();
	
	public static void CreateAdCall()
	{
		// Checked before the device test, so no banner is created for an owner of the remove-ads
		// item on any platform.
		if (StoreUI.BoughtStoreId(Store.IAP_remove_ads)) 
		{
			return;
		}
		if (Configuration.isDevice())
		{
			CreateAd();
		}
	}
	
	[DllImport ("nativebridge")]
	private static extern void HideAd();
	
	public static void HideAdCall()
	{
		if (Configuration.isDevice())
			HideAd();
	}
	
	
	[DllImport ("nativebridge")]
	private static extern void ShowAd();
	
	public static void ShowAdCall()
	{
		if (StoreUI.BoughtStoreId(Store.IAP_remove_ads)) 
		{
			return;
		}
		if (Configuration.isDevice())
			ShowAd();
	}
	
	[DllImport ("nativebridge")]
	private static extern void ShowInterstitial(string location);
	
	public static void ShowInterstitialCall(string location)
	{
		if (StoreUI.BoughtStoreId(Store.IAP_remove_ads)) 
		{
			return;
		}
		// The stats dictionary maps a stat name to a Hashtable whose "value" entry holds the
		// number. A missing entry or a non-numeric value makes this throw.
		Hashtable currentStats = (Hashtable) Configuration.statsDictionary[Stats.gamesPlayed.ToString()];
		int gamesplayed = int.Parse(currentStats["value"].ToString());
		Debug.Log("times played : "+gamesplayed);
		// The threshold is a string that is parsed on each call. With a threshold of "3", two
		// games played only logs, while three or more shows the interstitial on a device.
		if (gamesplayed >= int.Parse(Store.CHARTBOOST_STARTS_AFTER_PLAYED))
		{
			if (Configuration.isDevice())
				ShowInterstitial(location);
		}
		else
		{
			Debug.Log("played just: "+gamesplayed+" times. no chartboost yet");
		}
	}
	
	[DllImport ("nativebridge")]
	private static extern void CacheInterstitial(string location);
	
	public static void CacheInterstitialCall(string location)
	{		
		if (Configuration.isDevice())
			CacheInterstitial(location);
	}	
	
	[DllImport ("nativebridge")]
	private static extern void FBStreamPublish(string attachment);
	
	public static void FBStreamPublishCall(string attachment)
	{
		if (Configuration.isDevice())
			FBStreamPublish(attachment);
	}
	
	[DllImport ("nativebridge")]
	private static extern void ShareIt(string message);
	
	public static void ShareItCall(string message)
	{
		if (Configuration.isDevice())
			ShareIt(message);
	}
	
	
	[DllImport ("nativebridge")]
	private static extern void PurchaseItem(string itemid);
	
	public static void PurchaseItemCall(string itemid)
	{
		if (Configuration.isDevice())
			PurchaseItem(itemid);
	}
	
	
	
	[DllImport ("nativebridge")]
	private static extern void FlurryLogEvent(string eventname);
	
	public static void FlurryLogEventCall(string eventname)
	{
		if (Configuration.isDevice())
		{
			FlurryLogEvent(eventname);
		}
	}
	
	[DllImport ("nativebridge")]
	private static extern void FlurryOpenCatalog(string hook);
	
	public static void FlurryOpenCatalogCall(string hook)
	{
		if (Configuration.isDevice())
		{
			FlurryOpenCatalog(hook);
		}
	}
	
	[DllImport ("nativebridge")]
	private static extern void ShowDialog(string message);
	
	public static void ShowDialogCall(string message)
	{
		if (Configuration.isDevice())
			ShowDialog(message);
	}
}
