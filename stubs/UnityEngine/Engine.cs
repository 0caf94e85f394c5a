// Stand-in for the engine's player loop and its services (Time, Input, Screen, Application, Debug,
// PlayerPrefs, Resources, WWW). Engine is the host's side: it registers scenes, loads them and runs
// frames; the game's scripts only see the engine's own API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool building;
		static string pendingLevel;
		static AsyncOperation pendingOperation;
		public const float frameTime = 1f / 30;
		// Errors logged so far (Debug.LogError and exceptions thrown by scripts).
		public static int errors;
		public static bool quit;
		// What Application.platform reports; on Android a click is also a touch.
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// Builds the scene, then wakes every active component, as the engine does when it loads a scene.
		public static void LoadScene(string name)
		{
			foreach(GameObject go in objects.ToArray())
				Kill(go);
			routines.Clear();
			toDestroy.Clear();
			pendingLevel = null;
			Application.loadedLevelName = name;
			building = true;
			try
			{
				scenes[name]();
			}
			finally
			{
				building = false;
			}
			foreach(GameObject go in objects.ToArray())
				Activated(go);
		}

		// Takes a built object tree out of the scene: it becomes a prefab for Instantiate.
		public static GameObject Prefab(GameObject go)
		{
			foreach(Transform t in go.transform.Tree())
			{
				t.gameObject.prefab = true;
				objects.Remove(t.gameObject);
			}
			return go;
		}

		public static void MouseDown(float x, float y)
		{
			Input.mouse = new Vector3(x, y, 0);
			Input.down = Input.held = true;
		}
		public static void MouseUp(float x, float y)
		{
			Input.mouse = new Vector3(x, y, 0);
			Input.up = true;
			Input.held = false;
		}
		public static void KeyDown(KeyCode key) { Input.keys.Add(key); }

		// One frame: Start for new components, FixedUpdate, the physics step, Update, animations,
		// coroutines and OnGUI; then what was destroyed goes, and a requested scene is loaded.
		public static void Frame()
		{
			// Each frame counts as exactly a thirtieth of a second times Time.timeScale, and real
			// time advances by the same thirtieth, where Unity measures the time that has really
			// passed.
			Time.deltaTime = frameTime * Time.timeScale;
			Time.realtimeSinceStartup += frameTime;
			foreach(MonoBehaviour mb in Live())
			{
				if(!mb.started && mb.awoken)
				{
					mb.started = true;
					IEnumerator r = Call(mb, "Start", null) as IEnumerator;
					if(r != null)
						StartCoroutine(mb, r);
				}
			}
			CallAll("FixedUpdate");
			Physics.Step(Time.deltaTime);
			CallAll("Update");
			foreach(Animation a in LiveComponents<Animation>())
				a.Tick(Time.deltaTime);
			foreach(Routine r in routines.ToArray())
			{
				if(!r.owner || !r.owner.gameObject.activeInHierarchy)
					routines.Remove(r);
				else if(!(r.body.Current is AsyncOperation) || ((AsyncOperation)r.body.Current).isDone)
					if(!Step(r))
						routines.Remove(r);
			}
			GUI.BeginFrame();
			CallAll("OnGUI");
			Input.EndFrame();
			foreach(Object o in toDestroy.ToArray())
				Destroy(o, true);
			toDestroy.Clear();
			if(pendingLevel != null)
			{
				AsyncOperation op = pendingOperation;
				LoadScene(pendingLevel);
				if(op != null)
					op.isDone = true;
			}
		}

		internal static void RequestLevel(string name, AsyncOperation op)
		{
			if(!scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' is not registered");
				return;
			}
			pendingLevel = name;
			pendingOperation = op;
		}

		static IEnumerable<MonoBehaviour> Live() { return LiveComponents<MonoBehaviour>(); }
		internal static IEnumerable<T> LiveComponents<T>() where T : Behaviour
		{
			foreach(GameObject go in objects.ToArray())
				foreach(Component c in go.components.ToArray())
					if(c is T && Alive((Behaviour)c))
						yield return (T)c;
		}
		internal static bool Alive(Behaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

		static void CallAll(string message)
		{
			foreach(MonoBehaviour mb in Live())
				if(mb.started && Find(mb.GetType(), message) != null)
					Call(mb, message, null);
		}

		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if(methods.TryGetValue(key, out found))
				return found;
			for(Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach(MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if(m.Name == name && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
			methods[key] = found;
			return found;
		}

		// Calls a message by name on one component; an exception is logged, as the engine does.
		static object Call(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if(m == null)
				return null;
			try
			{
				return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch(TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			bool found = false;
			if(!go || !go.activeInHierarchy)
				return false;
			foreach(Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if(mb && Find(mb.GetType(), name) != null)
				{
					found = true;
					Call(mb, name, value);
				}
			}
			return found;
		}

		static void Awake(MonoBehaviour mb)
		{
			mb.awoken = true;
			Call(mb, "Awake", null);
		}

		// Wakes the components that have become active below go.
		internal static void Activated(GameObject go)
		{
			if(building)
				return;
			foreach(Transform t in go.transform.Tree())
				if(t.gameObject.activeInHierarchy)
					foreach(Component c in t.gameObject.components.ToArray())
						if(c is MonoBehaviour && !((MonoBehaviour)c).awoken)
							Awake((MonoBehaviour)c);
		}

		internal static void Added(Component c)
		{
			if(!building && c is MonoBehaviour && c.gameObject.activeInHierarchy)
				Awake((MonoBehaviour)c);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			if(Step(r))
				routines.Add(r);
			return new Coroutine();
		}

		static bool Step(Routine r)
		{
			try
			{
				return r.body.MoveNext();
			}
			catch(Exception e)
			{
				Debug.LogError(e);
				return false;
			}
		}

		/// <summary>
		/// Unlike Unity, no OnDisable or OnDestroy message reaches the components that go, here or
		/// when LoadScene clears the scene.
		/// </summary>
		internal static void Destroy(Object o, bool now)
		{
			if(!o)
				return;
			if(!now)
			{
				toDestroy.Add(o);
				return;
			}
			GameObject go = o as GameObject;
			if(go != null)
			{
				Kill(go);
				go.transform.SetParent(null);
			}
			else
			{
				o.destroyed = true;
				((Component)o).gameObject.components.Remove((Component)o);
			}
		}

		static void Kill(GameObject go)
		{
			foreach(Transform t in go.transform.Tree())
			{
				t.gameObject.destroyed = true;
				foreach(Component c in t.gameObject.components)
					c.destroyed = true;
				objects.Remove(t.gameObject);
			}
		}

		// Copies the whole tree of the original with its components; references inside the tree
		// point to the copies. The copy is active and its components wake.
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, null, map);
			foreach(Object o in map.Values)
				if(o is Component && !(o is Transform))
					Repoint((Component)o, map);
			if(position.HasValue)
				copy.transform.position = position.Value;
			if(rotation.HasValue)
				copy.transform.rotation = rotation.Value;
			// Unity keeps the original's own active state, so an inactive original gives an
			// inactive copy there, while here the copy is always made active.
			copy.selfActive = true;
			Activated(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			// Unity appends "(Clone)" to the name of the copy's root, while here each copy keeps
			// the original's name.
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.selfActive = src.selfActive;
			go.transform.SetParent(parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach(Component c in src.components)
			{
				if(c is Transform)
					continue;
				Component n;
				if(c.GetType().Assembly == typeof(Engine).Assembly)
				{
					n = c.CloneRaw();
				}
				else
				{
					n = (Component)Activator.CreateInstance(c.GetType(), true);
					// Only public fields are copied, and by reference, so a List, or an array of
					// anything but engine objects, stays shared with the original; Unity's
					// serialization gives the copy its own.
					foreach(FieldInfo f in Fields(c.GetType()))
						if(f.IsPublic)
							f.SetValue(n, f.GetValue(c));
				}
				if(n is MonoBehaviour)
					((MonoBehaviour)n).awoken = ((MonoBehaviour)n).started = false;
				go.Attach(n);
				n.Cloned();
				map[c] = n;
			}
			foreach(Transform child in src.transform.children)
				CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for(Type t = type; t != typeof(Component); t = t.BaseType)
				foreach(FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if(!f.IsInitOnly)
						yield return f;
		}

		static void Repoint(Component c, Dictionary<Object, Object> map)
		{
			foreach(FieldInfo f in Fields(c.GetType()))
			{
				object v = f.GetValue(c);
				Object o = v as Object;
				Array a = v as Array;
				if(o != null && map.ContainsKey(o))
				{
					f.SetValue(c, map[o]);
				}
				else if(a != null && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
				{
					Array n = (Array)a.Clone();
					for(int i = 0; i < n.Length; i++)
					{
						Object e = n.GetValue(i) as Object;
						if(e != null && map.ContainsKey(e))
							n.SetValue(map[e], i);
					}
					f.SetValue(c, n);
				}
			}
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Menu,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// Set by the host for one frame at a time; a touch is a click on Android, and there is no accelerometer.
	public static class Input
	{
		internal static Vector3 mouse;
		internal static bool down, up, held;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Only button 0 exists here; Unity also reports the other mouse buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// GetKey is true only on the frame the host sent the key, like GetKeyDown, whereas Unity
		/// keeps it true while the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		// On Android a click is one touch: Began on its down frame, Ended on its up frame.
		public static int touchCount { get { return Engine.platform == RuntimePlatform.Android && (down || up) ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			if(index >= touchCount)
				throw new ArgumentException("Index out of bounds.");
			return new Touch { position = mouse, phase = down ? TouchPhase.Began : TouchPhase.Ended };
		}
		/// <summary>
		/// Always zero, where Unity reports the device's accelerometer; GetAxis likewise gives 0
		/// for any axis name.
		/// </summary>
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static float GetAxis(string axisName) { return 0; }
		internal static void EndFrame()
		{
			down = up = false;
			keys.Clear();
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 960 by 640, where Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
		public static int sleepTimeout { get; set; }
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

	public static class SystemInfo
	{
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public static class iPhoneSettings
	{
		public static string model { get { return "desktop"; } }
		public static string uniqueIdentifier { get { return Environment.MachineName; } }
	}

	public static class Application
	{
		// Set by the host: not a phone unless it says so, and then the scripts take their touch paths.
		public static RuntimePlatform platform { get { return Engine.platform; } }
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Engine.RequestLevel(name, null); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLevel(name, op);
			return op;
		}
		/// <summary>
		/// Only logged: no browser opens, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit()
		{
			Debug.Log("Quit");
			Engine.quit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message)
		{
			Engine.errors++;
			Console.WriteLine("Error: " + message);
		}
	}

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	// Kept in a JSON file, written on every set.
	public static class PlayerPrefs
	{
		static string file = Path.Combine(Path.GetTempPath(), "unity-standin-playerprefs.json");
		static Dictionary<string, object> data;

		public static string path { get { return file; } set { file = value; data = null; } }

		static Dictionary<string, object> Data
		{
			get
			{
				if(data == null)
				{
					data = new Dictionary<string, object>();
					if(File.Exists(file))
						foreach(JsonProperty p in JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateObject())
							data[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : (object)p.Value.GetDouble();
				}
				return data;
			}
		}

		static void Set(string key, object value)
		{
			Data[key] = value;
			File.WriteAllText(file, JsonSerializer.Serialize(data));
		}

		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { object v; return Data.TryGetValue(key, out v) && !(v is string) ? (int)Convert.ToDouble(v) : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { object v; return Data.TryGetValue(key, out v) && !(v is string) ? (float)Convert.ToDouble(v) : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return Data.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	// Loads the PNG files under the project's Resources folder as textures of their size.
	public static class Resources
	{
		static string root;

		public static Object Load(string path)
		{
			for(string d = AppContext.BaseDirectory; root == null && d != null; d = Path.GetDirectoryName(d))
				if(Directory.Exists(Path.Combine(d, "Resources")))
					root = Path.Combine(d, "Resources");
			// Only PNG files are looked for, so any other asset gives null, where Unity would load
			// it.
			string f = Path.Combine(root ?? "Resources", path + ".png");
			if(!File.Exists(f))
				return null;
			byte[] b = File.ReadAllBytes(f);
			// The size comes from the PNG header's big-endian width and height at bytes 16 and 20,
			// and no pixel data is read.
			Texture2D t = new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
			t.name = Path.GetFileName(path);
			return t;
		}

		/// <summary>
		/// Returns an operation that is already done and frees nothing.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	// A real HTTP GET, made at once; error is set when it fails.
	public class WWW : YieldInstruction
	{
		public string text { get; private set; }
		public string error { get; private set; }

		/// <summary>
		/// The constructor blocks for up to five seconds, while in Unity the request runs as the
		/// script yields on it.
		/// </summary>
		public WWW(string url)
		{
			try
			{
				using(HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
				{
					HttpResponseMessage r = client.GetAsync(url).Result;
					text = r.Content.ReadAsStringAsync().Result;
					if(!r.IsSuccessStatusCode)
						error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch(Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}
}
