using System;
using System.Collections;

using UnityEngine;

public class ScoreManager : MonoBehaviour 
{
	public static ScoreManager Instance;
	private GameManager gameManager;
	
	private DateTime startTime;
	private DateTime stopTime;
	private bool running;
	
	/// <summary>
	/// The current score.
	/// </summary>
	private int _currentScore;
	
	/// <summary>
	/// Best score.
	/// </summary>
	private int _bestScore;
	
	/// <summary>
	/// Gets or sets the current score. Negative values are reported as zero.
	/// </summary>
	/// <value>The current score.</value>
	public int currentScore
	{
		get
		{
			return (_currentScore >= 0) ? _currentScore : 0;
		}
		set
		{
			_currentScore = value;
		}
	}

	/// <summary>
	/// The target.
	/// </summary>
	public Transform target;
	
	#region TIME_SCORE_AND_DIFFICULTY	
	/// <summary>
	/// A HTTP requesting object to send the local score to the remote server.
	/// </summary>
	private WWW submitScoreService;
	
	/// <summary>
	/// A HTTP requesting object to retreave the score ranking .
	/// </summary>
	private WWW getScoreService;	
	
	private float serviceTimeout;
	
	/// <summary>
	/// Holds an special points count, added on top of the distance based score.
	/// </summary>
	private int specialPoints = 0;
	
	
	private bool addingSpecialPoints;
	private float smoothVel = 0.1f;
	private float specialPointsToAdd;
	private float specialPointsFrom;
	private float specialPointsTo;
	
	/// <summary>
	/// Converts a player position into a score.
	/// </summary>
	/// <param name="pos">
	/// The current player position.
	/// </param>
	public static int PositionToScore(float pos)
	{
		// Truncates to a tenth of a unit, then scales by 10, so the score always steps in tens:
		// 3.27 gives floor(32.7)=32, then 320. Negative positions give negative scores, which the
		// currentScore getter reports as zero.
		return (int) Math.Floor(pos * 10.0f) * 10;
	}

	/// <summary>
	/// Only an approximate inverse of PositionToScore: 320 maps back to 3.2, not the original 3.27.
	/// </summary>
	public static float ScoreToPosition(int score)
	{
		return score / 100f;
	}
	#endregion
	
	private void Awake() {
		Instance = this;
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		gameManager = (GameManager) GameObject.Find("ManagerObject").GetComponent(typeof(GameManager));
	}
	
	private void Update()
	{
		if (GameManager.GameState == State.Playing)
		{
			// Recomputed from scratch every frame, so specialPoints must hold the running bonus
			// total and must never be added to _currentScore directly.
			currentScore = PositionToScore(target.position.x) + specialPoints;
			
			if (addingSpecialPoints)
			{
				// The lerp fraction grows by 0.02 per frame from 0.1, so the animation lasts about
				// 45 frames whatever the bonus size, and its length depends on frame rate.
				specialPoints = Mathf.RoundToInt(Mathf.Lerp(specialPointsFrom, specialPointsTo, smoothVel));
				smoothVel += 0.02f;
				
				// For a negative value the target lies below the start, so this test passes on the
				// first frame and the bonus jumps straight to its target.
				if (specialPoints >= specialPointsTo)
				{
					specialPoints = Mathf.RoundToInt(specialPointsTo);
					addingSpecialPoints = false;
				}
			}	
		}	
	}
	
	
	public void startScore()
	{
		startTime = DateTime.Now;
		running = true;
	}
	
	public void stopScore()
	{
		stopTime = DateTime.Now;
		running = false;
	}

	public void pause()
	{
		stopScore();
	}
	
	public void resume()
	{
		// Moves the start forward by the paused span, so getElapsedTime excludes time spent
		// paused. Calling this without a previous pause or stop uses a stale stopTime.
		TimeSpan span = DateTime.Now - stopTime;
		startTime = startTime.Add(span);
		running = true;
	}

	public void reset()
	{
		// Both stamps are equal, so elapsed time reads zero until startScore runs; running is left
		// as it was.
		startTime = stopTime = DateTime.Now;	
		specialPoints = 0;
	}
	
	public void addSpecialPoints(int value)
	{
		// Starting from the current animated value lets a new bonus begin mid-animation without
		// losing points already shown.
		specialPointsFrom = specialPoints;
		specialPointsTo = specialPoints + value;
		
		smoothVel = 0.1f;
		addingSpecialPoints = true;
	}
	
	public double getElapsedTime()
	{
		TimeSpan timeSpan;
		
		if (running)
		{
			timeSpan = DateTime.Now - startTime;
		}
		else
		{
			timeSpan = stopTime - startTime;	
		}		
		
		return timeSpan.TotalMilliseconds;
	}
	
	public double getElapsedTimeSecs()
	{
		TimeSpan timeSpan;
		
		if (running)
		{
			timeSpan = DateTime.Now - startTime;
		}
		else
		{
			timeSpan = stopTime - startTime;	
		}		
		
		return timeSpan.TotalSeconds;
	}
	
	public string elapsedTimeString
	{
		get
		{
			double etime = getElapsedTimeSecs();
			
		    // Hours are dropped: 3725 seconds shows as 02:05.0.
		    int minutes = ((int)etime % 3600) / 60;
		    double seconds = etime % 60;
			
			return minutes.ToString("00") + ":" + seconds.ToString("00.0");
		}
	}
		
	public static ArrayList scores;
}
