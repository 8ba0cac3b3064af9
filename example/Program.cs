// The host's part of the example: starts the game-server stand-in, registers the scenes, loads
// "MainMenu" and plays the commands read from standard input, one a line, printing the screen after
// each half second of frames. Add --device to play on the device stand-ins.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	private const string Usage = "commands: click NAME | click X Y | key Escape|Menu [SECONDS] | type TEXT | hit Fire|Ditch | drag DY | earn N | focus off|on | wait SECONDS | quit";

	public static void Main(string[] args)
	{
		GameServer server = new GameServer().Start();
		// Set before any service is built, since each service reads Configuration.GATEWAY in its
		// constructor.
		Configuration.GATEWAY = server.Url;
		// Started before the banner below, which asks Configuration.isDevice() which mode it runs
		// in.
		if (Array.IndexOf(args, "--device") >= 0) DeviceStandIn.Start();
		Console.WriteLine("game server stand-in at " + server.Url + (Configuration.isDevice() ? ", on the device stand-ins" : ", off a device"));
		Console.WriteLine(Usage);
		Scenes.Register();
		EngineHost.LoadLevel("MainMenu");
		Show(0.5f);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			Console.WriteLine("> " + line);
			// Splits only once, so the rest keeps its spaces, as "type TEXT" needs.
			string[] words = line.Split(' ', 2);
			string rest = words.Length > 1 ? words[1] : "";
			// Every command runs half a second of frames after it; "wait" sets its own length.
			float seconds = 0.5f;
			switch (words[0])
			{
			case "click":
				string[] xy = rest.Split(' ');
				float x, y;
				// Two numbers make a point; anything else is taken as a button name. The invariant
				// culture makes "0.5" parse alike on every locale.
				if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) EngineHost.Click(x, y);
				else if (!EngineHost.Click(rest)) { Console.WriteLine("no button \"" + rest + "\" on the screen"); continue; }
				break;
			case "key":
				string[] keyWords = rest.Split(' ');
				KeyCode key;
				if (!Enum.TryParse(keyWords[0], out key)) { Console.WriteLine("keys: Escape, Menu"); continue; }
				EngineHost.HoldKey(key, true);
				// The key is held for the given seconds, or one frame without them, and released
				// after.
				if (keyWords.Length > 1) EngineHost.RunSeconds(float.Parse(keyWords[1], CultureInfo.InvariantCulture));
				else EngineHost.Frame();
				EngineHost.HoldKey(key, false);
				break;
			case "type":
				if (!EngineHost.Type(rest)) { Console.WriteLine("no keyboard is open"); continue; }
				break;
			case "hit":
				if (GameObject.Find("Pig") == null) { Console.WriteLine("no pig in this scene"); continue; }
				EngineHost.Trigger("Pig", rest);
				break;
			case "drag":
				EngineHost.Drag(float.Parse(rest, CultureInfo.InvariantCulture));
				break;
			case "earn":
				if (!Configuration.isDevice()) { Console.WriteLine("the offer service runs on a device only (--device)"); continue; }
				OfferServiceStandIn.earn(int.Parse(rest));
				break;
			case "focus":
				EngineHost.Focus(rest == "on");
				break;
			case "wait":
				seconds = float.Parse(rest, CultureInfo.InvariantCulture);
				break;
			case "quit":
				EngineHost.Quit();
				server.Stop();
				return;
			default:
				Console.WriteLine(Usage);
				continue;
			}
			Show(seconds);
		}
		server.Stop();
	}

	private static void Show(float seconds)
	{
		EngineHost.RunSeconds(seconds);
		// The state is added only in "Main", the one scene with a GameManager and a ScoreManager.
		string state = EngineHost.LoadedLevel == "Main" ? " (game state " + GameManager.GameState + ", score " + ScoreManager.Instance.currentScore + ", hearts " + TapJoy.getInstance().totalHearts + ")" : "";
		// The state goes after the screen's title line, the one ending in " ===".
		Console.Write(EngineHost.ScreenText().Replace(" ===\n", " ===" + state + "\n"));
	}
}
