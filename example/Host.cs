using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HostOptions
{
	public string SaveFolder = Path.Combine(Path.GetTempPath(), "game-save");
	public bool Online;
	public int? Seed;
	public string FirstScene = "Intro";
	/// <summary>Seconds added to the game's clock every frame, as a speed-hack tool does on a device.</summary>
	public float ClockSkew;
}

/// <summary>
/// Runs the engine stand-in with the host's scenes and carries out the player's commands (README).
/// </summary>
public class Host
{
	readonly HostOptions options;
	readonly TextWriter output;

	public Host(HostOptions options, TextWriter output)
	{
		this.options = options;
		this.output = output;
	}

	public bool Quit => Engine.QuitRequested;

	public void Start()
	{
		Engine.Reset();
		Engine.GameClockSkew = options.ClockSkew;
		Directory.CreateDirectory(options.SaveFolder);
		Application.persistentDataPath = options.SaveFolder;
		Application.internetReachability = options.Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		if (options.Seed.HasValue) UnityEngine.Random.Seed(options.Seed.Value);
		Engine.SceneBuilder = Scenes.Build;
		Engine.LoadScene(options.FirstScene);
		Engine.Step();
		Flush();
	}

	public void Execute(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#")) return;
		var parts = line.Split(' ', 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		int loads = Engine.SceneLoads;
		try
		{
			switch (parts[0])
			{
				case "wait": Engine.Run(Number(arg)); break;
				case "tap": Input.PressMouse(); Engine.Step(); break;
				case "back": Input.PressEscape(); Engine.Step(); break;
				case "shoot": Shoot(); break;
				case "click": Click(arg); break;
				case "call": Call(arg); break;
				case "type": TypeText(arg); break;
				case "press": Press(arg); break;
				case "scroll": Scroll(arg); break;
				case "background": Engine.Background(Number(arg)); Engine.Step(); break;
				case "load": Application.LoadLevel(arg); Engine.Step(); break;
				case "show": Show(); break;
				case "where": Where(arg); break;
				case "quit": Application.Quit(); break;
				default: output.WriteLine("unknown command: " + parts[0]); break;
			}
		}
		catch (HostException e) { output.WriteLine("error: " + e.Message); }
		// A scene loaded by the command gets its first frame (its scripts' Start), as the engine
		// runs before it draws that scene.
		if (Engine.SceneLoads != loads && !Quit) Engine.Step();
		Flush();
	}

	class HostException : Exception { public HostException(string m) : base(m) { } }

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	void Flush()
	{
		foreach (var entry in EventLog.Drain()) output.WriteLine("* " + entry);
	}

	static GameObject Active(string name) =>
		Engine.SceneObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy)
		?? throw new HostException("no active object " + name);

	void Click(string name)
	{
		var button = Engine.SceneObjects.Where(g => g.name == name && g.activeInHierarchy)
			.Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null)
			?? throw new HostException("no active button " + name);
		button.Press();
		Engine.Step();
	}

	void TypeText(string arg)
	{
		var parts = arg.Split(' ', 2);
		var field = Active(parts[0]).GetComponent<InputField>() ?? throw new HostException("no input field " + parts[0]);
		field.Submit(parts.Length > 1 ? parts[1] : "");
		Engine.Step();
	}

	void Press(string arg)
	{
		var parts = arg.Split(' ');
		var go = Active(parts[0]);
		var down = go.GetComponentsInChildren<MonoBehaviour>().OfType<IPointerDownHandler>().ToList();
		var up = go.GetComponentsInChildren<MonoBehaviour>().OfType<IPointerUpHandler>().ToList();
		foreach (var h in down) h.OnPointerDown(new PointerEventData());
		Engine.Run(Number(parts[1]));
		foreach (var h in up) h.OnPointerUp(new PointerEventData());
		Engine.Step();
	}

	/// <summary>Brings a data row of a list into view, as the player's drag would.</summary>
	void Scroll(string arg)
	{
		var parts = arg.Split(' ');
		var list = Active(parts[0]).GetComponent<EnhancedScroller>() ?? throw new HostException("no list " + parts[0]);
		list.JumpToDataIndex(int.Parse(parts[1]));
		Engine.Step();
	}

	void Call(string arg)
	{
		var parts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int dot = parts[0].LastIndexOf('.');
		if (dot < 0) throw new HostException("call Type.method [args]");
		string typeName = parts[0].Substring(0, dot), methodName = parts[0].Substring(dot + 1);
		var target = Engine.SceneObjects.Where(g => g.activeInHierarchy)
			.SelectMany(g => g.GetComponentsInChildren<Component>())
			.FirstOrDefault(c => c.GetType().Name == typeName)
			?? throw new HostException("no active " + typeName);
		var args = parts.Skip(1).ToArray();
		var method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length)
			?? throw new HostException("no public method " + methodName + " with " + args.Length + " arguments on " + typeName);
		var values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
		try { method.Invoke(target, values); }
		catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
		Engine.Step();
	}

	static object Convert(string s, Type type)
	{
		if (type == typeof(Color))
		{
			int rgb = int.Parse(s.TrimStart('#'), NumberStyles.HexNumber);
			return new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
		}
		if (type == typeof(string)) return s;
		return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Waits until the crosshair is over a target not yet hit, and still will be on the next frame
	/// as it moves, then taps: the player's eye.
	/// </summary>
	void Shoot()
	{
		Vector2? previous = null;
		for (int frame = 0; frame < 60 * 60; frame++)
		{
			var sights = SightsMove.Instance;
			if (sights == null) throw new HostException("no sights in this scene");
			var now = new Vector2(sights.getHorizPos(), sights.getVertPos());
			var next = previous.HasValue ? now + (now - previous.Value) : now;
			var target = TargetAt(now);
			if (target != null && TargetAt(next) == target && !PlayManager.Instance.gameIsStopped())
			{
				Input.PressMouse();
				Engine.Step();
				return;
			}
			previous = now;
			Engine.Step();
		}
		throw new HostException("the crosshair passed over no target in 60 s");
	}

	static ElemStatus TargetAt(Vector2 point)
	{
		var hit = Physics2D.Raycast(point, Vector2.zero);
		var elem = hit.collider != null ? hit.collider.GetComponent<ElemStatus>() : null;
		return elem != null && !elem.alreadyHit() ? elem : null;
	}

	void Show()
	{
		output.WriteLine("scene: " + Application.loadedLevelName);
		foreach (var go in Engine.SceneObjects.Where(g => g.activeInHierarchy).ToList())
		{
			foreach (var text in Engine.Components(go).OfType<Text>())
				output.WriteLine($"{go.name}: {text.text.Replace("\n", "\\n")}");
			foreach (var bar in Engine.Components(go).OfType<EnergyBar>())
				output.WriteLine($"{go.name}: bar {bar.valueCurrent}");
			foreach (var image in Engine.Components(go).OfType<Image>().Where(i => i.sprite != null))
				output.WriteLine($"{go.name}: [{image.sprite.name}]");
		}
		var crosshair = SightsMove.Instance != null ? new Vector2(SightsMove.Instance.getHorizPos(), SightsMove.Instance.getVertPos())
			: SightMoveHowToPlay.Instance != null ? new Vector2(SightMoveHowToPlay.Instance.getHorizPos(), SightMoveHowToPlay.Instance.getVertPos())
			: (Vector2?)null;
		if (crosshair.HasValue) output.WriteLine($"crosshair: ({crosshair.Value.x:F2}, {crosshair.Value.y:F2})");
		foreach (var elem in Engine.SceneObjects.Where(g => g.activeInHierarchy && g.tag == "AimElem").Select(g => g.GetComponent<ElemStatus>()).Where(e => e != null))
			output.WriteLine($"target {elem.name}: {elem.transform.position} {(elem.alreadyHit() ? "hit" : "not hit")}");
	}

	void Where(string name)
	{
		foreach (var go in Engine.SceneObjects.Where(g => g.name == name && g.activeInHierarchy))
			output.WriteLine($"{name}: {go.transform.position}");
	}
}
