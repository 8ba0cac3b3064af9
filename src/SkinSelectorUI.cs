using UnityEngine;
using System;

/// <summary>
/// The theme (skin) selector opened by the main menu's play button: a button per game mode; the
/// chosen one starts the game.
/// </summary>
public class SkinSelectorUI : BaseUI
{
	public override void OnGUI()
	{
		GUI.skin = guiSkin;
		GUI.DrawTexture(new Rect(0 , 0, Screen.width, Screen.height), backgroundTexture, ScaleMode.ScaleAndCrop);
		
		BeginUIResizing();
		int i = 0;
		foreach (PigrushMode mode in Enum.GetValues(typeof(PigrushMode)))
		{
			if (GUI.Button(new Rect(20 + (i % 4) * 112, 60 + (i / 4) * 100, 104, 80), mode.ToString()))
			{
				PigrushMode selected = mode;
				UIClickManaged(delegate() {
					GameManager.GameMode = selected;
					AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_PRESS(selected));
					disableUI();
					showLoading();
					ViewManager.getInstance().LoadMain();
				});
			}
			i++;
		}
		EndUIResizing();
		
		base.OnGUI();
	}
}
