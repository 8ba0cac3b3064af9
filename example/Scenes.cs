// The four scenes, as a Unity scene file would hold them: each builder makes the scene's
// GameObjects, adds their scripts and sets the fields the editor would set.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		EngineHost.RegisterScene("MainMenu", delegate {
			GameObject ui = new GameObject("UI");
			ui.AddComponent(typeof(MainMenuUI));
			ui.AddComponent(typeof(StoreUI));
			AddSound(ui);
		});
		EngineHost.RegisterScene("SkinSelector", delegate {
			new GameObject("UI").AddComponent(typeof(SkinSelectorUI));
		});
		EngineHost.RegisterScene("Main", delegate {
			GameObject manager = new GameObject("ManagerObject");
			GameManager game = (GameManager) manager.AddComponent(typeof(GameManager));
			ScoreManager score = (ScoreManager) manager.AddComponent(typeof(ScoreManager));
			manager.AddComponent(typeof(StatsManager));
			AddSound(manager);
			GameObject pig = new GameObject("Pig");
			game.mainCharacter = (Pig) pig.AddComponent(typeof(Pig));
			score.target = pig.transform;
			GameObject ui = new GameObject("UI");
			ui.AddComponent(typeof(GameUI));
			ui.AddComponent(typeof(StoreUI));
		});
		EngineHost.RegisterScene("HighScore", delegate {
			new GameObject("UI").AddComponent(typeof(HighScoreUI));
		});
	}

	/// <summary>The music plays from the object itself; the clip is a silent placeholder.</summary>
	private static void AddSound(GameObject owner)
	{
		SoundManager sound = (SoundManager) owner.AddComponent(typeof(SoundManager));
		sound.target = owner;
		sound.in_game_music_1 = AudioClip.Create("in_game_music_1", 44100, 1, 44100, false);
	}
}
