/*
 * Holds one lazily created instance whose methods each load a scene by its fixed name through
 * Application.LoadLevel, taking no arguments and returning nothing.
 */
using UnityEngine;

/// <summary>
/// Opens the game's scenes.
/// </summary>
public class ViewManager
{
	private static ViewManager _instance;
	
	public static ViewManager getInstance()
	{
		if (_instance == null)
		{
			_instance = new ViewManager();
		}
		return _instance;
	}
	
	public void LoadMainMenu()
	{
		Application.LoadLevel("MainMenu");
	}
	
	public void LoadMain()
	{
		Application.LoadLevel("Main");
	}
	
	public void LoadHighScore()
	{
		Application.LoadLevel("HighScore");
	}
	
	public void LoadSkinSelector()
	{
		Application.LoadLevel("SkinSelector");
	}
}
