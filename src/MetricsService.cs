/*
 * Builds a metrics request to the configured gateway that carries app, platform, OS and device
 * fields plus the start or close action. Its Complete and Error overrides log the outcome and then
 * call the delegates the caller supplied.
 */
using UnityEngine;

public class MetricsService : BaseService {
	
	private MetricsServiceSuccessDelegate successDel;
	private MetricsServiceFailureDelegate failureDel;
	
	public MetricsService(MetricAction action) {
        setGateway(Configuration.GATEWAY);
        setEndPoint(string.Empty);
        useParser = false;
        addField("application",Configuration.AppName);
        addField("version",Configuration.AppVersion);
        addField("platform",Application.platform.ToString());
		addField("osversion",SystemInfo.operatingSystem);
        addField("hardware",iPhoneSettings.name);
        addField("machine",iPhoneSettings.model);
        addField("lang","en");
        addField("deviceid",iPhoneSettings.uniqueIdentifier);
        addField("action",action.ToString());
    }

	/// <summary>
	/// Store the delegates before calling send, because Complete and Error invoke them without a
	/// null check.
	/// </summary>
	public void Request(MetricsServiceSuccessDelegate sDel, MetricsServiceFailureDelegate fDel){
		successDel = sDel;
		failureDel = fDel;
		send();
	}
	
	override internal void Complete() {
		Debugger.Log("Metrics Complete");
		Configuration.DebugLogString += "Metrics Complete\n";
		successDel();
	}
	
	override internal void Error() {
		Debugger.Log("Metrics ERROR!");
		Configuration.DebugLogString += "Metrics ERROR!\n";
		failureDel();
	}
}
