/// <summary>
/// Logs each string message and, on success, parses the point total into the TapJoy singleton's
/// totalHearts; spend and award responses also reset spentHearts or awardedHearts to zero. An
/// earned notification alerts the player and calls queryHearts. On a device, regaining focus
/// re-queries and quitting calls quit.
/// </summary>
public class TapjoyCallback : BaseUI
{
	public void getUpdatePoints (string pointTotal)
	{
		UnityEngine.Debug.Log ("TapJoyCallback : getUpdatePoints : " + pointTotal);
		// int.Parse throws on non-numeric text, leaving totalHearts unchanged.
		TapJoy.getInstance ().totalHearts = int.Parse (pointTotal);
	}
	
	public void getUpdatePointsFailed (string error)
	{
		UnityEngine.Debug.Log ("TapJoyCallback : getUpdatePointsFailed : " + error);
	}
	
	public void getSpendPointsResponse (string pointTotal)
	{
		UnityEngine.Debug.Log ("TapJoyCallback : getSpendPointsResponse : " + pointTotal);
		TapJoy.getInstance ().spentHearts = 0;
		TapJoy.getInstance ().totalHearts = int.Parse (pointTotal);
	}
	
	public void getSpendPointsResponseFailed (string error)
	{
		UnityEngine.Debug.Log ("TapJoyCallback : getSpendPointsResponseFailed : " + error);
	}
	
	public void getAwardPointsResponse (string pointTotal)
	{
		UnityEngine.Debug.Log ("TapJoyCallback : getAwardPointsResponse : " + pointTotal);
		TapJoy.getInstance ().awardedHearts = 0;
		TapJoy.getInstance ().totalHearts = int.Parse (pointTotal);
	}
	
	public void getAwardPointsResponseFailed (string error)
	{
		UnityEngine.Debug.Log ("TapJoyCallback : getAwardPointsResponseFailed : " + error);
	}
	
	public void earnedTapPoints (string amount)
	{
		UnityEngine.Debug.Log ("TapJoyCallback : earnedTapPoints : " + amount);
	    int val = int.Parse (amount);
		// Only values above 1 take the plural: "3" gives "3 hearts", while "1" or "0" gives
		// "heart".
		showAlert("Congratulations! you've earned "+ amount + (val>1?" hearts":" heart"));
	
		TapJoy.getInstance().queryHearts();
	}	
	
	public override void OnGUI ()
	{			
		// Set before base.OnGUI so GUI calls made there draw with guiSkin.
		UnityEngine.GUI.skin = guiSkin;		
		base.OnGUI();
	}
	
	public override void OnApplicationQuit()
	{
		if(Configuration.isDevice()){
			TapJoy.getInstance().quit();
		}
	}
	
	public override void OnApplicationFocus(bool focus){
		if(Configuration.isDevice()){
			// Only gaining focus re-queries; losing focus does nothing.
			if(focus)
				TapJoy.getInstance().queryHearts();
		}
	}
}
