/*
 * Stand-in for the Unity engine: the player loop, with Time, Application, Input and Debug.
 * Engine is the stand-in's own surface for the start program: it registers the scene builders,
 * loads a scene and runs frames of simulated time (60 a second, not the wall clock), calling the
 * scripts' messages in Unity's order. An exception thrown by a script is logged and the loop goes
 * on, as in Unity's console.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float frameTime = 1f / 60f;
		public static TextWriter log = Console.Out;
		public static bool quit { get; internal set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static bool building;
		internal static bool constructing;
		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingLevel;
		static int frameCount;

		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public double resumeAt;
			public int lastFrame;
			public bool stopped;
		}

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		public static void AddScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneNames.Add(name);
			scenes[name] = build;
		}

		// Destroys every object, including those kept across loads, and loads the named scene.
		public static void Start(string scene)
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			destroyQueue.Clear();
			routines.Clear();
			pendingLevel = null;
			quit = false;
			Time.Reset();
			Input.Reset();
			Load(scene);
		}

		public static void Frame()
		{
			frameCount++;
			Time.realtime += frameTime;
			Time.frameDeltaTime = frameTime * Time.timeScale;
			Time.gameTime += Time.frameDeltaTime;
			Time.inFixedUpdate = true;
			while (Time.fixedDeltaTime > 0f && Time.fixedTime + Time.fixedDeltaTime <= Time.gameTime + 1e-7)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				CallAll("FixedUpdate");
			}
			Time.inFixedUpdate = false;
			// Each frame sends only FixedUpdate and Update. LateUpdate and OnGUI are never sent,
			// unlike Unity, which sends both after Update.
			CallAll("Update");
			foreach (Routine r in routines.ToArray())
			{
				if (r.stopped || !r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
				else if (r.lastFrame != frameCount && r.resumeAt <= Time.gameTime + 1e-7 && !Step(r)) routines.Remove(r);
			}
			Input.EndFrame();
			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		static void Load(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			Application.loadedLevelName = name;
			Time.levelLoadTime = Time.gameTime;
			int first = objects.Count;
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
				if (go && go.activeInHierarchy) WakeSelf(go);
			object[] level = { sceneNames.IndexOf(name) };
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b && b.gameObject.activeInHierarchy) Call(b, "OnLevelWasLoaded", level);
		}

		internal static void LoadLevel(string name)
		{
			if (!scenes.ContainsKey(name)) Debug.LogError("Level '" + name + "' couldn't be loaded");
			else pendingLevel = name;
		}

		static void CallAll(string message)
		{
			for (bool found = true; found; )
			{
				found = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (b.awoken && !b.started && b.enabled && b && b.gameObject.activeInHierarchy)
					{
						found = b.started = true;
						Call(b, "Start", null);
					}
			}
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.enabled && b && b.gameObject.activeInHierarchy) Call(b, message, null);
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake", null);
			}
			if (b && b.enabled && !b.enableCalled && b.gameObject.activeInHierarchy)
			{
				b.enableCalled = true;
				Call(b, "OnEnable", null);
			}
		}

		static void WakeSelf(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!go || !go.activeInHierarchy) return;
				if (c is MonoBehaviour) Wake((MonoBehaviour)c);
			}
		}

		internal static void Activate(GameObject go)
		{
			WakeSelf(go);
			foreach (Transform child in go.transform.children.ToArray())
				if (go.activeInHierarchy && child.gameObject.activeSelf) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.enableCalled)
				{
					b.enableCalled = false;
					Call(b, "OnDisable", null);
				}
			}
		}

		internal static void DestroyLater(Object obj)
		{
			if (obj) destroyQueue.Add(obj);
		}

		/// <summary>
		/// A script still enabled gets OnDisable, but nothing in this engine sends OnDestroy when a
		/// script or its object is destroyed, unlike Unity, which sends OnDestroy to each destroyed
		/// script.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				if (c is MonoBehaviour && ((MonoBehaviour)c).enableCalled) Call((MonoBehaviour)c, "OnDisable", null);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				behaviours.Remove(c as MonoBehaviour);
				return;
			}
			if (go.activeInHierarchy) Deactivate(go);
			Forget(go);
			go.transform.Attach(null);
		}

		static void Forget(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour) behaviours.Remove((MonoBehaviour)c);
			}
			foreach (Transform child in go.transform.children.ToArray()) Forget(child.gameObject);
		}

		internal static MethodInfo FindMethod(Type type, string name, int maxParameters)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= maxParameters) found = m;
			return methods[key] = found;
		}

		// Calls a script's message, if it has one; an exception is logged, not thrown.
		internal static bool Send(MonoBehaviour b, string name, object value)
		{
			return Call(b, name, new[] { value });
		}

		static bool Call(MonoBehaviour b, string name, object[] arguments)
		{
			MethodInfo m = FindMethod(b.GetType(), name, 1);
			if (m == null) return false;
			try
			{
				m.Invoke(b, m.GetParameters().Length == 0 ? null : arguments ?? new object[1]);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string name, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, name = name, body = body };
			if (Step(r)) routines.Add(r);
			return new Coroutine();
		}

		internal static void StopCoroutine(MonoBehaviour owner, string name)
		{
			foreach (Routine r in routines)
				if (r.owner == owner && r.name == name) r.stopped = true;
		}

		static bool Step(Routine r)
		{
			try
			{
				if (!r.body.MoveNext()) return false;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return false;
			}
			// Only WaitForSeconds delays a routine. Any other yielded value, a Coroutine included,
			// resumes it on the next frame, whereas Unity waits until a yielded coroutine has
			// finished.
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.resumeAt = wait == null ? 0 : Time.gameTime + wait.seconds;
			r.lastFrame = frameCount;
			return true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		internal static double gameTime, fixedTime, realtime, levelLoadTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		internal static float frameDeltaTime;
		internal static bool inFixedUpdate;
		// In FixedUpdate, the fixed step, as in Unity.
		public static float deltaTime { get { return inFixedUpdate ? fixedDeltaTime : frameDeltaTime; } }
		public static float timeSinceLevelLoad { get { return (float)(gameTime - levelLoadTime); } }
		public static float realtimeSinceStartup { get { return (float)realtime; } }

		internal static void Reset()
		{
			gameTime = fixedTime = realtime = levelLoadTime = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, Android, LinuxPlayer }

	public static class Application
	{
		// The game's data folder: $PERSISTENT_DATA_PATH, else ~/.rhythm-game. As in Unity, a component's
		// constructor or field initializer may not read it.
		public static string persistentDataPath
		{
			get
			{
				if (Engine.constructing) throw new InvalidOperationException("get_persistentDataPath is not allowed to be called from a MonoBehaviour constructor.");
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".rhythm-game");
				path = Path.GetFullPath(path).TrimEnd('/');
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// Always LinuxPlayer in this stub, whatever the machine, while Unity reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }

		public static void Quit() { Engine.quit = true; }
	}

	/// <summary>
	/// Only None and Escape exist in this stub, with Escape at 27 as in Unity, which defines many
	/// more key codes.
	/// </summary>
	public enum KeyCode { None = 0, Escape = 27 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// The pointer and keys, fed by the start program before each frame (SetMouse, SetKey).
	public static class Input
	{
		static bool mouseHeld, mouseHeldBefore;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// Always 0, since no touch is simulated, so GetTouch throws for every index, unlike Unity
		/// on a touch device.
		/// </summary>
		public static int touchCount { get { return 0; } }

		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }

		/// <summary>
		/// Only button 0 is ever fed, so buttons 1 and 2, which Unity reports, always read false
		/// here.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !mouseHeldBefore; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && mouseHeldBefore; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }

		public static void SetMouse(bool held, Vector3 screenPosition)
		{
			mouseHeld = held;
			mousePosition = screenPosition;
		}

		public static void SetKey(KeyCode key, bool held)
		{
			if (held) keys.Add(key); else keys.Remove(key);
		}

		internal static void EndFrame() { mouseHeldBefore = mouseHeld; }

		internal static void Reset()
		{
			mouseHeld = mouseHeldBefore = false;
			keys.Clear();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.log.WriteLine(message); }

		public static void LogError(object message) { Engine.log.WriteLine("Error: " + message); }

		public static void LogException(Exception exception)
		{
			Engine.log.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message);
			foreach (string line in (exception.StackTrace ?? "").Split('\n'))
				if (!line.Contains(" System.") && !line.Contains(" UnityEngine.")) Engine.log.WriteLine(line.TrimEnd());
		}
	}
}
