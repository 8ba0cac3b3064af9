using UnityEngine;
using System.Collections;

/// <summary>
/// Runs one game on the "ManagerObject": the game state, the level, pausing, the pig's death, the
/// continue and the game over. The UI talks to it by messages.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static State GameState = State.Loading;
	public static PigrushMode GameMode = PigrushMode.Classic;
	public static bool IsReplayingTutorial = false;
	public static GameManager Instance;
	
	public Pig mainCharacter;
	
	internal bool isTutorial;
	internal int currentLevel = 1;
	internal bool willContinue = false;
	
	private ScoreManager scoreManager;
	private StatsManager statsManager;
	
	private const int pointsPerLevel = 1000;
	
	void Awake()
	{
		Instance = this;
		GameState = State.Loading;
	}
	
	void Start()
	{
		scoreManager = (ScoreManager) GetComponent(typeof(ScoreManager));
		statsManager = (StatsManager) GetComponent(typeof(StatsManager));
		
		// Until a tutorial game has ended, every game is the tutorial.
		isTutorial = PlayerPrefs.GetInt(Configuration.PrefsShowTutorial, 1) == 1;
		
		scoreManager.reset();
		scoreManager.startScore();
		statsManager.startRecording();
		GameState = State.Playing;
	}
	
	void Update()
	{
		if (GameState == State.Playing)
		{
			currentLevel = 1 + scoreManager.currentScore / pointsPerLevel;
		}
	}
	
	#region Messages
	
	void OnPauseGameButton()
	{
		if (GameState == State.Playing)
		{
			GameState = State.Start;
			scoreManager.pause();
			SoundManager.Instance.pauseMusic(true);
		}
	}
	
	void OnUnpauseGameButton(State state)
	{
		GameState = state;
		scoreManager.resume();
		SoundManager.Instance.pauseMusic(false);
	}
	
	/// <summary>
	/// A continue costs one heart when one can be spent (GameUI grants it free off a device).
	/// </summary>
	void OnContinue()
	{
		TapJoy tapJoy = TapJoy.getInstance();
		if (tapJoy.canSpendHearts(1))
		{
			tapJoy.spentHearts += 1;
			tapJoy.syncHearts();
		}
		statsManager.livesUsed++;
	}
	
	#endregion
	
	public IEnumerator continueWithLifeIn(float secs)
	{
		yield return new WaitForSeconds(secs);
		willContinue = false;
		GameState = State.Playing;
	}
	
	public void pigDied(PigTypeOfDeath death)
	{
		mainCharacter.typeOfDeath = death;
		if (death == PigTypeOfDeath.FellFire)
		{
			statsManager.landedFire++;
		}
		else
		{
			statsManager.fellRavine++;
		}
		GameState = State.Continue;
	}
	
	public void gameOver()
	{
		scoreManager.stopScore();
		statsManager.stopRecording();
		AndroidNativeInterface.FlurryLogEventCall( FlurryEvent.LOST_IN_LEVEL(currentLevel) );
		if (isTutorial)
		{
			PlayerPrefs.SetInt(Configuration.PrefsShowTutorial, 0);
		}
		GameState = State.GameOver;
	}
}
