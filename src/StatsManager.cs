/*
 * Counts per-run gameplay events in public fields and, at the end of a run, folds them into the
 * persistent stats table from Configuration. startRecording zeroes the counters and records the
 * start time at the start of a run. stopRecording then applies each counter to its stat, refreshes
 * the static best and cumulative score strings, and hands the stat entries to
 * Configuration.localStats. Achievement identifiers and static helpers for multiplayer points and
 * character level sit alongside.
 */
using System;
using UnityEngine;
using System.Collections;

public class StatsManager : MonoBehaviour {
	
	private float timeStart;
	public int fireHatsUsed;
	public int fireHatsCollected;
	public int landedFire;
	public int fellRavine;
	private int mostAirTime;
	private int startJumpScore;
	private int timesJumped;
	public int beesHit;
	
	public int multiplayerScore;
	public int multiplayerWin;
	public int multiplayerLoss;
	
	public int wingsCollected;
	public int livesUsed;
	public int livesCollected;
	public int livesPurchased;
	
	// STRING ACHIEVEMENTS
	public static string ACH_PigPower = "pigPower";
	public static string ACH_PigOut = "pigOut";
	public static string ACH_BuzzOff = "buzzOff";
	public static string ACH_NoRoastPigTonight = "noRoastPigTonight";
	public static string ACH_Underachiever = "underachiever";
	public static string ACH_Spiderpig = "spiderpig";
	public static string ACH_Porker = "porker";
	public static string ACH_WhenPigsFly = "whenPigsFly";
	public static string ACH_Fireproof = "fireproof";
	public static string ACH_TheBiggerTheyAreTheHarderTheyFall = "theBiggerTheyAreTheHarderTheyFall";
	public static string ACH_Honeycomb = "honeycomb";
	public static string ACH_BringHomeTheBacon = "bringHomeTheBacon";
	public static string ACH_ReignDeer = "reignDeer";
	
	// THEMES UNLOCKIN
	public static string ACH_ArcticRush = "themeUnlockArcticRush";
	public static string ACH_PixelRush = "themeUnlockPixelRush";
	public static string ACH_HalloweenRush = "themeUnlockHalloweenRush";
	public static string ACH_DesertRush = "themeUnlockDesertRush";
	public static string ACH_NinjaRush = "themeUnlockNinjaRush";
	public static string ACH_EasterRush = "themeUnlockEasterRush";
	
	public static string ACH_OnYourMark = "onYourMarkGetSetGo";
	public static string ACH_FirstPlace = "firstPlace";
	public static string ACH_EatMyDust = "eatMyDust";
	public static string ACH_RelayRacer = "relayRacer";
	public static string ACH_Marathon = "marathon";
	public static string ACH_BronzeMedal = "bronzeMedal";
	public static string ACH_SilverMedal = "silverMedal";
	public static string ACH_GoldMedal = "goldMedal";
	public static string ACH_GoldenPig = "goldenPig";
	
	public int bigPig;
	
	void Start()
	{
		// Seeds the static best-score fields from stored stats. The bestScore entry must exist and
		// hold a numeric value, or this throws.
		Hashtable currentStats = (Hashtable) Configuration.statsDictionary[Stats.bestScore.ToString()];
		BestScoreString = currentStats["value"].ToString();	
		CurrentBestScore = int.Parse(BestScoreString);
	}
	
	public void startRecording()
	{
		fireHatsUsed 			= 	0;
		fireHatsCollected 		=	0;
		landedFire				=	0;
		fellRavine				=	0;
		mostAirTime				= 	0;
		timesJumped				= 	0;
		beesHit					= 	0;
		
		multiplayerScore		=	0;
		multiplayerWin			=	0;
		multiplayerLoss			=	0;
		
		timeStart 				= 	Time.time;
		bigPig					= 	0;
		
		wingsCollected			=	0;
		
		livesCollected			=	0;
		livesUsed				=	0;
	}
	
	public void stopRecording()
	{
		Hashtable instantStats = Configuration.statsDictionary;
		if (instantStats != null)
		{
			operate(ref instantStats, Stats.gamesPlayed, StatOperation.add, 1);
			// Run length is rounded up to whole seconds, so 42.3 seconds counts as 43. The same
			// figure feeds total, last, shortest and longest play time.
			operate(ref instantStats, Stats.totalPlayTime, StatOperation.add, Mathf.CeilToInt(Time.time - timeStart));
			operate(ref instantStats, Stats.lastPlayTime, StatOperation.set, Mathf.CeilToInt(Time.time - timeStart));
			operate(ref instantStats, Stats.shortestPlayTime, StatOperation.minor, Mathf.CeilToInt(Time.time - timeStart));
			operate(ref instantStats, Stats.longestPlayTime, StatOperation.greater, Mathf.CeilToInt(Time.time - timeStart));
			// Scores come from ScoreManager, whose currentScore never reports a negative value.
			operate(ref instantStats, Stats.bestScore, StatOperation.greater, ScoreManager.Instance.currentScore);
			operate(ref instantStats, Stats.worstScore, StatOperation.minor, ScoreManager.Instance.currentScore);
			operate(ref instantStats, Stats.cumulativeScore, StatOperation.add, ScoreManager.Instance.currentScore);
			operate(ref instantStats, Stats.highestLevel, StatOperation.greater, GameManager.Instance.currentLevel);
			operate(ref instantStats, Stats.fireHatsCollected, StatOperation.add, fireHatsCollected);
			operate(ref instantStats, Stats.fireHatsUsed, StatOperation.add, fireHatsUsed);
			operate(ref instantStats, Stats.landedFire, StatOperation.add, landedFire);
			operate(ref instantStats, Stats.fellRavine, StatOperation.add, fellRavine);
			operate(ref instantStats, Stats.mostAirTime, StatOperation.greater, mostAirTime);
			operate(ref instantStats, Stats.timesJumped, StatOperation.add, timesJumped);
			operate(ref instantStats, Stats.beesHit, StatOperation.add, beesHit);
			operate(ref instantStats, Stats.bigPigsCollected, StatOperation.add, bigPig);
			operate(ref instantStats, Stats.wingsCollected, StatOperation.add, wingsCollected);	
			operate(ref instantStats, Stats.livesCollected, StatOperation.add, livesCollected);
			operate(ref instantStats, Stats.livesUsed, StatOperation.add, livesUsed);	
			
			// Read back after the updates so the static strings reflect this run's result.
			Hashtable stat = (Hashtable) instantStats[Stats.bestScore.ToString()];
			BestScoreString = stat["value"].ToString();
			stat = (Hashtable) instantStats[Stats.cumulativeScore.ToString()];
			CumulativeScoreString = stat["value"].ToString();
			
			// Save locally
			saveStats(instantStats);			
			
			instantStats = null;
		}
	}
	
	private void saveStats(Hashtable instantStats)
	{
		ArrayList localstats = new ArrayList();
		// Only the values are kept, in the Hashtable's enumeration order, which has no defined
		// sequence.
		foreach (string key in instantStats.Keys)
		{
			localstats.Add(instantStats[key]);
		}
		Configuration.localStats = localstats;
	}
	
	/// <summary>
	/// Applies one change and saves at once. Nothing happens when the stats table is null.
	/// </summary>
	public void updateStat(Stats stat, int value, StatOperation operation)
	{
		Hashtable instantStats = Configuration.statsDictionary;
		if (instantStats !=	null)
		{
			operate(ref instantStats, stat, operation, value);
			
			// Save locally
			saveStats(instantStats);
		}
		instantStats = null;
	}
	
	
	public void startJump()
	{
		startJumpScore = ScoreManager.Instance.currentScore;
		timesJumped ++;
	}
	
	public void stopJump()
	{
		// Air time is measured as the score gained during the jump. Starting at 1200 and landing
		// at 1500 gives 300, and only the largest value of the run is kept.
		int airTime = ScoreManager.Instance.currentScore - startJumpScore;
		mostAirTime = (mostAirTime < airTime) ? airTime : mostAirTime;
	}
	
	private void operate(ref Hashtable instantStats, Stats key, StatOperation operation, int val)
	{
		// Each stat is a Hashtable with a "value" entry. It is parsed from its text form, so both
		// strings and boxed ints are accepted; a missing key throws when the null entry is
		// indexed.
		Hashtable stat = (Hashtable) instantStats[key.ToString()];
		int localValue = int.Parse(stat["value"].ToString());
		switch (operation)
		{
			case StatOperation.add:
				localValue += val;
				break;
			case StatOperation.subtract:
				localValue -= val;
				break;
			case StatOperation.greater:
				localValue = (val > localValue) ? val : localValue;
				break;
			case StatOperation.minor:
				// A stored value of zero or less counts as unset, so the first run replaces it.
				// Stored 0 with val 50 gives 50, while stored 30 with val 50 keeps 30.
				if (localValue <= 0)
				{
					localValue = val;
				}
				else
				{
					localValue = (val < localValue) ? val : localValue;
				}			
				break;
			case StatOperation.set:
				localValue = val;
				break;
		}
		
		// The int is written back boxed, and later reads parse it through ToString again.
		stat["value"] = localValue;
		instantStats[key.ToString()] = stat;
	}	
	
	
	public void unlockAchievement(string achievementId)
	{
		if (!Configuration.isDebugging && Configuration.isDevice())
		{
		}
	}
	

	public static void unlockThemeAchievement(string themeId)
	{
		if (!Configuration.isDebugging && Configuration.isDevice())
		{
			// themeId must match a PigrushMode name exactly, or Enum.Parse throws.
			PigrushMode mode = (PigrushMode) Enum.Parse(typeof(PigrushMode), themeId);
			switch (mode)
			{
			case PigrushMode.Arctic:
				break;
			case PigrushMode.Desert:
				break;
			case PigrushMode.Halloween:
				break;
			case PigrushMode.Ninja:
				break;
			case PigrushMode.Pixel:
				break;
			case PigrushMode.Reigndeer:
				break;
			}
		}
	}
	
	public static int CalculateMPPoints(int mpscore)
	{
		if (mpscore == 0)
		{
			return 1;
		}
		else if (mpscore > 0)
		{
			// mpscore / 1000 is integer division, so CeilToInt receives a whole number. A score of
			// 2500 gives 2 + 3 = 5 and 999 gives 3; zero earns 1 and negative scores earn 0.
			return Mathf.CeilToInt(mpscore / 1000) + 3;
		}
		
		return 0;
	}
	
	public static int GetCharacterLevel(int points)
	{
		
	    float N0 = 7f;
        float N0of2 = N0/2;
		float pointsMultiplier = 4f;
		
		// This works out to floor(-3.5 + sqrt(20.25 + 2 * points)), capped above at 99. For
		// example, 0 points gives level 1, 10 points gives 2 and 18 points gives 4.
		int level = (int) Math.Floor(-N0of2 + Math.Sqrt(N0of2*N0of2 - pointsMultiplier * 0.5f * (-pointsMultiplier - points)) / 1.0F);
		
		return (level > 99) ? 99 : level;
	}
	
	/// <summary>
	/// These statics are shared by all instances and are written by Start and stopRecording.
	/// </summary>
	public static string BestScoreString;
	public static int CurrentBestScore;
	public static string CumulativeScoreString;
}
