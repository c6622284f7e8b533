// Stand-in for the Unity player: builds the scene of a start class, runs frames in real time at
// 60 fps and takes commands on standard input:
//   tap X Y | down X Y | move X Y | up X Y   mouse, in screen pixels from the bottom-left corner
//   key NAME | text STRING                    a key (KeyCode or Unity key name) or typed text
//   touch ID down|move|up X Y [ID down|move|up X Y]...
//                                             fingers, all in one frame
//   ui FIELD VALUE | ui FIELD click | ui FIELD submit
//                                             a uGUI control held by a public field of the start
//                                             component (engine scenes are not written): an
//                                             InputField's text, a Slider's value, a Toggle's on|off,
//                                             a Button's click, an InputField's end of edit
//   wait SECONDS | pause | resume | dump | quit
// Usage: UnityPlayer <StartClass> [--data DIR] [--screen WxH] [--pref KEY=VALUE]...
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;

static class Program
{
	static UnityEngine.MonoBehaviour s_start;

	static int Main(string[] args)
	{
		if (args.Length == 0 || args[0].StartsWith("--"))
		{
			System.Console.Error.WriteLine("usage: UnityPlayer <StartClass> [--data DIR] [--screen WxH] [--pref KEY=VALUE]...");
			return 2;
		}
		string startName = args[0];
		System.Collections.Generic.List<string> prefs = new System.Collections.Generic.List<string>();
		for (int i = 1; i < args.Length; i++)
		{
			string value = i + 1 < args.Length ? args[i + 1] : null;
			switch (args[i])
			{
				case "--data": Application.persistentDataPath = value; i++; break;
				case "--screen":
					string[] wh = value.Split('x');
					Screen.width = int.Parse(wh[0], CultureInfo.InvariantCulture);
					Screen.height = int.Parse(wh[1], CultureInfo.InvariantCulture);
					i++;
					break;
				case "--pref": prefs.Add(value); i++; break;
				default:
					System.Console.Error.WriteLine("unknown option " + args[i]);
					return 2;
			}
		}

		foreach (string pref in prefs)
		{
			int eq = pref.IndexOf('=');
			PlayerPrefs.SetString(pref.Substring(0, eq), pref.Substring(eq + 1));
		}

		Type start = Assembly.Load("Assembly-CSharp").GetTypes()
			.FirstOrDefault(t => (t.Name == startName || t.FullName == startName) && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract);
		if (start == null)
		{
			System.Console.Error.WriteLine("start class '" + startName + "' is not in the build");
			return 2;
		}

		s_start = PlayerLoop.Load(start);

		BlockingCollection<string> commands = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = System.Console.In.ReadLine()) != null) commands.Add(line);
		}) { IsBackground = true };
		reader.Start();

		const double frame = 1.0 / 60.0;
		Stopwatch clock = Stopwatch.StartNew();
		double last = 0.0, waitUntil = 0.0;
		bool paused = false;
		while (!PlayerLoop.quitRequested)
		{
			string command;
			while (clock.Elapsed.TotalSeconds >= waitUntil && !Input.pending && commands.TryTake(out command))
			{
				if (!Execute(command.Trim(), ref paused, ref waitUntil, clock.Elapsed.TotalSeconds)) { PlayerLoop.Quit(); return 0; }
			}
			double now = clock.Elapsed.TotalSeconds;
			if (!paused) PlayerLoop.Step((float)Math.Min(now - last, 0.333));
			last = now;
			double sleep = frame - (clock.Elapsed.TotalSeconds - now);
			if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
		}
		PlayerLoop.Quit();
		return 0;
	}

	/// Runs one command; false on quit.
	static bool Execute(string command, ref bool paused, ref double waitUntil, double now)
	{
		if (command.Length == 0) return true;
		string[] p = command.Split(new[] { ' ' }, 2);
		string rest = p.Length > 1 ? p[1] : "";
		string[] xy = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (p[0])
			{
				case "tap": Input.PostMouseDown(F(xy[0]), F(xy[1])); Input.PostMouseUp(F(xy[0]), F(xy[1])); break;
				case "down": Input.PostMouseDown(F(xy[0]), F(xy[1])); break;
				case "move": Input.PostMouseMove(F(xy[0]), F(xy[1])); break;
				case "up": Input.PostMouseUp(F(xy[0]), F(xy[1])); break;
				case "key": Input.PostKey(Input.ParseKey(rest.Trim())); break;
				case "text": Input.PostText(rest); break;
				case "wait": waitUntil = now + double.Parse(rest, CultureInfo.InvariantCulture); break;
				case "pause": paused = true; PlayerLoop.Broadcast("OnApplicationPause", true); break;
				case "resume": paused = false; PlayerLoop.Broadcast("OnApplicationPause", false); break;
				case "dump": System.Console.Write(PlayerLoop.Dump()); System.Console.WriteLine("-- end of dump"); System.Console.Out.Flush(); break;
				case "touch": Touches(xy); break;
				case "ui": Ui(xy[0], rest.Substring(rest.IndexOf(' ') + 1)); break;
				case "quit": return false;
				default: System.Console.Error.WriteLine("unknown command: " + command); break;
			}
		}
		catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException || ex is ArgumentException)
		{
			System.Console.Error.WriteLine("bad command: " + command);
		}
		return true;
	}

	static void Touches(string[] a)
	{
		Touch[] changes = new Touch[a.Length / 4];
		for (int i = 0; i < changes.Length; i++)
		{
			TouchPhase phase = a[i * 4 + 1] == "down" ? TouchPhase.Began : a[i * 4 + 1] == "up" ? TouchPhase.Ended : TouchPhase.Moved;
			changes[i] = new Touch { fingerId = int.Parse(a[i * 4], CultureInfo.InvariantCulture), phase = phase, position = new Vector2(F(a[i * 4 + 2]), F(a[i * 4 + 3])) };
		}
		Input.PostTouches(changes);
	}

	static void Ui(string field, string value)
	{
		System.Reflection.FieldInfo f = s_start.GetType().GetField(field);
		if (f == null) throw new ArgumentException(field);
		object control = f.GetValue(s_start);
		if (control is UnityEngine.UI.Button && value == "click") ((UnityEngine.UI.Button)control).onClick.Invoke();
		else if (control is UnityEngine.UI.InputField && value == "submit") ((UnityEngine.UI.InputField)control).onEndEdit.Invoke(((UnityEngine.UI.InputField)control).text);
		else if (control is UnityEngine.UI.InputField) ((UnityEngine.UI.InputField)control).text = value;
		else if (control is UnityEngine.UI.Slider) ((UnityEngine.UI.Slider)control).value = F(value);
		else if (control is UnityEngine.UI.Toggle) ((UnityEngine.UI.Toggle)control).isOn = value == "on" || value == "true";
		else throw new ArgumentException(field);
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
