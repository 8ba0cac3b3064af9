using UnityEngine;

public delegate void FBTemplateServiceSuccessDelegate(string template);
public delegate void FBTemplateServiceFailureDelegate(string message);

/// <summary>
/// The Facebook stream attachment the server builds for a score.
/// </summary>
public class FBTemplateService : BaseService
{
	private FBTemplateServiceSuccessDelegate successDel;
	private FBTemplateServiceFailureDelegate failureDel;
	
	public FBTemplateService(int score)
	{
		setGateway(Configuration.GATEWAY);
		setEndPoint("fbtemplate");
		// The answer text is passed on as the template, not parsed.
		useParser = false;
		addField("score", score.ToString());
	}
	
	public void Request(FBTemplateServiceSuccessDelegate sDel, FBTemplateServiceFailureDelegate fDel)
	{
		successDel = sDel;
		failureDel = fDel;
		send();
	}
	
	override internal void Complete()
	{
		// A string, because the parser is off for this service.
		successDel((string) result);
	}
	
	override internal void Error()
	{
		failureDel(errorMessage);
	}
}
