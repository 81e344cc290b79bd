using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using AllGamesBase;
using MagazineServer;
using UnityEngine;
using Xunit;

// The scripts keep their state in statics: one test at a time, each from a fresh load.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the web API replacement on a free loopback port and the app from src/ through the engine
/// stand-in, past the splash; a test then acts as a user: clicks, types and reads what is shown.
/// </summary>
public abstract class AppTest : IDisposable
{
	// The scripts' statics as the app starts with them.
	static readonly Dictionary<FieldInfo, object> launchStatics = typeof(ConfigStatics).Assembly.GetTypes()
		.SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(field => !field.IsLiteral && !field.IsInitOnly).ToDictionary(field => field, field => field.GetValue(null));

	protected readonly Server server = new Server();
	protected readonly StringWriter printed = new StringWriter(), logged = new StringWriter();
	readonly TextWriter console = Console.Out, errors = Console.Error;
	readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

	protected AppTest()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server.Start(port);
		Console.SetOut(printed);
		Console.SetError(logged);
		Launch("http://127.0.0.1:" + port + "/emazineapi.php?");
	}

	public void Dispose()
	{
		server.Stop();
		Console.SetOut(console);
		Console.SetError(errors);
		File.Delete(prefs);
	}

	/// <summary>
	/// A new start of the app: the statics as at launch, the saved PlayerPrefs kept.
	/// </summary>
	protected void Launch(string serverIP = null, float seconds = 1.2f)
	{
		serverIP = serverIP ?? ConfigStatics.ServerIP;
		foreach (KeyValuePair<FieldInfo, object> field in launchStatics)
			field.Key.SetValue(null, field.Value);
		ConfigStatics.ServerIP = serverIP;
		Host.PlayerPrefsFile = prefs;
		Host.Load(MainScene.Build);
		Host.Wait(seconds);
	}

	protected static ScriptsHolder Scripts { get { return ConfigStatics.scriptHolder; } }

	protected static string Screen { get { return SceneManager.currentScreen.screen_name; } }

	/// <summary>
	/// The message box's text while it is shown, else null.
	/// </summary>
	protected static string Message
	{
		get { return ConfigStatics.sceneScript.messageBoxParent.activeSelf ? ConfigStatics.sceneScript.textBoxes[0].text_mesh.text : null; }
	}

	protected static void Click(string target)
	{
		Host.Click(target);
		Host.Step(10);
	}

	protected static void Type(string target, string text)
	{
		Host.Type(target, text);
	}

	/// <summary>
	/// A reader with an account on the server, logged in through the login screen.
	/// </summary>
	protected UserData LogIn()
	{
		UserData user = new UserData { user_id = "1", emailid = "asha@example.in", password = "longpassword", fullname = "Asha Mehta",
			firmname = "Asha Prints", state_id = "2", city_id = "202", pincode = "411001" };
		server.users.Add(user);
		Click("Login");
		Type("LoginEmail", user.emailid);
		Type("LoginPassword", user.password);
		Click("LoginSubmit");
		Assert.Equal("home", Screen);
		return user;
	}

	/// <summary>
	/// Opens the newest issue (9 pages, sent 4 at a time), its second batch, and the page named.
	/// </summary>
	protected static void OpenPage(string page)
	{
		Click("IssueRow(Clone)");
		Click("DownloadMore(Clone)");
		Click(page);
		Assert.Equal("page", Screen);
	}
}
