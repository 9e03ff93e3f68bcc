/*
 * A plain stand-in for the Unity engine, not Unity itself: the frame loop, time, input, level
 * loading and saved preferences. Engine is the stand-in's own host driver (not Unity API): the
 * program registers scene builders by name, runs frames and presses or releases the Jump key.
 * One frame is 0.01 s times Time.timeScale of game time.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public static class Engine {
		internal class Pending {
			public MonoBehaviour behaviour;
			public string method;
			public double due;
			public float repeat;
			public bool dead;
		}

		internal static List<Pending> invokes = new List<Pending>();
		internal static double now;
		internal static string levelToLoad;
		static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();

		public static void RegisterScene ( string name, System.Action build ) {
			scenes[name] = build;
		}

		public static void Press () {
			Input.Set(true);
		}

		public static void Release () {
			Input.Set(false);
		}

		public static void Run ( float seconds ) {
			for( int i = (int) System.Math.Round(seconds * 100); i > 0; i-- ) Frame();
		}

		public static void Frame () {
			Time.deltaTime = 0.01f * Time.timeScale;
			now += 0.01 * Time.timeScale;
			MonoBehaviour[] all = GameObject.all.SelectMany(g => g.comps).OfType<MonoBehaviour>().ToArray();
			foreach( MonoBehaviour b in all.Where(b => ! b.started) )
				if( Live(b) ) {
					b.started = true;
					b.Call("Start");
				}
			// FixedUpdate and the physics step run exactly once a frame with the frame's scaled
			// deltaTime; Unity runs them zero or more times a frame on its own fixed timestep.
			Call(all, "FixedUpdate");
			Physics2D.Step();
			Call(all, "Update");
			// An invoke runs at most once a frame; one that comes due while these run waits a frame.
			foreach( Pending p in invokes.Where(p => ! p.dead && p.due <= now + 1e-6).OrderBy(p => p.due).ToList() ) {
				if( p.dead ) continue;
				if( p.repeat >= 0 ) p.due += p.repeat; else p.dead = true;
				if( ! p.behaviour || ! p.behaviour.gameObject.activeInHierarchy ) p.dead = true;
				else p.behaviour.Call(p.method);
			}
			invokes.RemoveAll(p => p.dead);
			Call(all, "LateUpdate");
			Input.down = Input.up = false;
			if( levelToLoad != null ) {
				// Unloading destroys the objects at once and sends no OnDisable or OnDestroy, both
				// of which Unity sends.
				foreach( GameObject g in GameObject.all.Where(g => g.transform.parentT == null && ! g.keep).ToList() ) g.Kill();
				System.Action build;
				if( scenes.TryGetValue(levelToLoad, out build) ) build();
				else System.Console.Error.WriteLine("Level '" + levelToLoad + "' couldn't be loaded: no scene of that name");
				levelToLoad = null;
			}
		}

		static bool Live ( MonoBehaviour b ) {
			return b && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
		}

		static void Call ( MonoBehaviour[] all, string message ) {
			foreach( MonoBehaviour b in all )
				if( b.started && Live(b) ) b.Call(message);
		}

		internal static void Clear () {
			foreach( GameObject g in GameObject.all.ToList() ) g.Kill();
			invokes.Clear();
			Physics2D.touching.Clear();
			now = 0;
			levelToLoad = null;
			Time.timeScale = 1;
			Input.held = Input.down = Input.up = false;
		}
	}

	public static class Time {
		public static float time { get { return (float) Engine.now; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Input {
		internal static bool held, down, up;

		internal static void Set ( bool press ) {
			if( held == press ) return;
			held = press;
			if( press ) down = true; else up = true;
		}

		public static bool GetButtonDown ( string button ) {
			// Any button name but Jump gives false here; Unity throws for a name that is not set
			// up in its input settings.
			return button == "Jump" && down;
		}

		public static bool GetButtonUp ( string button ) {
			return button == "Jump" && up;
		}

		// The driver's Jump key stands for the left mouse button as well.
		public static bool GetMouseButtonDown ( int button ) {
			return button == 0 && down;
		}

		public static bool GetMouseButtonUp ( int button ) {
			return button == 0 && up;
		}
	}

	public static class Application {
		public static bool isLoadingLevel { get { return Engine.levelToLoad != null; } }

		// Takes effect at the end of the frame.
		public static void LoadLevel ( string name ) {
			Engine.levelToLoad = name;
		}

		public static void Quit () {
			// Here Quit destroys every object and returns to the caller, so the process goes on; a
			// Unity player exits instead.
			foreach( MonoBehaviour b in GameObject.all.SelectMany(g => g.comps).OfType<MonoBehaviour>().ToArray() ) b.Call("OnApplicationQuit");
			Engine.Clear();
		}
	}

	// Kept as "key<TAB>value" lines in PlayerPrefs.txt in the working directory.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs {
			get {
				if( prefs == null )
					prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				return prefs;
			}
		}

		static void Save () {
			File.WriteAllLines(file, Prefs.Select(p => p.Key + "\t" + p.Value));
		}

		public static int GetInt ( string key ) {
			string v;
			return Prefs.TryGetValue(key, out v) ? int.Parse(v) : 0;
		}

		public static void SetInt ( string key, int value ) {
			Prefs[key] = value.ToString();
			Save();
		}

		public static float GetFloat ( string key, float defaultValue ) {
			string v;
			return Prefs.TryGetValue(key, out v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetFloat ( string key, float value ) {
			Prefs[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
			Save();
		}

		public static string GetString ( string key ) {
			return GetString(key, "");
		}

		public static string GetString ( string key, string defaultValue ) {
			string v;
			return Prefs.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString ( string key, string value ) {
			Prefs[key] = value;
			Save();
		}

		public static void DeleteAll () {
			Prefs.Clear();
			Save();
		}
	}
}
