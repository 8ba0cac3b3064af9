using UnityEngine;

/// <summary>
/// Base of the in-game UI: finds the game's managers on the "ManagerObject" and draws the hearts
/// status shared by the game's panels.
/// </summary>
public class BaseGameUI : BaseUI
{
	public delegate void GetMoreHeartsDelegate();
	
	internal GameManager gameManager;
	internal ScoreManager scoreManager;
	internal bool isInit = false;
	
	internal GUIStyle textScore;
	private GUIStyle textHearts;
	
	void Start()
	{
		Init();
	}
	
	public virtual void Init()
	{
		GameObject managerObject = GameObject.Find("ManagerObject");
		gameManager = (GameManager) managerObject.GetComponent(typeof(GameManager));
		scoreManager = (ScoreManager) managerObject.GetComponent(typeof(ScoreManager));
		
		textScore 			= Configuration.style_whiteCentered();
		textScore.font 		= depot;
		textScore.fontSize 	= fontSizeMedium;
		
		textHearts 			= Configuration.style_blackNormal();
		textHearts.font 	= depot;
		textHearts.fontSize = fontSizeMedium;
		
		isInit = true;
	}
	
	/// <summary>
	/// The hearts count at the top right, with a button that calls d to get more.
	/// </summary>
	public void renderHeartsStatus(int hearts, GetMoreHeartsDelegate d)
	{
		GUI.Box(new Rect(360f, 10f, icon_hearts.width, icon_hearts.height), icon_hearts);
		GUI.Label(new Rect(385f, 10f, 85f, 25f), "x" + hearts, textHearts);
		if ( GUI.Button(new Rect(360f, 40f, 110f, 30f), "Get more hearts") )
		{
			UIClickManaged(delegate() { d(); });
		}
	}
}
