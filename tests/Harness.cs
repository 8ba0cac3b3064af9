using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts as a fresh process on the editor platform, with the scenes registered
/// and the shared game-server stand-in as gateway; it fails when a frame threw.</summary>
public abstract class GameTest : IDisposable
{
	protected static readonly GameServer Server = new GameServer().Start();
	protected const string DeadGateway = "http://127.0.0.1:9/";

	protected GameTest()
	{
		EngineHost.Reset();
		EngineHost.Echo = false;
		Scenes.Register();
		Configuration.GATEWAY = Server.Url;
		Configuration.BundleID = BundleID.GooglePlay;
		GameManager.GameMode = PigrushMode.Classic;
		GameManager.IsReplayingTutorial = false;
	}

	public void Dispose() { Assert.Empty(EngineHost.Errors); }

	protected static void Load(string scene) { EngineHost.LoadLevel(scene); EngineHost.Frame(); EngineHost.Frame(); }
	protected static void Run(float seconds) { EngineHost.RunSeconds(seconds); }
	/// <summary>A click, then one more frame so the screen shows what it did.</summary>
	protected static void Click(string label) { Assert.True(EngineHost.Click(label), label + " is not on the screen"); EngineHost.Frame(); EngineHost.Frame(); }
	protected static void Tap(float x, float y) { EngineHost.Click(x, y); EngineHost.Frame(); EngineHost.Frame(); }
	protected static void Key(KeyCode key, float heldFor = 0f) { EngineHost.HoldKey(key, true); EngineHost.Frame(); Run(heldFor); EngineHost.HoldKey(key, false); }
	protected static Drawn Find(string text) { return EngineHost.Drawn.FirstOrDefault(d => d.Text == text); }
	protected static bool Shows(string text) { return Find(text) != null; }
	protected static bool Printed(string line) { return EngineHost.Output.Contains(line); }
	protected static int PrintedCount(string line) { return EngineHost.Output.Count(l => l == line); }

	/// <summary>Main menu, play, a theme: the game is running.</summary>
	protected static GameManager Play(string theme = "Classic")
	{
		Load("MainMenu");
		Click("bt_play");
		Run(0.2f);
		Click(theme);
		Run(0.2f);
		return GameManager.Instance;
	}

	protected static void Die(string tag = "Fire") { EngineHost.Trigger("Pig", tag); EngineHost.Frame(); }

	protected static void GameOver()
	{
		Die();
		Click("bt_game_over");
	}
}
