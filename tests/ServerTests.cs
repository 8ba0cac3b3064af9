/*
 * Drives the game-over Facebook submit and the metrics request, first against the test server and
 * then with Configuration.GATEWAY pointed at DeadGateway.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ServerTests : GameTest
{
	[Fact]
	public void FacebookGetsTheTemplateAndGivesTheUiBack()
	{
		Play();
		GameOver();
		Click("submitFacebook");
		Run(0.1f);
		// Within 0.1 s the loading text and any alert are gone, and the button works again.
		Assert.False(Shows("Loading...") || Shows("OK"));
		Assert.True(Find("submitFacebook").Enabled);
	}

	[Fact]
	public void FacebookWithNoServerShowsTheAlertAndTheUiComesBackAfterIt()
	{
		// With no server, an alert appears and the menu button stays disabled until OK is clicked;
		// then name editing accepts typing.
		Configuration.GATEWAY = DeadGateway;
		Play();
		GameOver();
		Click("submitFacebook");
		Run(0.1f);
		Assert.True(Shows("oops! No internet connection. Please try again later."));
		Assert.False(Shows("Loading...") || Find("bt_go_menu").Enabled);
		Click("OK");
		Click("bt_editname");
		Assert.True(EngineHost.Type("Zed"));
	}

	[Fact]
	public void MetricsReachTheServerWithTheActionAndDevice()
	{
		bool done = false, failed = false;
		new MetricsService(MetricAction.StartApp).Request(delegate { done = true; }, delegate { failed = true; });
		Run(0.1f);
		Assert.True(done && !failed);
		// Server.Metrics holds the posted forms, and the last one must carry the action, device
		// and app name.
		System.Collections.Specialized.NameValueCollection posted = Server.Metrics.Last();
		Assert.Equal("StartApp", posted["action"]);
		Assert.Equal(Configuration.DeviceId, posted["deviceid"]);
		Assert.Equal(Configuration.AppName, posted["application"]);

		Configuration.GATEWAY = DeadGateway;
		done = false;
		new MetricsService(MetricAction.CloseApp).Request(delegate { done = true; }, delegate { failed = true; });
		Run(0.1f);
		// On a dead gateway only the failure callback runs.
		Assert.True(failed && !done);
	}
}
