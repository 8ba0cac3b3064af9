/*
 * Points provider that talks to Java methods on the current Unity activity. Start captures the
 * activity, folds pending amounts into the stored total, grants the one-time free points and
 * checks offer results, and it checks again each time the app regains focus. Points reported
 * through onPointsReceived are awarded via CurrencyManager.
 */
using UnityEngine;
using System;

public class Metaps : CurrencyEngineBase
{
	#region Object refs
	
	private AndroidJavaObject currentActivity;
	private bool initialized;
	
	#endregion

	#region Unity events
	
	/// <summary>
	/// Needs CurrencyManager registered already, since getInstance returns null otherwise.
	/// </summary>
	void Start ()
	{
		Debug.Log("Metaps init");
		AndroidJNI.AttachCurrentThread();
		AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		currentActivity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
		object[] args = new object[1];
		args[0] = currentActivity;

		syncPoints();
		CurrencyManager.getInstance().freePointsOneTime(6, "Free hearts;Congratulations! You earned %HEARTS% hearts!");
		checkForOfferResults();
	}
	
	void OnApplicationFocus(bool focusStatus) {
		if (focusStatus)
		{
			checkForOfferResults();
		}
	}
	#endregion

	#region Public Methods

	public void checkForOfferResults()
	{
		currentActivity.Call("metapsCheckOfferInstalls");
	}

	public override void showOffers()
	{
		currentActivity.Call("metapsShowOfferwall");
	}
	
	
	/// <summary>
	/// Folds pending amounts into the stored total locally. Each pending value is cleared before
	/// the += or -= because the totalPoints getter already applies it: stored 10 with 5 awarded
	/// reads 10 after the clear and stores 15.
	/// </summary>
	public override void syncPoints()
	{
		Debug.Log("Metaps - syncing points");
		Debug.Log("Metaps - spent: " + CurrencyManager.getInstance().spentPoints);
		Debug.Log("Metaps - awarded: " + CurrencyManager.getInstance().awardedPoints);

		if (CurrencyManager.getInstance().awardedPoints>0)
		{
			int temp = CurrencyManager.getInstance().awardedPoints;
			CurrencyManager.getInstance().awardedPoints = 0;
			CurrencyManager.getInstance().totalPoints += temp;
		}
		
 		if (CurrencyManager.getInstance().spentPoints>0)
		{
			int temp = CurrencyManager.getInstance().spentPoints;
			CurrencyManager.getInstance().spentPoints = 0;
			CurrencyManager.getInstance().totalPoints -= temp;
		}
	}

	#endregion

	#region Android Events
	
	public void onPointsReceived(string points)
	{
		Debug.Log("Metaps - onPointsReceived");
		// int.Parse throws if points is not an integer string, and then nothing is awarded.
		int temp = int.Parse(points);
		
		CurrencyManager.getInstance().pointsAward(temp);

		AndroidNativeInterface.Instance.showDialog("Free hearts;Congratulations! You earned %HEARTS% hearts!".Replace("%HEARTS%", temp.ToString()));
	}

	#endregion

}
