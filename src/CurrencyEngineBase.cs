/*
 * Base for points providers: Awake registers an enabled instance as the static singleton,
 * getInstance throws while none is registered, and syncPoints and showOffers throw unless a
 * subclass overrides them.
 */
using UnityEngine;
using System;

public class CurrencyEngineBase : MonoBehaviour
{
	#region Privates
	
	private static CurrencyEngineBase _instance;
	
	#endregion

	#region Public methods

	void Awake()
	{
		if (enabled)
		{
			_instance = this;
		}
	}

	public static CurrencyEngineBase getInstance()
	{
		if (_instance == null) throw new Exception("instance can't be null");

		return _instance;
	}
	
	public virtual void syncPoints()
	{
		throw new Exception("implement syncPoints");
	}
	
	public virtual void showOffers()
	{
		throw new Exception("implement showOffers");
	}
	
	#endregion
}
