// Stand-in for the game engine's host loop and static services (UnityEngine, 4.x API), not the engine
// itself. Engine is the one entry point beyond the engine's API: the start registers its scenes, loads
// one and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public const float step = 0.02f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static Dictionary<Object, float> doomed = new Dictionary<Object, float>();
		internal static List<string> scenes = new List<string>();
		internal static string pending;
		internal static int frames;
		internal static bool loading;
		static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static void AddScene(string name, Action build) {
			scenes.Add(name);
			builders[name] = build;
		}

		// Every object not kept by DontDestroyOnLoad goes, then the scene's builder runs; as with a
		// scene file, its scripts wake only once the whole scene holds its values.
		public static void Load(string name) {
			foreach(GameObject go in objects.ToArray())
				if(!go.destroyed && go.transform.up == null && !go.kept) go.Kill();
			Application.loadedLevel = scenes.IndexOf(name);
			loading = true;
			builders[name]();
			loading = false;
			foreach(GameObject go in objects.ToArray())
				if(go.transform.up == null) go.Refresh();
			Sweep(0f);
		}

		// Any object of that name, active ones first: the start shows inactive objects too.
		public static GameObject Find(string name) {
			return objects.OrderBy(g => !g.activeInHierarchy).FirstOrDefault(g => g.name == name);
		}

		public static void Run(float seconds) {
			for(int i = (int)Math.Round(seconds / step); i > 0; i--) Frame();
		}

		public static void Frame() {
			frames++;
			List<Component> live = Live();
			List<MonoBehaviour> scripts = live.OfType<MonoBehaviour>()
				.Where(b => Application.isPlaying || b.GetType().IsDefined(typeof(ExecuteInEditMode), true)).ToList();
			foreach(MonoBehaviour b in scripts)
				if(b.live && !b.started) {
					b.started = true;
					Call(b, "Start");
				}
			foreach(string message in new[] { "FixedUpdate", "Update" })
				foreach(MonoBehaviour b in scripts)
					if(b.live) Call(b, message);
			foreach(MonoBehaviour b in scripts) {
				foreach(Coroutine c in b.routines.ToArray()) c.Tick();
				b.routines.RemoveAll(c => c.done);
			}
			if(Application.isPlaying)
				foreach(Animation a in live.OfType<Animation>()) a.Advance();
			foreach(MonoBehaviour b in scripts)
				if(b.live) Call(b, "OnGUI");
			Sweep(Time.deltaTime);
			if(pending != null) {
				string name = pending;
				pending = null;
				Load(name);
			}
		}

		internal static List<Component> Live() {
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
		}

		static void Sweep(float dt) {
			foreach(KeyValuePair<Object, float> d in doomed.ToArray()) {
				if(d.Value > 0.0001f) doomed[d.Key] = d.Value - dt;
				else {
					doomed.Remove(d.Key);
					if(!d.Key.destroyed) d.Key.Kill();
				}
			}
		}

		// Calls a script's method by name, public or not, with no argument or the one given. An
		// exception is logged and the frame goes on.
		internal static bool Call(object target, string name, object arg = null) {
			MethodInfo found;
			if(!methods.TryGetValue((target.GetType(), name), out found)) {
				for(Type t = target.GetType(); found == null && t != null; t = t.BaseType)
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length < 2);
				methods[(target.GetType(), name)] = found;
			}
			if(found == null) return false;
			try { found.Invoke(target, found.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch(Exception e) { Report(e.InnerException ?? e); }
			return true;
		}

		internal static void Report(Exception e) {
			Debug.LogError(e.GetType().Name + ": " + e.Message);
		}
	}

	public static class Time {
		public static float timeScale = 1f;
		public static float deltaTime { get { return Engine.step * timeScale; } }
	}

	public static class Application {
		public static bool isPlaying = true, isEditor;
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(string name) { Engine.pending = name; }
		public static void LoadLevel(int index) { Engine.pending = Engine.scenes[index]; }
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	// Set by the start for each frame.
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseDown;
		public static Touch[] touches = new Touch[0];
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
	}

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum TouchPhase { Began }

	public static class Screen {
		public static int width = 480, height = 800;
	}

	public static class Random {
		static System.Random generator = new System.Random();
		public static int seed { set { generator = new System.Random(value); } }
		public static float value { get { return (float)generator.NextDouble(); } }
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;
	}

	// No art ships: every load is a blank placeholder named after its path.
	public static class Resources {
		public static Object Load(string path) { return new Texture2D(1, 1) { name = path }; }
	}
}
