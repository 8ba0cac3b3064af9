using UnityEngine;
using System.Collections;

public class AssetManager
{
	public static Hashtable LoadedFlags = new Hashtable();
	public static Vector2 flagSize = new Vector2(16, 11);
	
	/// <summary>
	/// The flag of a country code from Resources/flags, loaded once; null when there is none.
	/// </summary>
	public static Texture GetFlag(string country)
	{
		if ( ! LoadedFlags.ContainsKey(country))
		{
			LoadedFlags[country] = Resources.Load("flags/" + country) as Texture;
		}
		return (Texture) LoadedFlags[country];
	}
}
