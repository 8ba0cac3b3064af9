/*
 * Tests the running game and its game-over flow: HUD, pause, the back key and lost focus, the
 * tutorial, the continue after a death, name entry, score keeping on the device and on the shared
 * server, a score milestone, and the recorded stats. These tests do not call
 * DeviceStandIn.Start(); the test names and the expected TapJoy message treat that as play off a
 * device. Games start through Play and end through Die and GameOver from GameTest. The two helpers
 * at the end read a stat from the nested Hashtable and fetch a world list by posting to the
 * server.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class GameTests : GameTest
{
	[Fact]
	public void HudShowsBestScoreRisingScoreHeartsAndPause()
	{
		Play();
		int before = ScoreManager.Instance.currentScore;
		Run(1f);
		int score = ScoreManager.Instance.currentScore;
		Assert.True(score > before);
		// The score is derived from the pig's x position and may trail the converted position by
		// up to 20 points.
		Assert.InRange(ScoreManager.PositionToScore(GameObject.Find("Pig").transform.position.x) - score, 0, 20);
		Assert.True(Shows(score.ToString()) && Shows(StatsManager.BestScoreString) && Shows("bt_pause"));
		Assert.True(Shows(TapJoy.getInstance().totalHearts.ToString()));
	}

	[Fact]
	public void PauseStopsTheGameAndContinueResumesIt()
	{
		Play();
		Click("bt_pause");
		// Pausing sets State.Start; a death while paused changes neither the state nor the score,
		// and the music stops.
		Assert.Equal(State.Start, GameManager.GameState);
		int score = ScoreManager.Instance.currentScore;
		Run(0.5f);
		Die();
		Assert.Equal(State.Start, GameManager.GameState);
		Assert.Equal(score, ScoreManager.Instance.currentScore);
		Assert.False(SoundManager.Instance.musicSource.isPlaying);

		Click("bt_continue");
		Assert.Equal(State.Playing, GameManager.GameState);
		Assert.True(SoundManager.Instance.musicSource.isPlaying);
	}

	[Fact]
	public void BackKeyAndLostFocusPauseTheGame()
	{
		Play();
		Key(KeyCode.Escape);
		Assert.Equal(State.Start, GameManager.GameState);
		Click("bt_continue");
		// Losing focus pauses just as the back key does, checked after the game has resumed.
		EngineHost.Focus(false);
		Assert.Equal(State.Start, GameManager.GameState);
	}

	[Fact]
	public void TutorialIsReplayedFromPauseAndQuittingItClearsThePreference()
	{
		Play();
		Assert.True(GameManager.Instance.isTutorial);
		Click("bt_pause");
		// The replay button is absent while the first game is still the tutorial.
		Assert.False(Shows("bt_play_tutorial"));
		Click("bt_continue");
		GameOver();
		// Finishing the tutorial stores 0; the default of 1 only applies when the preference is
		// missing.
		Assert.Equal(0, PlayerPrefs.GetInt(Configuration.PrefsShowTutorial, 1));

		Play("Arctic");
		Click("bt_pause");
		// A paused Arctic game lacks the button too; the Classic game that follows offers it.
		Assert.False(Shows("bt_play_tutorial"));
		Play();
		Click("bt_pause");
		Click("bt_play_tutorial");
		Run(0.1f);
		Assert.True(GameManager.Instance.isTutorial && GameManager.IsReplayingTutorial);
		Assert.Equal(State.Playing, GameManager.GameState);

		Click("bt_pause");
		Click("bt_quit");
		Run(0.1f);
		Assert.Equal("MainMenu", EngineHost.LoadedLevel);
		// Quitting a replayed tutorial returns to the menu and leaves the preference at 0.
		Assert.Equal(0, PlayerPrefs.GetInt(Configuration.PrefsShowTutorial, 1));
	}

	[Fact]
	public void DeathOffersAFreeContinueOffADevice()
	{
		Play();
		Die();
		Assert.Equal(State.Continue, GameManager.GameState);
		Assert.True(Shows(Strings.JUMPY_FELL_FIRE) && Shows("continue_sad"));
		Assert.True(Shows("Level: 1   Score: " + ScoreManager.Instance.currentScore));

		Click("bt_continue_game2");
		Assert.True(Shows("Hooooorray!!") && Shows("continue_happy"));
		Assert.False(Shows("bt_continue_game2"));
		// The continue ends between 1.4 and 1.6 seconds after the click.
		Run(1.4f);
		Assert.Equal(State.Continue, GameManager.GameState);
		Run(0.2f);
		Assert.Equal(State.Playing, GameManager.GameState);

		// The tag chooses the death message: "Ditch" gives the ravine text, where Fire gave
		// JUMPY_FELL_FIRE.
		Die("Ditch");
		Assert.True(Shows("Jumpy Fell into a Ravine!"));
		Click("bt_game_over");
		Assert.Equal(State.GameOver, GameManager.GameState);
	}

	[Fact]
	public void NameIsEditedOnTheKeyboardAndTooLongANameIsIgnored()
	{
		Play();
		GameOver();
		Click("bt_editname");
		// Type returns true only when a keyboard is open, which the edit button provides.
		Assert.True(EngineHost.Type("Bob"));
		EngineHost.Frame();
		Assert.Equal("Bob", Configuration.playerName);
		// One character over MaxNameCharacters is rejected, so the name stays "Bob".
		EngineHost.Type(new string('x', Configuration.MaxNameCharacters + 1));
		EngineHost.Frame();
		Assert.Equal("Bob", Configuration.playerName);
		Assert.True(Shows("Bob"));
	}

	[Fact]
	public void MenuFromGameOverKeepsTheScoreLocallyAndOnTheServerThenLoadsTheMenu()
	{
		// The server outlives single tests, so a unique name lets the world list be searched for
		// this run's entry.
		Configuration.playerName = "Menu" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
		Play();
		Run(0.5f);
		GameOver();
		int score = ScoreManager.Instance.currentScore;
		Click("bt_go_menu");
		Assert.True(Shows("Loading..."));
		Run(0.2f);
		Assert.Equal("MainMenu", EngineHost.LoadedLevel);
		Hashtable best = (Hashtable) Configuration.localScores[0];
		Assert.Equal(Configuration.playerName, best["name"]);
		Assert.Equal(score.ToString(), best["score"].ToString());
		// The raw JSON of the all-time list must pair this name with this score.
		Assert.Contains(Configuration.playerName + "\",\"score\":" + score, WorldScores("alltime"));
	}

	[Fact]
	public void PlayAgainAndTheBackKeyLeaveGameOverOnceEvenWithNoServer()
	{
		// Nothing answers on port 9 of the loopback address, so every server call fails.
		Configuration.GATEWAY = DeadGateway;
		Play();
		GameOver();
		Click("bt_playagain");
		Run(0.2f);
		Assert.Equal(State.Playing, GameManager.GameState);
		// Even with the server down, each exit from game over stores exactly one local score: 1
		// after Play Again, 2 after the back key.
		Assert.Single(Configuration.localScores);

		GameOver();
		Key(KeyCode.Escape, 0.2f);
		Assert.Equal("MainMenu", EngineHost.LoadedLevel);
		Assert.Equal(2, Configuration.localScores.Count);
	}

	[Fact]
	public void ReachingTwentyThousandPointsCompletesTheActionOncePerGame()
	{
		string action = "TapJoy actionComplete " + TapjoyActions.REACH_20K_SCORE + ": the offer service runs on a device only";
		Play();
		GameObject.Find("Pig").transform.position = new Vector3(199f, 0, 0);
		Run(0.1f);
		// Nothing is logged 0.1 seconds after the pig is moved; after 0.5 more the score is at
		// least 20000, the message appears exactly once, and the level is 21.
		Assert.Equal(0, PrintedCount(action));
		Run(0.5f);
		Assert.True(ScoreManager.Instance.currentScore >= 20000);
		Assert.Equal(1, PrintedCount(action));
		Assert.Equal(21, GameManager.Instance.currentLevel);
	}

	[Fact]
	public void GameOverRecordsTheStats()
	{
		Play();
		Run(0.5f);
		GameOver();
		int first = ScoreManager.Instance.currentScore;
		Play();
		Die("Ditch");
		Click("bt_game_over");
		int second = ScoreManager.Instance.currentScore;

		Hashtable stats = Configuration.statsDictionary;
		// Two games, one ending by fire and one by ditch: best, worst and cumulative score are
		// checked against both results.
		Assert.Equal("2", Value(stats, Stats.gamesPlayed));
		Assert.Equal(System.Math.Max(first, second).ToString(), Value(stats, Stats.bestScore));
		Assert.Equal(System.Math.Min(first, second).ToString(), Value(stats, Stats.worstScore));
		Assert.Equal((first + second).ToString(), Value(stats, Stats.cumulativeScore));
		Assert.Equal("1", Value(stats, Stats.landedFire));
		Assert.Equal("1", Value(stats, Stats.fellRavine));
		Assert.Equal("1", Value(stats, Stats.lastPlayTime));
		Assert.Equal("1", Value(stats, Stats.highestLevel));
		Assert.Equal((first + second).ToString(), StatsManager.CumulativeScoreString);
		Assert.Equal(System.Math.Max(first, second).ToString(), StatsManager.BestScoreString);
	}

	/// <summary>
	/// Each stat is stored under its enum name as a Hashtable holding "value".
	/// </summary>
	private static string Value(Hashtable stats, Stats key) { return ((Hashtable) stats[key.ToString()])["value"].ToString(); }

	private static string WorldScores(string type)
	{
		// Blocks on Result and returns the raw response body of a form post with a single "type"
		// field.
		using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient())
			return client.PostAsync(Server.Url + "scores", new System.Net.Http.FormUrlEncodedContent(new System.Collections.Generic.Dictionary<string, string> { { "type", type } })).Result.Content.ReadAsStringAsync().Result;
	}
}
