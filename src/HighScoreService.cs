using UnityEngine;
using System.Collections;

public delegate void HighScoreServiceSuccessDelegate(ArrayList scores);
public delegate void HighScoreServiceFailureDelegate(string message);

/// <summary>
/// The world scores of a period: rows of {name, score, country}, highest first.
/// </summary>
public class HighScoreService : BaseService
{
	public enum GlobalScoreType
	{
		daily, weekly, alltime
	}
	
	private HighScoreServiceSuccessDelegate successDel;
	private HighScoreServiceFailureDelegate failureDel;
	
	public HighScoreService(GlobalScoreType type)
	{
		setGateway(Configuration.GATEWAY);
		setEndPoint("scores");
		// Sent as the member's name: "daily", "weekly" or "alltime".
		addField("type", type.ToString());
	}
	
	public void Request(HighScoreServiceSuccessDelegate sDel, HighScoreServiceFailureDelegate fDel)
	{
		successDel = sDel;
		failureDel = fDel;
		send();
	}
	
	override internal void Complete()
	{
		// The server must answer with a JSON array, or this cast throws.
		successDel((ArrayList) result);
	}
	
	override internal void Error()
	{
		Debugger.Log("HighScore ERROR: " + errorMessage);
		failureDel(errorMessage);
	}
}
