using UnityEngine;

/// <summary>
/// Start is the paused state (see GameUI); Continue is the death screen that offers a continue.
/// </summary>
public enum State
{
	Loading,
	Start,
	Playing,
	Continue,
	GameOver
}

public enum PigrushMode
{
	Classic,
	Arctic,
	Pixel,
	Halloween,
	Desert,
	Ninja,
	Easter,
	Reigndeer
}

public enum PigTypeOfDeath
{
	FellFire,
	FellDitch
}

/// <summary>
/// The keys of the local stats; Configuration holds their display names and units in this order.
/// </summary>
public enum Stats
{
	gamesPlayed,
	totalPlayTime,
	lastPlayTime,
	shortestPlayTime,
	longestPlayTime,
	bestScore,
	worstScore,
	cumulativeScore,
	highestLevel,
	fireHatsCollected,
	fireHatsUsed,
	landedFire,
	fellRavine,
	mostAirTime,
	timesJumped,
	beesHit,
	bigPigsCollected,
	wingsCollected,
	livesCollected,
	livesUsed
}

public enum StatOperation
{
	add,
	subtract,
	greater,
	minor,
	set
}

public enum BundleID
{
	GooglePlay,
	RDGoogle
}

public class Strings
{
	public static string JUMPY_FELL_FIRE = "Jumpy Fell into the Fire!";
}

public class TapjoyActions
{
	public static string REACH_20K_SCORE = "reach_20k_score";
}

public class Store
{
	// STORE ITEMS
	public static string IAP_10_hearts = "hearts_10";
	public static string IAP_50_hearts = "hearts_50";
	public static string IAP_100_hearts = "hearts_100";
	public static string IAP_500_hearts = "hearts_500";
	public static string IAP_5000_hearts = "hearts_5000";
	public static string IAP_remove_ads = "remove_ads";
	
	// Interstitials show once this many games have been played; read as a number.
	public static string CHARTBOOST_STARTS_AFTER_PLAYED = "3";
	public static string HEYZAP_ENABLED = "true";
	
	// VERSION
	public static string PLATFORM_CODE = "A";
	public static string BundleVersion = "1.0";
	public static string SubVersion = "1";
	
	public static string MORE_GAMES_URL = "http://www.game-site.example/moregames?device={DEVICE_ID}";
}

public class Debugger
{
	public static void Log(object message)
	{
		if (Configuration.isDebugging)
		{
			Debug.Log(message);
		}
	}
}
