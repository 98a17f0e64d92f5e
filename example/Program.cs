// The host's part: the settings, the frame loop, and the commands read from standard input.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
	static float waitUntil;

	// Settings, from the environment: GAME_SERVER (the server stand-in, default
	// http://127.0.0.1:5080), PLAYER_PREFS (the PlayerPrefs file, default playerprefs.json), SCREEN
	// (WIDTHxHEIGHTxDPI, default 1280x720x160), SCALING (the Game scene's UIRoot.Scaling, default
	// Flexible) and CURRENT_SERVER (the build's, RO by default).
	public static void Main() {
		string setting(string name, string fallback) {
			return Environment.GetEnvironmentVariable(name) ?? fallback;
		}
		string[] screen = setting("SCREEN", "1280x720x160").Split('x');
		Screen.width = int.Parse(screen[0]);
		Screen.height = int.Parse(screen[1]);
		Screen.dpi = float.Parse(screen[2], CultureInfo.InvariantCulture);
		Scenes.scaling = Enum.Parse<UIRoot.Scaling>(setting("SCALING", "Flexible"));
		_GLOBAL.CURRENT_SERVER = setting("CURRENT_SERVER", "RO");
		WWW.useProxy(setting("GAME_SERVER", "http://127.0.0.1:5080"));
		PlayerPrefs.file = setting("PLAYER_PREFS", "playerprefs.json");
		Scenes.register();
		SceneManager.LoadSceneAsync("LoginPanel");

		BlockingCollection<string> input = new BlockingCollection<string>();
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) {
				input.Add(line);
			}
			input.CompleteAdding();
		}) { IsBackground = true }.Start();

		while (!Application.quitted) {
			Engine.frame();
			Thread.Sleep(10);
			if (Time.time < waitUntil) {
				continue;
			}
			if (input.TryTake(out string command)) {
				run(command);
			} else if (input.IsCompleted) {
				break;
			}
		}
	}

	// Carries out one command: <object>.<method> [argument], click <object>, <object> = <text>,
	// key <KeyCode>, wait <seconds> or show.
	public static void run(string line) {
		line = line.Trim();
		Match call = Regex.Match(line, @"^(.+?)\.(\w+)(?: (.+))?$");
		if (line == "show") {
			Console.Write(show());
		} else if (line.StartsWith("wait ")) {
			waitUntil = Time.time + float.Parse(line.Substring(5), CultureInfo.InvariantCulture);
		} else if (line.StartsWith("key ")) {
			Input.press(Enum.Parse<KeyCode>(line.Substring(4)));
		} else if (line.StartsWith("click ")) {
			foreach (EventDelegate d in find(line.Substring(6))?.GetComponent<UIButton>().onClick.ToArray() ?? new EventDelegate[0]) {
				d.Execute();
			}
		} else if (line.Contains(" = ")) {
			type(find(line.Substring(0, line.IndexOf(" = "))), line.Substring(line.IndexOf(" = ") + 3));
		} else if (call.Success) {
			GameObject target = find(call.Groups[1].Value);
			target?.SendMessage(call.Groups[2].Value, call.Groups[3].Success ? argument(target, call.Groups[2].Value, call.Groups[3].Value) : null);
		} else if (line != "") {
			Console.Error.WriteLine("unknown command: " + line);
		}
	}

	static GameObject find(string name) {
		GameObject g = GameObject.Find(name);
		if (g == null) {
			Console.Error.WriteLine("no active object named " + name);
		}
		return g;
	}

	// The argument as the method's parameter takes it: a GameObject by name, an int, a float, or the
	// text.
	static object argument(GameObject target, string method, string text) {
		Type type = target.GetComponents<MonoBehaviour>()
			.SelectMany(m => m.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			.FirstOrDefault(m => m.Name == method && m.GetParameters().Length > 0)?.GetParameters()[0].ParameterType;
		if (type == typeof(GameObject)) {
			return find(text);
		}
		if (type == typeof(float)) {
			return float.Parse(text, CultureInfo.InvariantCulture);
		}
		return type == typeof(int) ? int.Parse(text) : text;
	}

	static void type(GameObject target, string text) {
		if (target == null) {
			return;
		}
		if (target.GetComponent<InputField>() != null) {
			target.GetComponent<InputField>().text = text;
		} else if (target.GetComponent<UIInput>() != null) {
			target.GetComponent<UIInput>().value = text;
		} else if (target.GetComponent<Toggle>() != null) {
			target.GetComponent<Toggle>().isOn = bool.Parse(text);
		}
	}

	// Each active object's path and text, and the tweens shown.
	public static string show() {
		StringBuilder s = new StringBuilder();
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) {
			string path = t.name;
			for (Transform p = t.parent; p != null; p = p.parent) {
				path = p.name + "/" + path;
			}
			string text = t.GetComponent<Text>()?.text ?? t.GetComponent<InputField>()?.text ?? t.GetComponent<UILabel>()?.text ?? t.GetComponent<UIInput>()?.value;
			if (text != null) {
				s.AppendLine(path + ": " + text);
			}
			if (t.GetComponent<UITweener>()?.direction == AnimationOrTween.Direction.Forward) {
				s.AppendLine(path + " [shown]");
			}
		}
		return s.ToString();
	}
}
