// Stand-in for the game server, on loopback only: keeps submitted scores in memory with their time
// and answers the daily, weekly and all-time lists from them, highest first; builds the Facebook
// template from the posted score; records metrics posts (the gateway root).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public class GameServer
{
	private class Score { public string name, deviceid; public int score; public DateTime time; }

	public string Url;
	public readonly List<NameValueCollection> Metrics = new List<NameValueCollection>();
	private readonly List<Score> scores = new List<Score>();
	private HttpListener listener;

	/// <summary>Listens on 127.0.0.1 at a free port; Url ends in "/".</summary>
	public GameServer Start()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint) probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port + "/";
		listener = new HttpListener();
		listener.Prefixes.Add(Url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
		return this;
	}

	public void Stop() { listener.Close(); }

	private void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
			string answer;
			try
			{
				lock (scores) answer = Answer(context.Request.Url.AbsolutePath, form);
				context.Response.StatusCode = answer == null ? 404 : 200;
			}
			catch (Exception e) { answer = e.Message; context.Response.StatusCode = 400; }
			byte[] body = Encoding.UTF8.GetBytes(answer ?? "not found");
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	private string Answer(string path, NameValueCollection form)
	{
		switch (path)
		{
		case "/":
			Metrics.Add(form);
			return "ok";
		case "/submit":
			scores.Add(new Score { name = form["name"], score = int.Parse(form["score"]), deviceid = form["deviceid"], time = DateTime.UtcNow });
			return "ok";
		case "/scores":
			TimeSpan window = form["type"] == "daily" ? TimeSpan.FromDays(1) : form["type"] == "weekly" ? TimeSpan.FromDays(7) : TimeSpan.MaxValue;
			DateTime now = DateTime.UtcNow;
			return JsonSerializer.Serialize(scores.Where(s => now - s.time <= window).OrderByDescending(s => s.score).Take(100)
				.Select(s => new Dictionary<string, object> { { "name", s.name }, { "score", s.score }, { "country", "" } }));
		case "/fbtemplate":
			return JsonSerializer.Serialize(new Dictionary<string, string> {
				{ "name", "Jumpy the pig" },
				{ "caption", "I just scored " + int.Parse(form["score"]) + " points!" },
				{ "description", "Think you can beat it?" } });
		}
		return null;
	}
}
