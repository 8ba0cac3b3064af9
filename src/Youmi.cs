/*
 * Points provider backed by Youmi's Android OffersManager and PointsManager, both fetched for the
 * current activity in Start. The provider holds the balance: syncPoints pushes pending awards and
 * spends to it and, only on a sync with nothing pending, copies its balance into CurrencyManager's
 * stored total. A balance-change callback starts another sync, and the points-received callback
 * only shows a dialog.
 */
using UnityEngine;
using System;

public class Youmi : CurrencyEngineBase 
{
	#region Object refs

	public AndroidJavaObject offersManager;
	public AndroidJavaObject pointsManager;
	public AndroidJavaObject currentActivity;

	#endregion
	
	#region Unity events
	
	/// <summary>
	/// Both managers are fetched before syncPoints, which needs pointsManager; the one-time grant
	/// then goes through pointsAward and CurrencyManager's sync.
	/// </summary>
	void Start ()
	{
		Debug.Log("Youmi init");
		AndroidJNI.AttachCurrentThread();
		AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		currentActivity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
		object[] args = new object[1];
		args[0] = currentActivity;
		AndroidJavaClass managerClass = new AndroidJavaClass("net.youmi.android.offers.OffersManager");
		
		offersManager = managerClass.CallStatic<AndroidJavaObject>("getInstance", args);

		managerClass = new AndroidJavaClass("net.youmi.android.offers.PointsManager");
		pointsManager = managerClass.CallStatic<AndroidJavaObject>("getInstance", args);

		syncPoints();
		CurrencyManager.getInstance().freePointsOneTime(6, "免费的红心。;恭喜你！你获得了 %HEARTS% 个免费的红心！");
	}
	
	#endregion

	#region Public Methods

	void queryPoints() 
	{
		// Overwrites the stored total with the provider balance; pending amounts still count
		// because the getter adds awards and subtracts spends on top, so balance 20 with 4 spent
		// pending reads 16.
		int balance = pointsManager.Call<int>("queryPoints");
		Debug.Log("Youmi queryPoints: " + balance);
		CurrencyManager.getInstance().totalPoints = balance;
	}

	public override void showOffers()
	{
		offersManager.Call("showOffersWall");
	}

	public override void syncPoints()
	{
		Debug.Log("Youmi - syncing points");
		Debug.Log("Youmi - spent: " + CurrencyManager.getInstance().spentPoints);
		Debug.Log("Youmi - awarded: " + CurrencyManager.getInstance().awardedPoints);

		// Set when either push ran, so the balance is read only on a sync with nothing pending.
		bool queriedPoints = false;

		// Pushes pending awards to the provider. A failed award stays pending and is sent again
		// on the next sync.
		if (CurrencyManager.getInstance().awardedPoints > 0)
		{
			object[] v = { CurrencyManager.getInstance().awardedPoints };
			bool awarded = pointsManager.Call<bool>("awardPoints", v);
			Debug.Log("Youmi - awardPoints result: " + awarded);

			if (awarded)
			{
				Debug.Log("Youmi - points awardPoints success: " + v[0]);
			
				CurrencyManager.getInstance().awardedPoints = 0;
			}
			queriedPoints = true;
		}
		
		// A failed spend likewise stays pending, keeps lowering the net total, and is sent again
		// on the next sync.
		if (CurrencyManager.getInstance().spentPoints>0)
		{
			
			object[] v = { CurrencyManager.getInstance().spentPoints };
			bool success = pointsManager.Call<bool>("spendPoints", v);
			Debug.Log("Youmi - spendPoints result: " + success);

			if (success)
			{
				Debug.Log("Youmi - points spendPoints success: " + v[0]);

				CurrencyManager.getInstance().spentPoints = 0;
			}
			else
			{
				Debug.Log("Youmi - points spendPoints failed: " + v[0] + " - " + success);
			}

			queriedPoints = true;
		}

		if (!queriedPoints)
		{
			queryPoints();
		}

	}

	#endregion

	#region Android Events

	/// <summary>
	/// The parsed balance is only logged; int.Parse throws on a non-integer string, which stops the
	/// sync.
	/// </summary>
	public void onPointBalanceChange(string balance)
	{
		Debug.Log("Youmi! - onPointBalanceChange: " + int.Parse(balance));
		syncPoints();
	}

	/// <summary>
	/// Leaves the points untouched; they reach CurrencyManager only through queryPoints on a later
	/// sync.
	/// </summary>
	public void onPointsReceived(string points)
	{
		Debug.Log("Youmi! - onPointsReceived");
		AndroidNativeInterface.Instance.showDialog("免费的红心。;恭喜你！你获得了 %HEARTS% 个免费的红心！".Replace("%HEARTS%", points));
	}
	
	#endregion

}
