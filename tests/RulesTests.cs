/*
 * Checks the sound, score and stats rules through the GameTest host. Each test either loads a
 * scene or builds a bare manager on a new GameObject. It then advances simulated time with Run, or
 * single frames with EngineHost.Frame, and reads the managers' state back.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class RulesTests : GameTest
{
	[Fact]
	public void MusicFadesOutAndInThroughTheTweenAndCallsBack()
	{
		Load("MainMenu");
		SoundManager sound = SoundManager.Instance;
		Assert.True(sound.musicSource.isPlaying);
		bool done = false;
		sound.musicFadeOut(delegate { done = true; });
		// At 0.4 s the volume is only partway down and the callback has not run yet. By 0.9 s it
		// has reached zero and called back.
		Run(0.4f);
		Assert.InRange(sound.musicSource.volume, 0.001f, 0.499f);
		Assert.False(done);
		Run(0.5f);
		Assert.True(done);
		Assert.Equal(0f, sound.musicSource.volume);

		done = false;
		sound.musicFadeIn(delegate { done = true; });
		Run(0.6f);
		Assert.True(done && sound.musicSource.isPlaying);
		// Fading in ends at volume 0.5, not at full volume.
		Assert.Equal(0.5f, sound.musicSource.volume, 3);
	}

	[Fact]
	public void MusicFadesInOnTheTargetsSource()
	{
		// A manager made outside any scene, given only a target object, must still find a music
		// source to fade.
		SoundManager sound = (SoundManager) new GameObject("Sound").AddComponent(typeof(SoundManager));
		sound.target = new GameObject("Speaker");
		sound.musicFadeIn(delegate { });
		Run(0.6f);
		Assert.Equal(0.5f, sound.musicSource.volume, 3);
	}

	[Fact]
	public void PlayMusicResourceSwapsTheClipAfterTheFade()
	{
		Load("MainMenu");
		SoundManager sound = SoundManager.Instance;
		sound.playMusicResource("music/test_track", true);
		// Right after the call the old clip remains; it is swapped only after the fade-out.
		Assert.Equal("in_game_music_1", sound.musicSource.clip.name);
		Run(1f);
		Assert.Equal("test_track", sound.musicSource.clip.name);
		Assert.True(sound.musicSource.isPlaying);
	}

	[Fact]
	public void PausedMusicResumesOnlyWhenMusicIsOn()
	{
		Load("MainMenu");
		SoundManager sound = SoundManager.Instance;
		sound.pauseMusic(true);
		Assert.False(sound.musicSource.isPlaying);
		sound.pauseMusic(false);
		Assert.True(sound.musicSource.isPlaying);
		// With music switched off, unpausing leaves it stopped, and the setting survives reloading
		// the scene.
		sound.setMusic(false);
		sound.pauseMusic(false);
		Assert.False(sound.musicSource.isPlaying);
		Load("MainMenu");
		Assert.False(SoundManager.Instance.musicSource.isPlaying);
	}

	[Fact]
	public void PositionAndScoreConvertInStepsOfTen()
	{
		// 3.27 gives 320 and -0.05 gives -10, so positions go down to the next multiple of ten,
		// not toward zero.
		Assert.Equal(320, ScoreManager.PositionToScore(3.27f));
		Assert.Equal(3.2f, ScoreManager.ScoreToPosition(320));
		Assert.Equal(-10, ScoreManager.PositionToScore(-0.05f));
		Play();
		// The setter turns a negative score into 0.
		ScoreManager.Instance.currentScore = -10;
		Assert.Equal(0, ScoreManager.Instance.currentScore);
	}

	[Fact]
	public void SpecialPointsEaseInAndANegativeBonusJumps()
	{
		Play();
		Pig pig = GameManager.Instance.mainCharacter;
		// At speed zero the pig stays at x = 1, worth 100 points, so a bonus of 500 ends at 600.
		pig.speed = 0f;
		pig.transform.position = new Vector3(1f, 0, 0);
		ScoreManager.Instance.addSpecialPoints(500);
		EngineHost.Frame();
		EngineHost.Frame();
		// The positive bonus is only partly counted after two frames, while the negative one below
		// lands in full.
		Assert.InRange(ScoreManager.Instance.currentScore, 101, 599);
		Run(1f);
		Assert.Equal(600, ScoreManager.Instance.currentScore);
		ScoreManager.Instance.addSpecialPoints(-300);
		EngineHost.Frame();
		EngineHost.Frame();
		Assert.Equal(300, ScoreManager.Instance.currentScore);
	}

	[Fact]
	public void ElapsedTimeLeavesOutThePause()
	{
		ScoreManager score = (ScoreManager) new GameObject("Score").AddComponent(typeof(ScoreManager));
		score.reset();
		score.startScore();
		// Real sleeps give 100 ms running and 300 ms paused. The range 90 to 250 admits the
		// running time but not the 400 ms total.
		System.Threading.Thread.Sleep(100);
		score.pause();
		System.Threading.Thread.Sleep(300);
		score.resume();
		score.stopScore();
		Assert.InRange(score.getElapsedTime(), 90, 250);
		Assert.Matches(@"^00:00\.[1-2]$", score.elapsedTimeString);
	}

	[Fact]
	public void StatOperationsAndMinorsNoValueYet()
	{
		StatsManager stats = (StatsManager) new GameObject("Stats").AddComponent(typeof(StatsManager));
		stats.updateStat(Stats.beesHit, 5, StatOperation.add);
		stats.updateStat(Stats.beesHit, 2, StatOperation.subtract);
		stats.updateStat(Stats.highestLevel, 4, StatOperation.greater);
		stats.updateStat(Stats.highestLevel, 3, StatOperation.greater);
		stats.updateStat(Stats.worstScore, 70, StatOperation.minor);
		stats.updateStat(Stats.worstScore, 90, StatOperation.minor);
		// A minor of 0 is not kept, so the later 8 wins; for worstScore, 70 beats 90 as usual.
		stats.updateStat(Stats.shortestPlayTime, 0, StatOperation.minor);
		stats.updateStat(Stats.shortestPlayTime, 8, StatOperation.minor);
		stats.updateStat(Stats.lastPlayTime, 9, StatOperation.set);
		Hashtable saved = Configuration.statsDictionary;
		Assert.Equal("3", Value(saved, Stats.beesHit));
		Assert.Equal("4", Value(saved, Stats.highestLevel));
		Assert.Equal("70", Value(saved, Stats.worstScore));
		Assert.Equal("8", Value(saved, Stats.shortestPlayTime));
		Assert.Equal("9", Value(saved, Stats.lastPlayTime));
		Assert.Equal(20, Configuration.localStats.Count);
	}

	[Fact]
	public void JumpAirTimeIsTheBestScoreGainedInAJump()
	{
		StatsManager stats = (StatsManager) Play().GetComponent(typeof(StatsManager));
		stats.startJump();
		Run(0.5f);
		// The instant second jump must not replace the 0.5 s jump's air time, yet both jumps are
		// counted.
		stats.stopJump();
		stats.startJump();
		stats.stopJump();
		GameOver();
		Hashtable saved = Configuration.statsDictionary;
		Assert.Equal("2", Value(saved, Stats.timesJumped));
		Assert.True(int.Parse(Value(saved, Stats.mostAirTime)) > 300);
	}

	[Fact]
	public void MultiplayerPointsAndCharacterLevels()
	{
		// -5 gives 0 points, and 1999 and 2000 fall either side of the step from 4 to 5.
		Assert.Equal(1, StatsManager.CalculateMPPoints(0));
		Assert.Equal(4, StatsManager.CalculateMPPoints(1999));
		Assert.Equal(5, StatsManager.CalculateMPPoints(2000));
		Assert.Equal(0, StatsManager.CalculateMPPoints(-5));
		Assert.Equal(1, StatsManager.GetCharacterLevel(0));
		Assert.Equal(11, StatsManager.GetCharacterLevel(100));
		Assert.Equal(99, StatsManager.GetCharacterLevel(100000));
	}

	/// <summary>
	/// Each stat is a nested Hashtable under the stat's name, and its "value" entry is read as a
	/// string.
	/// </summary>
	private static string Value(Hashtable stats, Stats key) { return ((Hashtable) stats[key.ToString()])["value"].ToString(); }
}
