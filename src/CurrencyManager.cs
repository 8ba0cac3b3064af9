/*
 * Keeps the player's points as three encrypted PlayerPrefs values: a stored total, pending awards
 * and pending spends, with totalPoints reporting stored plus awards minus spends. init picks a
 * provider component by Configuration.MCC, or by Configuration.LANG when MCC is empty. syncPoints
 * hands the pending amounts to that provider to fold into the stored total, or folds them locally
 * when no provider is enabled. Each value is cached and reloaded from PlayerPrefs only after its
 * setter or Start marks it changed. Other components reach the manager through the static
 * getInstance.
 */
using UnityEngine;
using System;

public class CurrencyManager : MonoBehaviour {
	
	#region Privates

	static string PREFS_TOTAL_POINTS                 = "prefsTotalHearts";
	static string PREFS_SPENT_POINTS                 = "prefsSpentHearts";
	static string PREFS_AWARDED_POINTS               = "prefsAwardedHearts";

	private static string PREF_DATE_LAST_PLAYED                 = "prefsDateLastPlayed";
	private static string PREF_DAYS_PLAYED_COUNT                = "prefsDaysPlayedCount";

	private static CurrencyManager _instance;

	private CurrencyEngineBase managerInstance;

	/// <summary>
	/// Cached decrypted values; until Start sets the changed flags they stay 0, so reads before
	/// Start return 0 without touching PlayerPrefs.
	/// </summary>
	private int _totalPoints, _spentPoints, _awardedPoints;

	private bool _totalPointsChanged, _spentPointsChanged, _awardedPointsChanged;
	private bool isEnabled = false;

	#endregion
	
	#region Getters & Setters
	
	public int totalPoints
	{
		get 
		{
			if (_totalPointsChanged) 
			{
				_totalPointsChanged = false;
				if (PlayerPrefs.HasKey(PREFS_TOTAL_POINTS)) {
					string tempVariable = PlayerPrefs.GetString(PREFS_TOTAL_POINTS);
					// int.Parse throws if the decrypted text is not an integer.
					_totalPoints = int.Parse(Security.Decrypt(tempVariable, Configuration.EncryptionPassword, Configuration.EncryptionFlag));
				} else {
					_totalPoints = 0;
				}
			}
			// Returns the net balance while the setter writes only the stored part: stored 10,
			// awarded 5 and spent 3 reads 12, so totalPoints += x stores net plus x.
			return _totalPoints + awardedPoints - spentPoints;
	    }
	    set 
		{
			string tempVariable = Security.Encrypt(value.ToString(), Configuration.EncryptionPassword, Configuration.EncryptionFlag);
			PlayerPrefs.SetString(PREFS_TOTAL_POINTS, tempVariable);
			_totalPointsChanged = true;
	    }
	}

	public int spentPoints
	{
		get {
			if (_spentPointsChanged) {
				_spentPointsChanged = false;
				if (PlayerPrefs.HasKey(PREFS_SPENT_POINTS)) {
					string tempVariable = PlayerPrefs.GetString(PREFS_SPENT_POINTS);
					_spentPoints = int.Parse(Security.Decrypt(tempVariable, Configuration.EncryptionPassword, Configuration.EncryptionFlag));
				} else {
					_spentPoints = 0;
				}
			}

			return _spentPoints;	
		}
		set
		{
			string tempVariable = Security.Encrypt(value.ToString(), Configuration.EncryptionPassword, Configuration.EncryptionFlag);
			PlayerPrefs.SetString(PREFS_SPENT_POINTS, tempVariable);
			_spentPointsChanged = true;
		}
	}

	public int awardedPoints
	{
		get {
			if (_awardedPointsChanged) {
				_awardedPointsChanged = false;
				if (PlayerPrefs.HasKey(PREFS_AWARDED_POINTS)) {
					string tempVariable = PlayerPrefs.GetString(PREFS_AWARDED_POINTS);
					_awardedPoints = int.Parse(Security.Decrypt(tempVariable, Configuration.EncryptionPassword, Configuration.EncryptionFlag));
				} else {
					_awardedPoints = 0;
				}
			}
			
			return _awardedPoints;	
		}
		set
		{
			string tempVariable = Security.Encrypt(value.ToString(), Configuration.EncryptionPassword, Configuration.EncryptionFlag);
			PlayerPrefs.SetString(PREFS_AWARDED_POINTS, tempVariable);
			_awardedPointsChanged = true;
		}
	}

	#endregion

	#region Public methods
	
	public static CurrencyManager getInstance()
	{
		return _instance;
	}

	public void init()
	{
		// Worked cases: MCC "tw" gives 2 and Metaps; an empty MCC with Korean as language gives 2;
		// MCC "us" gives 0 and TapJoy.
		int operatorId = 0;

		// 1 = chinese operator (tapjoy does not work)
		// 2 = japanese / korean operator (tapjoy does not work)
		// everything else tapjoy

		if (Configuration.MCC != string.Empty)
		{
			if (Configuration.MCC == "cn")
			{
				operatorId = 1;
			}
			else if (Configuration.MCC == "jp" || Configuration.MCC == "kr" || Configuration.MCC == "tw" || Configuration.MCC == "sg" || Configuration.MCC == "hk") 
			{
				operatorId = 2;
			}
		}
		else
		{
			//used for testing inside unity editor
			if (Configuration.LANG == SystemLanguage.Chinese) 
			{
				operatorId = 1;
			}
			else if (Configuration.LANG == SystemLanguage.Japanese || Configuration.LANG == SystemLanguage.Korean)
			{
				operatorId = 2;
			}
		}

		// The engine is added to this GameObject; its Awake registers it as CurrencyEngineBase's
		// instance, and its Start later calls back into this manager through getInstance.
		switch (operatorId)
		{
			case 1:
				isEnabled = true;
				managerInstance = gameObject.AddComponent(typeof(Youmi)) as Youmi;
				break;
			case 2:
				isEnabled = true;
				managerInstance = gameObject.AddComponent(typeof(Metaps)) as Metaps;
				break;
			default:
				isEnabled = true;
				managerInstance = gameObject.AddComponent(typeof(TapJoy)) as TapJoy;
				break;

		}

	}

	public void freePointsOneTime(int points, string message)
	{
		// The flag is written before the award, so the grant and dialog happen at most once while
		// this PlayerPrefs key exists.
		if (!PlayerPrefs.HasKey("Award10FreeLivesOneTime")) 
		{
			PlayerPrefs.SetString("Award10FreeLivesOneTime", "si");

			pointsAward(points);
			AndroidNativeInterface.Instance.showDialog(message.Replace("%HEARTS%", points.ToString()));
		}
	}

	// will add awarded points that will get added to total points once points are synced
	public void pointsAward(int points)
	{
		awardedPoints += points;
		syncPoints();
	}

	// add spent points
	public void pointsSpend(int points)
	{
		// No balance check here; canSpendPoints covers that, and without it the net total can drop
		// below zero.
		spentPoints += points;
		syncPoints();
	}

	public bool canSpendPoints(int points)
	{
		// Compares against the net total, so pending spends already count: stored 10 with 7 spent
		// pending allows at most 3.
		if (totalPoints >= points)
		{
			return true;
		}
		return false;
	}

	public void syncPoints()
	{
		// Every case in init sets isEnabled, so after init this always delegates to the engine;
		// the local fold below runs only before init.
		if (isEnabled)
		{
			managerInstance.syncPoints();
		}
		else
		{
			Debug.Log("syncing points with no engine");

			// The adjusted total is read before the pending value is cleared, then stored. For
			// example, stored 10 and spent 3 becomes stored 7 and spent 0. A pending award is left
			// out of it here and stored below.
			if (spentPoints>0) {
				int temp = totalPoints - awardedPoints;
				spentPoints = 0;
				totalPoints = temp;
			}

			if (awardedPoints>0) {
				int temp = totalPoints;
				awardedPoints = 0;
				totalPoints = temp;
			}
		}

	}

	public void showOffers()
	{
		// Throws before init, whereas syncPoints falls back to the local fold instead.
		if (managerInstance == null) throw new Exception("call init in currency manager, manager instance can't be null");

		managerInstance.showOffers();
	}

	#endregion

	#region ApplicationEvents
	
	void Awake() {
		// Only an enabled component registers, and the last one to wake replaces any earlier
		// instance.
		if (enabled)
		{
			_instance = this;
		}
	}
	
	void OnDestroy()
	{
		// Cleared only when this is the registered instance, so destroying a duplicate leaves the
		// live one in place.
		if (_instance == this)
			_instance = null;
	}
	
	#endregion


	#region Unity events
	
	// Use this for initialization
	void Start () 
	{
		// Keep alive
		DontDestroyOnLoad(gameObject);

		// Forces the first read of each value to load from PlayerPrefs.
		_totalPointsChanged = true;
		_spentPointsChanged = true;
		_awardedPointsChanged = true;
	}
	
	void Update () {

	}
	
	#endregion
}
