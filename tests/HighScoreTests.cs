/*
 * Tests the HighScore scene: the order and formatting of the local list, the cap on kept scores,
 * the time format of the stats tab, world tabs loaded from the server and reused, the alert when
 * the server is down, drag scrolling, and the way back to the menu. Scores go in through
 * Configuration.checkAndSubmitScores, and Rows reads the drawn labels back in draw order. Tabs are
 * reached by tapping fixed screen coordinates.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HighScoreTests : GameTest
{
	private static void AddScores(params int[] scores)
	{
		// Each score is submitted with an empty callback; the run lets the submissions finish.
		foreach (int score in scores) Configuration.checkAndSubmitScores(score, delegate { });
		Run(0.1f);
	}

	private static string[] Rows() { return EngineHost.Drawn.Where(d => d.Kind == "Label").Select(d => d.Text).ToArray(); }

	[Fact]
	public void LocalScoresAreListedHighestFirstWithFormattedScores()
	{
		Configuration.playerName = "Ann";
		AddScores(1500, 1234567, 90);
		Load("HighScore");
		// Rows come highest first, each a ranked name label followed by the score with thousands
		// separators.
		Assert.Equal(new[] { "1. Ann", "1,234,567", "2. Ann", "1,500", "3. Ann", "90" }, Rows());
	}

	[Fact]
	public void OnlyTheBestThirtyLocalScoresAreKept()
	{
		// Submitting 1 to 31 drops the lowest, so the 30th entry is 2.
		AddScores(Enumerable.Range(1, 31).ToArray());
		Assert.Equal(30, Configuration.localScores.Count);
		Assert.Equal("2", ((System.Collections.Hashtable) Configuration.localScores[29])["score"].ToString());
	}

	[Fact]
	public void StatsTabShowsTimesAsDaysHoursMinutesSeconds()
	{
		StatsManager stats = (StatsManager) new GameObject("Stats").AddComponent(typeof(StatsManager));
		// 90061 seconds = 86400 + 3600 + 60 + 1, shown as "1d 01h 01m 01s".
		stats.updateStat(Stats.totalPlayTime, 90061, StatOperation.set);
		stats.updateStat(Stats.gamesPlayed, 4, StatOperation.add);
		Load("HighScore");
		Tap(200, 65);
		Assert.True(Shows("Total play time") && Shows("1d 01h 01m 01s"));
		Assert.True(Shows("Games played") && Shows("4 "));
	}

	[Fact]
	public void WorldTabsAreFetchedOnceEachFromTheServer()
	{
		string name = "World" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
		Configuration.playerName = name;
		AddScores(999999);
		Load("HighScore");
		Tap(420, 295);
		Assert.True(Shows("Loading..."));
		Run(0.2f);
		Assert.True(Shows(name) && Shows("999,999") && Shows("scoresWorldTab1"));
		Tap(200, 65);
		Run(0.2f);
		Assert.True(Shows(name) && Shows("scoresWorldTab2"));

		// With the server now down, returning to tab 1 still shows the name and no alert, so that
		// tab comes from the earlier fetch.
		Configuration.GATEWAY = DeadGateway;
		Tap(110, 65);
		Run(0.2f);
		Assert.True(Shows(name) && Shows("scoresWorldTab1"));
		Assert.False(Shows("OK"));
	}

	[Fact]
	public void AWorldTabWithNoServerShowsTheAlertAndTheUiComesBack()
	{
		Configuration.GATEWAY = DeadGateway;
		Load("HighScore");
		Tap(420, 295);
		Run(0.2f);
		Assert.True(Shows("OK"));
		// The failed fetch raises an OK alert and disables bt_menu until the alert is dismissed.
		Assert.False(Find("bt_menu").Enabled);
		Click("OK");
		Assert.True(Find("bt_menu").Enabled);
		Assert.False(Shows("Loading..."));
	}

	[Fact]
	public void DraggingScrollsTheList()
	{
		AddScores(Enumerable.Range(1, 20).ToArray());
		Load("HighScore");
		Assert.Equal(88, Find("1. Player").Rect.y);
		EngineHost.Drag(100);
		Run(1f);
		// "20" is the score on the top row, which began at y 88; after the drag it sits higher.
		Assert.True(Find("20").Rect.y < 88);
	}

	[Fact]
	public void MenuButtonAndBackKeyReturnToTheMenu()
	{
		Load("HighScore");
		Click("bt_menu");
		Run(0.1f);
		Assert.Equal("MainMenu", EngineHost.LoadedLevel);
		Load("HighScore");
		Key(KeyCode.Escape);
		EngineHost.Frame();
		Assert.Equal("MainMenu", EngineHost.LoadedLevel);
	}
}
