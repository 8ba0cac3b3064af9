/*
 * Plays looping background music through an AudioSource added to the target object, following the
 * music on/off setting stored in Configuration. Volume fades run through iTween, which calls
 * onFinish when a fade ends; onFinish then runs the delegate passed to the most recent fade.
 * Swapping tracks fades the current clip out, loads the new one from Resources and fades it back
 * in.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour 
{	
	/// <summary>
	/// Guards init so the AudioSource is added once, whether Start or musicFadeIn runs first.
	/// </summary>
	private bool _isInit;
	
	internal AudioSource musicSource;
	private bool isFadingOut;
	public GameObject target;
	
	public AudioClip in_game_music_1;
	private SoundManagerDelegate myDel;
	
	// SINGLETON INSTANCE
	public static SoundManager Instance;
		
	internal virtual void Awake()
	{
		Instance = this;		
	}
	
	internal virtual void Start()
	{
		if (!_isInit)
		{
			init();
		}
	}
	
	internal bool isMusicOn
	{
		get
		{
			return Configuration.musicOn();
		}
	}
	
	public bool isLooping = true;
	
	
	/// <summary>
	/// Inits this object: adds an audio source to the target, assigns the in game music
	/// and plays it when music is switched on.
	/// </summary>
	internal void init()
	{
		musicSource = (AudioSource) target.AddComponent(typeof(AudioSource));
		musicSource.playOnAwake = false;
		musicSource.clip = in_game_music_1;
		musicSource.loop = isLooping;
		musicSource.volume = 0.5f;
		
		// Play audio source if configured
		if (isMusicOn)
		{
			musicSource.Play();
		}
		
		_isInit = true;
	}
	
	internal void playDefaultMusic()
	{
		musicSource.clip = in_game_music_1;
		if (isMusicOn)
		{
			musicSource.Play();
		}
	}
	
	public void musicFadeOut(SoundManagerDelegate del)
	{
		// Only one callback is held, so starting another fade before this one completes replaces
		// it.
		myDel = del;
		
		Hashtable args = new Hashtable();
		args.Add("audiosource", musicSource);
		args.Add("volume", 0f);
		args.Add("time", 0.8f);
		args.Add("easetype", iTween.EaseType.easeOutCubic);
		// iTween calls onFinish by name on this object when the 0.8 second fade ends.
		args.Add("oncomplete", "onFinish");
		args.Add("oncompletetarget", gameObject);
		
		iTween.AudioTo(gameObject, args);
	}
	
	private void onFinish()
	{
		myDel();
	}
	
	public delegate void SoundManagerDelegate();
	
	public void musicFadeIn(SoundManagerDelegate del)
	{
		if (!_isInit)
		{
			init();	
		}
		
		myDel = del;
		
		// Volume goes to zero before Play so the fade-in starts silent. The music source is
		// given, as in the fade-out, since it sits on the target object.
		musicSource.volume = 0;
		playDefaultMusic();
		
		Hashtable args = new Hashtable();
		args.Add("audiosource", musicSource);
		args.Add("volume", 0.5f);
		args.Add("time", 0.5f);
		args.Add("easetype", iTween.EaseType.easeOutCubic);
		args.Add("oncomplete", "onFinish");
		args.Add("oncompletetarget", gameObject);
		
		iTween.AudioTo(gameObject, args);
	}
	
	public bool isMusicActive
	{
		get 
		{
			return isMusicOn;
		}
	}
	
	public void setMusic(bool value)
	{
		// Returns early when the setting already matches. Otherwise the new setting is saved and
		// then reread to choose between Play and Stop.
		if (isMusicOn != value)
		{
			Configuration.setMusic(value);
			if (isMusicOn)
			{
				musicSource.Play();
			}
			else
			{
				musicSource.Stop();	
			}
		}
	}
	
	public void toggleMusic()
	{
		setMusic(!isMusicOn);
		if (isMusicOn)
		{
			musicSource.Play();
		}
		else
		{
			musicSource.Stop();
		}
	}
	
	public void pauseMusic(bool pause)
	{
		if (Configuration.musicOn())
		{
			if (pause)
			{
				musicSource.Pause();
			}
			else
			{
				musicSource.Play();
			}
		}
	}
	
	private string _resourcePath;
	public void playMusicResource(string path, bool fadeOutPrevious)
	{
		_resourcePath = path;
		
		// With no clip loaded there is nothing to fade, so the new resource loads at once. The
		// path is kept in _resourcePath for the callback to use.
		if (musicSource.clip != null)
		{
			musicFadeOut(_playMusicResource);					
		}
		else
		{
			_playMusicResource();
		}
	}
	
	private void _playMusicResource()
	{
		musicSource.Stop();
		musicSource.clip = null;
		// The old clip is cleared first so it is no longer referenced when unused assets are
		// unloaded.
		Resources.UnloadUnusedAssets();

		// Stored in in_game_music_1 because playDefaultMusic, called by the fade-in, plays that
		// field.
		in_game_music_1 = (AudioClip) Resources.Load(_resourcePath, typeof(AudioClip));
		
		musicFadeIn(delegate() {
			 
		});	
	}
}
