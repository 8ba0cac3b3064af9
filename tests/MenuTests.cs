/*
 * Tests the main menu: its buttons and version label, the heart-icon animation, the path from Play
 * through the theme screen into a game, the scores and more-games buttons, the sound toggle,
 * Heyzap check-ins and the hidden Heyzap button, and the back-key quit prompt. Each test loads
 * MainMenu through the GameTest helpers and checks drawn items, the loaded level, preferences or
 * printed lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void MainMenuDrawsItsButtonsAndVersionAndSwapsTheHeartFrames()
	{
		Load("MainMenu");
		foreach (string button in new[] { "bt_play", "bt_hscore", "bt_feedback", "bt_sound", "heyzap_button", "bt_get_hearts3" })
			Assert.Equal("Button", Find(button).Kind);
		// The version label is PLATFORM_CODE, BundleVersion, ".(", SubVersion and ")" joined in
		// that order.
		Assert.True(Shows(Store.PLATFORM_CODE + Store.BundleVersion + ".(" + Store.SubVersion + ")"));

		int swaps = 0;
		// Exactly one heart frame is drawn per frame; over 60 frames its name must change exactly
		// twice.
		string frame = EngineHost.Drawn.Single(d => d.Text.StartsWith("icon_hearts_frame")).Text;
		for (int i = 0; i < 60; i++)
		{
			EngineHost.Frame();
			string now = EngineHost.Drawn.Single(d => d.Text.StartsWith("icon_hearts_frame")).Text;
			if (now != frame) swaps++;
			frame = now;
		}
		Assert.Equal(2, swaps);
	}

	[Fact]
	public void PlayShowsLoadingThenTheThemesAndAThemeStartsTheGame()
	{
		Load("MainMenu");
		Click("bt_play");
		// During loading, "Loading..." is shown and bt_play is disabled.
		Assert.True(Shows("Loading..."));
		Assert.False(Find("bt_play").Enabled);
		Run(0.1f);
		Assert.Equal("SkinSelector", EngineHost.LoadedLevel);

		Click("Ninja");
		Run(0.1f);
		Assert.Equal("Main", EngineHost.LoadedLevel);
		Assert.Equal(PigrushMode.Ninja, GameManager.GameMode);
		Assert.Equal(State.Playing, GameManager.GameState);
	}

	[Fact]
	public void ScoresButtonOpensTheHighScoreScene()
	{
		Load("MainMenu");
		Click("bt_hscore");
		Run(0.1f);
		Assert.Equal("HighScore", EngineHost.LoadedLevel);
	}

	[Fact]
	public void MoreGamesOpensTheUrlWithTheDeviceIdOnlyOnGooglePlay()
	{
		Load("MainMenu");
		Click("bt_feedback");
		// On GooglePlay {DEVICE_ID} is filled from Configuration.DeviceId; on RDGoogle the URL
		// opens as it stands.
		Assert.True(Printed("OpenURL: " + Store.MORE_GAMES_URL.Replace("{DEVICE_ID}", Configuration.DeviceId)));

		Configuration.BundleID = BundleID.RDGoogle;
		Click("bt_feedback");
		Assert.True(Printed("OpenURL: " + Store.MORE_GAMES_URL));
	}

	[Fact]
	public void SoundButtonSwitchesMusicAndEffectsTogether()
	{
		Load("MainMenu");
		Assert.True(SoundManager.Instance.musicSource.isPlaying);
		Click("bt_sound");
		// One button turns off music and the soundFx preference together, and the button then
		// draws as bt_sound_off.
		Assert.False(Configuration.musicOn());
		Assert.Equal(0, PlayerPrefs.GetInt("soundFx", 1));
		Assert.False(SoundManager.Instance.musicSource.isPlaying);
		Click("bt_sound_off");
		Assert.True(Configuration.musicOn() && SoundManager.Instance.musicSource.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("soundFx", 0));
		Assert.True(Shows("bt_sound"));
	}

	[Fact]
	public void HeyzapChecksInFromTheMenuAndWithTheScoreFromGameOver()
	{
		Load("MainMenu");
		Click("heyzap_button");
		Assert.True(Printed("[heyzap] checkin"));

		Play();
		GameOver();
		Click("submitHeyzap");
		Assert.True(Printed("[heyzap] checkin: I just scored " + ScoreManager.Instance.currentScore + " in Pig Rush. Think you can beat it?"));
	}

	[Fact]
	public void HeyzapButtonIsHiddenWhenHeyzapIsDisabled()
	{
		// HEYZAP_ENABLED is static and shared, so it is restored in finally for the tests that
		// follow.
		string enabled = Store.HEYZAP_ENABLED;
		Store.HEYZAP_ENABLED = "false";
		try
		{
			Load("MainMenu");
			Assert.False(Shows("heyzap_button"));
		}
		finally { Store.HEYZAP_ENABLED = enabled; }
	}

	[Fact]
	public void BackKeyAsksToQuitAndNoClosesThePrompt()
	{
		Load("MainMenu");
		Key(KeyCode.Escape);
		// The extra frame lets the prompt open; while it is open bt_play is disabled.
		EngineHost.Frame();
		Assert.True(Shows("Are you sure you want to quit?") && Shows("Yes"));
		Assert.False(Find("bt_play").Enabled);

		Click("No");
		Assert.False(Shows("Are you sure you want to quit?"));
		Assert.True(Find("bt_play").Enabled);
	}
}
