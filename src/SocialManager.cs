/// <summary>
/// The game's social sharing.
/// </summary>
public class SocialManager
{
	private static SocialManager _instance;
	
	public static SocialManager getInstance()
	{
		if (_instance == null)
		{
			_instance = new SocialManager();
		}
		return _instance;
	}
	
	public void GetFacebookTemplate(int score, FBTemplateServiceSuccessDelegate success, FBTemplateServiceFailureDelegate failure)
	{
		// A new service per call, so each request keeps its own delegates.
		new FBTemplateService(score).Request(success, failure);
	}
}
