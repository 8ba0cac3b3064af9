using UnityEngine;
using System.Collections;

/// <summary>
/// Shared by every screen: the common art, the 480x320 layout scaled to the screen, and the
/// loading, alert and prompt overlays. While the UI is disabled or an overlay is up, the screen's
/// own buttons are drawn disabled and managed clicks are dropped.
/// </summary>
public class BaseUI : MonoBehaviour
{
	public delegate void UIDelegate();
	
	public GUISkin guiSkin;
	public Font depot;
	
	internal string uiAssetsPath = "UI";
	
	internal int fontSizeTiny = 9;
	internal int fontSizeVerySmall = 11;
	internal int fontSizeSmall = 13;
	internal int fontSizeMedium = 17;
	internal int fontSizeBig = 24;
	
	internal Texture backgroundTexture;
	internal Texture icon_hearts;
	internal Texture icon_hearts_frame1;
	internal Texture icon_hearts_frame2;
	internal Texture notification_bg;
	
	private GUIStyle overlayTextStyle;
	
	private bool _isUIEnabled = true;
	private bool _showLoading;
	private bool _showAlert;
	private string _alertMessage;
	internal bool _showPromptMessage;
	private string _promptMessage;
	private bool _promptShowNo;
	private UIDelegate _promptYes;
	private UIDelegate _promptNo;
	
	public virtual void Awake()
	{
		LoadTextures();
	}
	
	public virtual void LoadTextures()
	{
		backgroundTexture 	= (Texture)Resources.Load(uiAssetsPath + "/bg_background");
		icon_hearts 		= (Texture)Resources.Load(uiAssetsPath + "/icon_hearts");
		icon_hearts_frame1 	= (Texture)Resources.Load(uiAssetsPath + "/icon_hearts_frame1");
		icon_hearts_frame2 	= (Texture)Resources.Load(uiAssetsPath + "/icon_hearts_frame2");
		notification_bg 	= (Texture)Resources.Load(uiAssetsPath + "/notification_bg");
		
		overlayTextStyle = Configuration.style_blackCentered();
		overlayTextStyle.fontSize = fontSizeMedium;
	}
	
	#region Layout
	
	/// <summary>
	/// Scales the 480x320 layout to the screen; the screen's buttons are enabled only while its UI
	/// takes clicks.
	/// </summary>
	public void BeginUIResizing()
	{
		GUI.matrix = Matrix4x4.Scale(new Vector3(Screen.width / Configuration.NativeResolution.x, Screen.height / Configuration.NativeResolution.y, 1f));
		GUI.enabled = isUIActive();
	}
	
	public void EndUIResizing()
	{
		GUI.matrix = Matrix4x4.identity;
		GUI.enabled = true;
	}
	
	#endregion
	
	#region Clicks
	
	public void disableUI()
	{
		_isUIEnabled = false;
	}
	
	public void enableUI()
	{
		_isUIEnabled = true;
	}
	
	private bool isUIActive()
	{
		return _isUIEnabled && ! _showLoading && ! _showAlert && ! _showPromptMessage;
	}
	
	public void UIClickManaged(UIDelegate d)
	{
		if (isUIActive())
		{
			d();
		}
	}
	
	public void UIClickManagedLater(UIDelegate d)
	{
		StartCoroutine(runNextFrame(d, false));
	}
	
	public void UIClickForcedLater(UIDelegate d)
	{
		StartCoroutine(runNextFrame(d, true));
	}
	
	private IEnumerator runNextFrame(UIDelegate d, bool forced)
	{
		yield return null;
		if (forced || isUIActive())
		{
			d();
		}
	}
	
	#endregion
	
	#region Overlays
	
	public void showLoading()
	{
		_showLoading = true;
	}
	
	public void hideLoading()
	{
		_showLoading = false;
	}
	
	public void showAlert(string message)
	{
		_alertMessage = message;
		_showAlert = true;
	}
	
	public void hideAlert()
	{
		_showAlert = false;
	}
	
	public void showPromptMessage(string message, UIDelegate yes, UIDelegate no)
	{
		_promptMessage = message;
		_promptShowNo = true;
		_promptYes = yes;
		_promptNo = no;
		_showPromptMessage = true;
	}
	
	public void showPromptMessage(string message, bool showNo, UIDelegate yes)
	{
		showPromptMessage(message, yes, null);
		_promptShowNo = showNo;
	}
	
	/// <summary>
	/// Draws the overlays over the screen. The buttons sit low on the screen, where no screen puts
	/// one of its own.
	/// </summary>
	public virtual void OnGUI()
	{
		BeginUIResizing();
		GUI.enabled = true;
		if (_showAlert || _showPromptMessage)
		{
			GUI.Box(new Rect(80, 60, 320, 255), string.Empty);
			GUI.Label(new Rect(95, 80, 290, 180), _showAlert ? _alertMessage : _promptMessage, overlayTextStyle);
		}
		if (_showAlert)
		{
			if (GUI.Button(new Rect(190, 275, 100, 30), "OK"))
			{
				hideAlert();
			}
		}
		else if (_showPromptMessage)
		{
			if (GUI.Button(new Rect(_promptShowNo ? 130 : 190, 275, 100, 30), "Yes"))
			{
				closePrompt(_promptYes);
			}
			if (_promptShowNo && GUI.Button(new Rect(250, 275, 100, 30), "No"))
			{
				closePrompt(_promptNo);
			}
		}
		if (_showLoading)
		{
			GUI.Box(new Rect(180, 140, 120, 40), "Loading...");
		}
		EndUIResizing();
	}
	
	private void closePrompt(UIDelegate answer)
	{
		_showPromptMessage = false;
		if (answer != null)
		{
			answer();
		}
	}
	
	#endregion
	
	#region Application events
	
	public virtual void OnApplicationFocus(bool focus)
	{
		Debugger.Log(name + " focus: " + focus);
	}
	
	public virtual void OnApplicationQuit()
	{
		Debugger.Log(name + " quit");
	}
	
	#endregion
}
