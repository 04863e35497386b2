// Stand-in of the engine (no registry serves it): the host's side, which runs the level frame by frame,
// and the engine's static services.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

public static class Engine {
	internal static List<GameObject> objects = new List<GameObject>();
	// What builds each level, registered by the host.
	public static List<System.Action> levels = new List<System.Action>();
	internal static List<(Object o, float time)> pending = new List<(Object, float)>();
	internal static int levelToLoad = -1;

	// The components of the live objects that are active.
	public static List<T> All<T> () where T : Component {
		List<T> list = new List<T>();
		foreach(GameObject g in objects)
			if(g.active) foreach(Component c in g.components) if(c is T) list.Add((T)c);
		return list;
	}

	static void Each (string message) {
		foreach(Component c in All<Component>()){
			if(!c.gameObject.active) continue;
			if(message == "Start"){
				if(c.started) continue;
				c.started = true;
			}
			else if(!c.started) continue;
			c.Call(message, null);
		}
	}

	// Runs one frame of 1/60 s.
	public static void Frame () {
		Time.time += Time.deltaTime;
		Input.down = Input.button && !Input.wasDown;
		Input.wasDown = Input.button;
		Each("Start");
		Each("FixedUpdate");
		Physics.Step();
		Each("Update");
		Each("LateUpdate");
		foreach((Object o, float time) p in pending.ToArray()){
			if(p.time > Time.time + 0.001f) continue;
			pending.Remove(p);
			if(p.o is GameObject) ((GameObject)p.o).Remove();
			else {
				Component c = (Component)p.o;
				c.gameObject.components.Remove(c);
				c.Remove();
			}
		}
		if(levelToLoad >= 0) Load(levelToLoad);
	}

	// Destroys every object and builds the level again.
	public static void Load (int level) {
		levelToLoad = -1;
		foreach(GameObject g in objects.ToArray()) g.Remove();
		pending.Clear();
		levels[level]();
	}
}

public static class Time {
	public static float deltaTime = 1 / 60f;
	public static float time;
}

public static class Input {
	public static Vector3 mousePosition;
	// Set by the host: whether the left button is held.
	public static bool button;
	internal static bool down, wasDown;

	public static bool GetMouseButton (int b) { return button; }
	public static bool GetMouseButtonDown (int b) { return down; }
}

public static class Screen {
	public static int width = 1280, height = 720;
	public static bool showCursor = true;
}

public static class Application {
	public static void LoadLevel (int level) { Engine.levelToLoad = level; }
}

// Kept in memory and in a small file beside the program, read at first use.
public static class PlayerPrefs {
	static string file = Path.Combine(System.AppContext.BaseDirectory, "playerprefs.txt");
	static Dictionary<string, int> prefs;

	static Dictionary<string, int> Prefs () {
		if(prefs == null){
			prefs = new Dictionary<string, int>();
			if(File.Exists(file))
				foreach(string line in File.ReadAllLines(file)){
					string[] kv = line.Split('=');
					prefs[kv[0]] = int.Parse(kv[1]);
				}
		}
		return prefs;
	}

	public static int GetInt (string key, int defaultValue) {
		int v;
		return Prefs().TryGetValue(key, out v) ? v : defaultValue;
	}

	public static void SetInt (string key, int value) {
		Prefs()[key] = value;
		File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
	}
}
}
