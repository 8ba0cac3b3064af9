using UnityEngine;

/// <summary>
/// The offer-wall engine holding the player's hearts. On a device it reaches the offer service's
/// Java plug-in, which answers by sending TapjoyCallback's methods to this GameObject; off a
/// device only the pending counts change.
/// </summary>
public class TapJoy : CurrencyEngineBase
{
	#region Privates
	
	private static TapJoy _instance;
	private static string PLUGIN_CLASS = "com.tapjoy.TapjoyConnect";
	
	private AndroidJavaClass _plugin;
	private int _totalHearts;
	
	#endregion
	
	#region Getters & Setters
	
	/// <summary>
	/// Hearts spent but not yet confirmed by the service.
	/// </summary>
	public int spentHearts;
	
	/// <summary>
	/// Hearts awarded but not yet confirmed by the service.
	/// </summary>
	public int awardedHearts;
	
	/// <summary>
	/// Read: the last balance the service reported, with the pending changes. Set: that balance.
	/// </summary>
	public int totalHearts
	{
		get { return _totalHearts + awardedHearts - spentHearts; }
		set { _totalHearts = value; }
	}
	
	private AndroidJavaClass plugin
	{
		get
		{
			if (_plugin == null)
			{
				_plugin = new AndroidJavaClass(PLUGIN_CLASS);
				_plugin.CallStatic("requestTapjoyConnect", gameObject.name);
			}
			return _plugin;
		}
	}
	
	#endregion
	
	#region Public methods
	
	/// <summary>
	/// The kept-alive engine, made with its callback receiver on first use.
	/// </summary>
	public static new TapJoy getInstance()
	{
		if (_instance == null)
		{
			GameObject tapJoyObject = new GameObject("TapJoy");
			DontDestroyOnLoad(tapJoyObject);
			_instance = (TapJoy) tapJoyObject.AddComponent(typeof(TapJoy));
			tapJoyObject.AddComponent(typeof(TapjoyCallback));
		}
		return _instance;
	}
	
	public bool canSpendHearts(int hearts)
	{
		return totalHearts >= hearts;
	}
	
	public void syncHearts()
	{
		syncPoints();
	}
	
	/// <summary>
	/// Sends the pending spends and awards; with nothing pending, asks for the balance.
	/// </summary>
	public override void syncPoints()
	{
		if ( ! onDevice("sync"))
		{
			return;
		}
		if (spentHearts > 0)
		{
			plugin.CallStatic("spendTapPoints", spentHearts);
		}
		if (awardedHearts > 0)
		{
			plugin.CallStatic("awardTapPoints", awardedHearts);
		}
		if (spentHearts == 0 && awardedHearts == 0)
		{
			queryHearts();
		}
	}
	
	public void queryHearts()
	{
		if (onDevice("query"))
		{
			plugin.CallStatic("getTapPoints");
		}
	}
	
	public override void showOffers()
	{
		if (onDevice("showOffers"))
		{
			plugin.CallStatic("showOffers");
		}
	}
	
	public void actionComplete(string actionId)
	{
		if (onDevice("actionComplete " + actionId))
		{
			plugin.CallStatic("actionComplete", actionId);
		}
	}
	
	public void quit()
	{
		if (onDevice("quit"))
		{
			plugin.CallStatic("shutDown");
		}
	}
	
	#endregion
	
	private bool onDevice(string call)
	{
		if ( ! Configuration.isDevice())
		{
			Debug.Log("TapJoy " + call + ": the offer service runs on a device only");
		}
		return Configuration.isDevice();
	}
}
