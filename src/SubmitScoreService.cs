/*
 * Posts a player's name, score and device id to the gateway's submit end point and reports the
 * result through one of two callbacks. Request stores both callbacks before calling send, since
 * Complete and Error call them without a null check.
 */
using UnityEngine;

public delegate void SubmitScoreServiceSuccessDelegate();
public delegate void SubmitScoreServiceFailureDelegate(string message);

/// <summary>
/// Sends a score to the world board.
/// </summary>
public class SubmitScoreService : BaseService
{
	private SubmitScoreServiceSuccessDelegate successDel;
	private SubmitScoreServiceFailureDelegate failureDel;
	
	public SubmitScoreService(string name, int score)
	{
		setGateway(Configuration.GATEWAY);
		setEndPoint("submit");
		useParser = false;
		addField("name", name);
		addField("score", score.ToString());
		addField("deviceid", Configuration.DeviceId);
	}
	
	public void Request(SubmitScoreServiceSuccessDelegate sDel, SubmitScoreServiceFailureDelegate fDel)
	{
		successDel = sDel;
		failureDel = fDel;
		send();
	}
	
	override internal void Complete()
	{
		successDel();
	}
	
	override internal void Error()
	{
		failureDel(errorMessage);
	}
}
