// Stand-in for the Unity engine, not Unity itself: its static services and the frame loop, the host's
// one entry, with only the members that are called.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		// The host builds the scene of a name, as Unity loads it.
		public static Action<string> BuildScene;
		static double now;
		static readonly List<(double due, Object target, string method)> jobs = new List<(double, Object, string)>();

		internal static void Schedule(Object target, string method, float seconds) { jobs.Add((now + seconds, target, method)); }

		public static void Frame(float seconds, Vector3? tap)
		{
			Time.deltaTime = seconds * Time.timeScale;
			now += Time.deltaTime;
			Input.tapped = tap.HasValue;
			Input.mousePosition = tap ?? Input.mousePosition;
			Awake();
			foreach (var behaviour in Live().Where(b => b.enabled && !b.started))
			{
				behaviour.started = true;
				behaviour.Call("Start");
			}
			foreach (var behaviour in Live().Where(b => b.started))
				if (behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
					behaviour.Call("Update");
			foreach (var job in jobs.Where(j => j.due <= now + 1e-4).ToList())
			{
				jobs.Remove(job);
				if (job.method == null)
					Remove(job.target);
				else if (job.target)
					((MonoBehaviour)job.target).Call(job.method);
			}
			Input.tapped = false;
			if (Application.levelToLoad == null)
				return;
			GameObject.scene.ToList().ForEach(Remove);
			jobs.Clear();
			Application.loadedLevelName = Application.levelToLoad;
			Application.levelToLoad = null;
			BuildScene(Application.loadedLevelName);
			Awake();
		}

		static List<MonoBehaviour> Live() { return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList(); }

		static void Awake()
		{
			foreach (var behaviour in Live().Where(b => !b.awoken))
			{
				behaviour.awoken = true;
				behaviour.Call("Awake");
			}
		}

		/// <summary>
		/// No OnDisable or OnDestroy is sent here, unlike Unity, which calls OnDestroy on a
		/// destroyed behaviour that had been active.
		/// </summary>
		static void Remove(Object target)
		{
			target.destroyed = true;
			if (target is Component component)
			{
				component.gameObject.components.Remove(component);
				return;
			}
			var gameObject = (GameObject)target;
			GameObject.scene.Remove(gameObject);
			gameObject.components.ForEach(c => c.destroyed = true);
			gameObject.transform.children.ForEach(c => Remove(c.gameObject));
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
	}

	public static class Screen
	{
		public static int width = 1280, height = 800;
		public static bool fullScreen;
	}

	public static class Input
	{
		internal static bool tapped;
		public static Vector3 mousePosition;

		public static bool GetMouseButtonDown(int button) { return button == 0 && tapped; }
	}

	public static class Application
	{
		public static string loadedLevelName;
		internal static string levelToLoad;

		public static void LoadLevel(string name) { levelToLoad = name; }

		/// <summary>
		/// Only logs the address here; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept only in memory for the process in this stub; Unity saves PlayerPrefs to disk and
		/// keeps them between runs.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out int value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static class Resources
	{
		// Blank placeholders in Resources/ beside the build: a .wav is a sound, a .prefab an object out of the scene.
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(file + ".wav"))
				return new AudioClip { name = path };
			if (!File.Exists(file + ".prefab"))
				return null;
			var prefab = new GameObject(path);
			GameObject.scene.Remove(prefab);
			return prefab;
		}
	}

	public class AudioSource
	{
		/// <summary>
		/// Only logs; no sound plays, as it would in Unity.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Debug.Log("Sound " + clip.name + " at " + position); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Mathf
	{
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }
	}
}
