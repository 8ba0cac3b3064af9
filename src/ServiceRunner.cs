using UnityEngine;

/// <summary>
/// The kept-alive GameObject that runs the services' requests, so a scene change does not cut one.
/// </summary>
public class ServiceRunner : MonoBehaviour
{
	private static ServiceRunner _instance;
	
	public static ServiceRunner getInstance()
	{
		if (_instance == null)
		{
			GameObject runnerObject = new GameObject("ServiceRunner");
			DontDestroyOnLoad(runnerObject);
			_instance = (ServiceRunner) runnerObject.AddComponent(typeof(ServiceRunner));
		}
		return _instance;
	}
}
