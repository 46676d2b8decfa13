using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The program as the README starts it, on a save folder of its own: commands in, printed lines out.
/// Any exception a script throws fails the test.
/// </summary>
public sealed class TestGame : IDisposable
{
	public readonly string SaveFolder;
	readonly bool online;
	readonly float clockSkew;
	StringWriter output;
	Host host;

	public TestGame(string scene = "MainMenu", bool online = false, string saveFolder = null, int proxyPort = 9, float clockSkew = 0)
	{
		// No request leaves this machine: the web stand-in goes through a proxy here (a closed port
		// unless a test serves one).
		System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("http://127.0.0.1:" + proxyPort);
		this.online = online;
		this.clockSkew = clockSkew;
		SaveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Start(scene);
	}

	/// <summary>Starts the program again on the same save folder.</summary>
	public void Start(string scene)
	{
		output = new StringWriter();
		host = new Host(new HostOptions { SaveFolder = SaveFolder, Online = online, Seed = 7, FirstScene = scene, ClockSkew = clockSkew }, output);
		host.Start();
		CheckErrors();
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public string Do(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		foreach (var c in commands) host.Execute(c);
		CheckErrors();
		return output.ToString();
	}

	static void CheckErrors()
	{
		var errors = Engine.Errors.ToList();
		Engine.Errors.Clear();
		Assert.True(errors.Count == 0, string.Join("\n", errors));
	}

	/// <summary>The line "name: value" that show prints for an object.</summary>
	public string Shown(string name) =>
		Do("show").Split('\n').Select(l => l.TrimEnd('\r')).FirstOrDefault(l => l.StartsWith(name + ": "))?.Substring(name.Length + 2);

	/// <summary>Opens a level through the developer scene (every level below it passed) and closes its tip.</summary>
	public void PlayLevel(int level)
	{
		Do($"load DevMode{level:000}");
		if (Active("TipPanel") != null) Do("wait 4.1", "click TipPanel");
	}

	/// <summary>Hits every target and waits for the success window.</summary>
	public string PassLevel()
	{
		string played = Do("shoot", "shoot", "shoot", "wait 4");
		Assert.DoesNotContain("error", played);
		return played;
	}

	/// <summary>Puts the crosshair on a point, as the sights' tracks would.</summary>
	public static void AimAt(Vector3 point)
	{
		var sights = SightsMove.Instance;
		sights.horizSight.position = new Vector3(point.x, sights.horizSight.position.y, -0.1f);
		sights.vertSight.position = new Vector3(sights.vertSight.position.x, point.y, -0.1f);
	}

	/// <summary>A shot with the crosshair off every target; the fail window is up after it.</summary>
	public void Miss()
	{
		AimAt(new Vector3(3.5f, -3.5f));
		PlayManager.Instance.makeShot();
		Do("wait 1.5");
	}

	public static GameObject Active(string name) => Engine.SceneObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

	public void Dispose()
	{
		Engine.Reset();
		try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
	}
}
