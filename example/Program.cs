// The host: does the engine's part for the scripts, as Unity would. It builds each scene's objects in
// code, then reads steps, one a line, and runs frames between them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Each step runs one frame of this much unscaled time; Engine.Frame multiplies it by
	/// Time.timeScale, so frames during a briefing or pause move nothing.
	/// </summary>
	const float FrameSeconds = 0.1f;
	/// <summary>
	/// Maps each name to the object Build made for the current scene. A later Add with the same
	/// name replaces the entry. Build clears it on every scene load, and objects made by scripts
	/// never enter it.
	/// </summary>
	static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();

	public static void Main(string[] args)
	{
		// The first argument is the scene; the optional second is the level that a Loading scene
		// goes on to, else null.
		Run(args[0], args.Length > 1 ? args[1] : null, Console.In);
	}

	/// <summary>
	/// The order matters: Loading.leveltoLoad must be set before the Loading scene starts.
	/// Time.timeScale is static, and a briefing or pause can leave it at 0. BuildScene must be
	/// hooked before LoadLevel, because LoadLevel only records the name.
	/// </summary>
	public static void Run(string scene, string level, TextReader steps)
	{
		Loading.leveltoLoad = level;
		Time.timeScale = 1;
		Engine.BuildScene = Build;
		Application.LoadLevel(scene);
		// This zero-second frame carries out the load. The old scene's objects still get one
		// Start/Update pass with deltaTime 0, then they are removed, Build makes the new ones and
		// they get Awake. Their Start and first Update wait for the first step's frame.
		Engine.Frame(0, null);
		Play(steps);
	}

	/// <summary>
	/// Prints the state once, then runs each non-blank line as a step and prints the state after
	/// it. It keeps using whatever scene is loaded, so it can go on after Run.
	/// </summary>
	public static void Play(TextReader steps)
	{
		PrintState();
		for (string line; (line = steps.ReadLine()) != null;)
		{
			// Runs of spaces are allowed between words; tabs are not separators.
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			// Only ArgumentException, IndexOutOfRangeException and FormatException are reported
			// and skipped: an unknown step or name, a missing word or a bad number. A failed step
			// runs no frame. Any other exception, such as NullReferenceException from "tap Player"
			// (no GUITexture), ends the run.
			try
			{
				Step(words);
			}
			catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
			{
				Console.WriteLine("step not run: " + line + " (" + e.Message + ")");
			}
			PrintState();
		}
	}

	/// <summary>
	/// Each case only prepares the frame or acts directly. Every step, "show" and "health"
	/// included, then advances one FrameSeconds frame at the end.
	/// </summary>
	static void Step(string[] words)
	{
		Vector3? tap = null;
		switch (words[0])
		{
			case "tap":
				// Two numbers give a tap in screen pixels. One name taps the centre of that
				// GUITexture's rect, taken before the frame runs. For example, Shoot as built:
				// 0.85×1280=1088, 0.1×800=80, size 100×100, so the tap lands at (1138, 130).
				if (words.Length > 2)
					tap = new Vector3(Number(words[1]), Number(words[2]), 0);
				else
				{
					var rect = Named(words[1]).GetComponent<GUITexture>().GetScreenRect();
					tap = new Vector3(rect.x + rect.width / 2, rect.y + rect.height / 2, 0);
				}
				break;
			case "wait":
				// The loop runs round(n/0.1)−1 frames, and the step's own frame makes
				// round(n/0.1). "wait 0.5" gives 4+1=5 frames. "wait 0.1" and even "wait 0" still
				// give the one closing frame.
				for (int i = 1; i < Math.Round(Number(words[1]) / FrameSeconds); i++)
					Engine.Frame(FrameSeconds, null);
				break;
			case "send":
				Named(words[1]).SendMessage(words[2]);
				break;
			case "hit":
				var part = Named(words[1]);
				// Stands in for a bullet: OnHit is called with the object's own position and
				// collider and no bullet. An object without an AS_BulletHiter gives a
				// NullReferenceException, which Play does not catch.
				part.GetComponent<AS_BulletHiter>().OnHit(new RaycastHit { point = part.transform.position, collider = part.GetComponent<Collider>() }, null);
				break;
			case "kill":
				// The optional number is added to HeadshotBonus ("kill" alone adds 0). Then the
				// static TargetFinished count goes up by one, which GameManager compares against
				// LevelTarget.
				Named("GameManager").GetComponent<GameManager>().HeadshotBonus += words.Length > 1 ? int.Parse(words[1]) : 0;
				GameManager.TargetFinished++;
				break;
			case "health":
				Named(words[1]).GetComponent<Status>().Health = int.Parse(words[2]);
				break;
			case "show":
				// Prints the position and active state, and on/off for each renderer on the object
				// and its active children. The material name is empty when there is no renderer or
				// material. Enemy flags appear only when an Enemy is attached, tested through
				// Unity's bool conversion.
				var target = Named(words[1]);
				var enemy = target.GetComponent<Enemy>();
				Console.WriteLine(target.name + " at " + target.transform.position + (target.activeInHierarchy ? " active" : " inactive")
					+ ", renderers " + string.Join(" ", target.GetComponentsInChildren<Renderer>().Select(r => r.enabled ? "on" : "off"))
					+ ", material " + target.GetComponent<Renderer>()?.material?.name
					+ (enemy ? ", Alerted " + enemy.Alerted + ", Running " + enemy.Running : ""));
				break;
			default:
				throw new ArgumentException("unknown step");
		}
		// The tap is held only for this frame; Engine.Frame clears Input.tapped at its end.
		Engine.Frame(FrameSeconds, tap);
	}

	public static GameObject Named(string name)
	{
		// The Unity bool check rejects destroyed objects. A destroyed name, such as Bomber after
		// its delayed removal, is as unknown as one never built. An inactive object is still
		// returned.
		return built.TryGetValue(name, out var gameObject) && gameObject ? gameObject : throw new ArgumentException("unknown name " + name);
	}

	/// <summary>
	/// Invariant culture, so "0.5" parses the same under any system locale.
	/// </summary>
	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	// The scene, timeScale, the GUITextures shown, and the GUITexts shown with their text.
	static void PrintState()
	{
		// Lists only objects in built that are alive and active in the hierarchy, so clones made
		// by scripts never appear.
		var shown = built.Values.Where(g => g && g.activeInHierarchy).ToList();
		// Newlines in GUIText text are escaped so that each state stays on one output line.
		Console.WriteLine("[" + Application.loadedLevelName + "] timeScale " + Time.timeScale + " | "
			+ string.Join(" ", shown.Where(g => g.GetComponent<GUITexture>()?.enabled == true).Select(g => g.name)) + " | "
			+ string.Join(" ", shown.Select(g => g.GetComponent<GUIText>()).Where(t => t && t.enabled).Select(t => t.gameObject.name + "=\"" + t.text.Replace("\n", "\\n") + "\"")));
	}

	/// <summary>
	/// The position is set before parenting, and the parent setter moves nothing, so x, y and z are
	/// world coordinates.
	/// </summary>
	static GameObject Add(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
	{
		var gameObject = new GameObject(name);
		gameObject.transform.position = new Vector3(x, y, z);
		gameObject.transform.parent = parent?.transform;
		built[name] = gameObject;
		return gameObject;
	}

	// A GUITexture at a fraction of the screen; the scripts size most of them, the scene the rest.
	static GUITexture AddGui(string name, float x, float y, float width = 0, float height = 0)
	{
		// With a zero inset offset, the rect's lower-left corner sits exactly at the screen
		// fraction (x, y).
		var texture = Add(name, x, y).AddComponent<GUITexture>();
		texture.pixelInset = new Rect(0, 0, width, height);
		return texture;
	}

	/// <summary>
	/// Enemies stand at z 30. A runner gets a MoveTowards aimed 5 units further along x, disabled
	/// so that neither its Start nor its Update runs until Enemy.RunMe enables it.
	/// </summary>
	static GameObject AddEnemy(string name, float x, bool runs)
	{
		var enemy = Add(name, x, 0, 30);
		enemy.AddComponent<Enemy>();
		if (runs)
		{
			var walker = enemy.AddComponent<MoveTowards>();
			walker.enabled = false;
			walker.Target = Add(name + "Target", x + 5, 0, 30);
		}
		return enemy;
	}

	static void Build(string scene)
	{
		built.Clear();
		// "Level1" to "Level11" give 1 to 11. Anything else gives 0, for example "Level12",
		// "Level" or "LevelX".
		int level = scene.StartsWith("Level") && int.TryParse(scene.Substring(5), out int n) && n >= 1 && n <= 11 ? n : 0;
		// Any other name, such as "UpgradeWeapon", leaves an empty scene without even GameConfigs.
		// loadedLevelName still becomes that name.
		if (level == 0 && scene != "Menu" && scene != "Store" && scene != "Loading")
		{
			Console.WriteLine("Scene " + scene + " is not in this example; the run goes on in an empty scene");
			return;
		}
		// Every built scene gets GameConfigs, whose Awake sets the static mee that scripts use for
		// ads and links.
		Add("GameConfigs").AddComponent<GameConfigs>();
		if (scene == "Menu")
		{
			var menu = Add("MainMenu").AddComponent<MainMenu>();
			menu.Title = AddGui("Title", 0.2f, 0.6f);
			menu.MenuStrip = AddGui("MenuStrip", 0, 0);
			menu.Play = AddGui("Play", 0, 0);
			menu.Store = AddGui("Store", 0.25f, 0);
			menu.mGames = AddGui("mGames", 0.5f, 0);
			menu.Rate = AddGui("Rate", 0.75f, 0);
		}
		if (scene == "Store")
		{
			var store = Add("JStore").AddComponent<JStore>();
			var buttons = new[] { "btn1", "btn2", "btn3", "btn4", "btn5", "btn6", "restore" };
			for (int i = 0; i < buttons.Length; i++)
				typeof(JStore).GetField(buttons[i]).SetValue(store, AddGui(buttons[i], i * 0.14f, 0.5f, 150, 100));
		}
		if (scene == "Loading")
		{
			var loading = Add("Loading").AddComponent<Loading>();
			loading.BG = AddGui("BG", 0, 0);
			loading.LoadText = AddGui("LoadText", 0.37f, 0.1f);
		}
		if (level > 0)
			BuildLevel(level);
	}

	static void BuildLevel(int level)
	{
		var manager = Add("GameManager").AddComponent<GameManager>();
		var alerts = manager.gameObject.AddComponent<AlertManager>();
		// Targets to finish: level 4 needs 2, level 6 needs 3, every other level 1.
		manager.LevelTarget = level == 4 ? 2 : level == 6 ? 3 : 1;
		AddGui("TaskBG", 0, 0);
		AddGui("TargetPic", 0.05f, 0.4f);
		AddGui("StartGame", 0.55f, 0.1f);
		manager.LevelCompledScreen = AddGui("LevelCompledScreen", 0, 0);
		manager.LevelFailedScreen = AddGui("LevelFailedScreen", 0, 0);
		AddGui("MC-Next", 0.3f, 0.35f);
		AddGui("MF-Retry", 0.3f, 0.35f);
		AddGui("mGamesFinal", 0, 0.05f);
		AddGui("HomeFinal", 0.34f, 0.05f);
		AddGui("UpgradeFinal", 0.67f, 0.05f);
		// The pause screen covers the whole 1280×800 screen, PauseBtn's spot included.
		AddGui("PauseScreen", 0, 0, 1280, 800);
		AddGui("Shoot", 0.85f, 0.1f, 100, 100);
		AddGui("PauseBtn", 0.93f, 0.88f);
		AddGui("ZoomBG", 0.93f, 0.3f, 50, 250);
		AddGui("ZoomSlider", 0.93f, 0.4f, 50, 50);
		Add("zoomsliderParent");
		foreach (var text in new[] { "TaskTitle", "TaskText", "MFMsg", "RewardMoney", "RewardBonus", "TotalBonus" })
			Add(text).AddComponent<GUIText>();
		// The player is at (0, 1, 0); the briefing sound is logged at that point.
		manager.Player = Add("Player", 0, 1, 0);
		manager.Player.AddComponent<Renderer>();
		Add("AS_ActionCamera", 0, 2, 0).AddComponent<AS_ActionCamera>();

		var pedestrian = Add("Pedestrian", 5, 0, 20);
		pedestrian.AddComponent<Renderer>();
		pedestrian.AddComponent<MaterialRandomizer>().MyDresses = new[] { new Material { name = "Dress1" }, new Material { name = "Dress2" }, new Material { name = "Dress3" } };
		// Enemy1 is only alerted, Enemy2 only runs, and Enemy3 does both.
		alerts.AlertChars = new[] { AddEnemy("Enemy1", 0, false) };
		alerts.RunChars = new[] { AddEnemy("Enemy2", 10, true) };
		alerts.AlertNRunChars = new[] { AddEnemy("Enemy3", 20, true) };

		if (level == 7)
		{
			var car = Add("Car", 0, 0, 50);
			car.tag = "CarEnemy";
			// The car starts at x 0 with its target at x 34; the CarEnemy tag marks it as the car
			// that can fail the level.
			car.AddComponent<MoveCar>().Target = Add("CarTarget", 34, 3, 50);
		}
		if (level == 8)
		{
			var bomber = Add("Bomber", 10, 0, 40);
			bomber.AddComponent<Status>();
			// The body, explosion and blood are children of the bomber, placed in world
			// coordinates, and move with it. The explosion and blood start inactive.
			var body = Add("BomberBody", 10, 1.5f, 40, bomber);
			body.AddComponent<Collider>();
			body.AddComponent<Renderer>();
			var hitter = body.AddComponent<Hit_Bomb>();
			hitter.RootObject = bomber;
			hitter.HitSound = new AudioClip { name = "BulletHit" };
			hitter.Explosion = Add("Explosion", 10, 1, 40, bomber);
			hitter.Explosion.SetActive(false);
			var blood = Add("BloodSpread", 12, 0.1f, 38, bomber);
			blood.AddComponent<MeshRenderer>().enabled = false;
			blood.SetActive(false);
		}
	}
}
