// The tests' helpers: one server stand-in for the run, on a free loopback port, and a fresh game
// for each test: the seed data, empty prefs, the static state of a new start, the scene loaded.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One instance serves the whole "game" collection through ICollectionFixture, so a single server
/// runs for every test in the collection. The server is disposed after the last test.
/// </summary>
public class ServerFixture : IDisposable {
	/// <summary>
	/// GetTempFileName creates an empty file, so the constructor deletes it and the server starts
	/// with no file at this path; Play later reads what the server wrote there as the seed.
	/// </summary>
	public static string data = Path.GetTempFileName();
	WebApplication app;

	public ServerFixture() {
		File.Delete(data);
		app = GameServer.start(new string[] { "--urls", "http://127.0.0.1:0", "--data", data });
		// Port 0 lets the system choose a free port, so the real address is known only after start
		// and is read back from the server's address feature.
		Play.proxy = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
		Scenes.register();
	}

	public void Dispose() {
		// Blocks until the server stops, so deleting the data file afterwards doesn't race with
		// it.
		app.StopAsync().Wait();
		File.Delete(data);
	}
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<ServerFixture> {
}

[Collection("game")]
public class Play {
	public static string proxy;
	static string seed;

	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every test. seed is static
	/// and read only once, on the first test, so later tests get back the data as the server first
	/// wrote it.
	/// </summary>
	public Play() {
		seed = seed ?? File.ReadAllText(ServerFixture.data);
		File.WriteAllText(ServerFixture.data + ".test", seed);
		// Writing a side file and then moving it over the data file replaces it by a rename
		// instead of rewriting the file the running server reads.
		File.Move(ServerFixture.data + ".test", ServerFixture.data, true);
		// Statics outlive the test instance, so each value an earlier test may have changed is set
		// back here.
		WWW.useProxy(proxy);
		PlayerPrefs.file = null;
		Application.quitted = false;
		AudioListener.volume = 1f;
		Screen.width = 1280;
		Screen.height = 720;
		Screen.dpi = 160;
		Scenes.scaling = UIRoot.Scaling.Flexible;
		loginScript.canSendLogin = true;
		User.LOADED_USER = false;
		User.lastPMLoaded = null;
		User.RUNNING_ID = 0;
		User.RUNNING_PASS = null;
		_GLOBAL.CURRENT_SERVER = "RO";
		_GLOBAL.server = "ro";
		_GLOBAL._lang = null;
		_GLOBAL.receivedDailyPrize = 0;
		_GLOBAL.old_version_warning = false;
		_GLOBAL.chatChannel = 0;
		_GLOBAL.tutorial = 0;
		mapController.checkAuto = false;
		backButton.source = "main";
		CultureInfo.DefaultThreadCurrentCulture = null;
	}

	public static void load(string scene) {
		SceneManager.LoadSceneAsync(scene);
		// The two frames give the asynchronous load time to finish before the caller looks at the
		// scene.
		Engine.frame();
		Engine.frame();
	}

	// Runs the player's commands, a frame after each.
	public static void run(params string[] commands) {
		foreach (string command in commands) {
			Program.run(command);
			Engine.frame();
		}
	}

	public static void until(Func<bool> done, float seconds = 5) {
		// Fails the test if done hasn't become true within the given seconds.
		Assert.True(Engine.runUntil(done, seconds));
	}

	public static void frames(float seconds) {
		// The condition is never true, so this just runs frames for the whole time and ignores the
		// result.
		Engine.runUntil(() => false, seconds);
	}

	// What the action prints on standard output and standard error.
	public static string printed(Action act) {
		// Both streams go to one writer, so their output keeps its order; finally restores them
		// even when act throws, and the exception then propagates.
		TextWriter stdout = Console.Out, stderr = Console.Error;
		StringWriter s = new StringWriter();
		Console.SetOut(s);
		Console.SetError(s);
		try {
			act();
		} finally {
			Console.SetOut(stdout);
			Console.SetError(stderr);
		}
		return s.ToString();
	}

	public static T find<T>() where T : UnityEngine.Object {
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	public static GameObject go(string name) {
		return GameObject.Find(name);
	}

	public static bool shown(string name) {
		// Throws if no object has that name or it has no UITweener; Forward direction is read as
		// shown.
		return go(name).GetComponent<UITweener>().direction == AnimationOrTween.Direction.Forward;
	}

	// The login screen's message.
	public static string message() {
		return find<newLoginMsg>().loginMessage.transform.Find("Text").GetComponent<Text>().text;
	}

	public static string popup() {
		return go("PopupText").GetComponent<UILabel>().text;
	}

	// Changes the server's data file as a person would while it runs.
	public static void edit(Action<XElement> change) {
		XDocument doc = XDocument.Load(ServerFixture.data);
		change(doc.Root);
		doc.Save(ServerFixture.data + ".test");
		File.Move(ServerFixture.data + ".test", ServerFixture.data, true);
	}

	public static XElement server(XElement root, string name) {
		// First throws if no server element has that name.
		return root.Elements("server").First(s => (string)s.Attribute("name") == name);
	}

	public static XElement player(XElement root, string server, string username) {
		return Play.server(root, server).Elements("player").First(p => (string)p.Element("user_details").Element("username") == username);
	}

	public static void login(string username, string password, string flag = "ro") {
		// Reset here too, so a second login within one test starts from the same flags as a fresh
		// test.
		loginScript.canSendLogin = true;
		User.LOADED_USER = false;
		load("LoginPanel");
		// Each command runs through Program.run with a frame after it, in this order, ending with
		// the login itself.
		run("languageSelect.selectLanguage " + flag, "username = " + username, "password = " + password, "acceptToS = true", "loginScript.loginLogic");
	}

	// Logs in as a player does and waits for the game scene to hold the player.
	public static User enterGame(string username = "trucker1", string password = "secret1", string flag = "ro") {
		login(username, password, flag);
		// The null-conditional makes a missing company label count as not done yet rather than
		// throw.
		until(() => SceneManager.GetActiveScene().name == "Game" && User.LOADED_USER && go("CompanyName")?.GetComponent<UILabel>().text == User.companyName);
		return find<User>();
	}
}
