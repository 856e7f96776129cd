// The host side of the engine stand-in (not the engine): scenes built by name by code that the host
// registers, the frame step (Start, Update, coroutines, trigger overlaps, scene loads), held input,
// messages to every live script, and a reset for tests. Everything it shows is printed through Print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1.0f / 30.0f;
		public static string PrefsFile;
		public static bool Quitted;
		public static List<string> Output = new List<string>();

		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<string> s_sceneOrder = new List<string>();
		internal static string s_loadedScene;
		internal static string s_pendingScene;
		internal static AsyncOperation s_pendingLoad;
		internal static HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> s_heldBefore = new HashSet<KeyCode>();
		internal static List<Touch> s_touches = new List<Touch>();

		static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static List<KeyValuePair<MonoBehaviour, Func<bool>>> s_routines = new List<KeyValuePair<MonoBehaviour, Func<bool>>>();
		static Dictionary<IEnumerator, object> s_waits = new Dictionary<IEnumerator, object>();
		static HashSet<Tuple<Collider, Collider>> s_overlaps = new HashSet<Tuple<Collider, Collider>>();

		public static IEnumerable<GameObject> Objects { get { return s_objects.ToArray(); } }

		public static void Print(string _line)
		{
			Output.Add(_line);
			Console.WriteLine(_line);
		}

		public static void AddScene(string _name, Action _build)
		{
			if (!s_scenes.ContainsKey(_name))
				s_sceneOrder.Add(_name);
			s_scenes[_name] = _build;
		}

		// Reads the saved settings and loads the first scene.
		public static void Start(string _firstScene)
		{
			PlayerPrefs.Load();
			Application.LoadLevel(_firstScene);
			LoadPending();
		}

		// Each hold is a new press of its keys.
		public static void Hold(IEnumerable<KeyCode> _keys)
		{
			s_held = new HashSet<KeyCode>(_keys);
			s_heldBefore.Clear();
		}

		// Holds fingers at these points: a new finger begins, one held on stays.
		public static void Touch(IEnumerable<Vector2> _points)
		{
			bool held = s_touches.Count > 0;
			s_touches = _points.Select(p => new Touch { position = p, phase = held ? TouchPhase.Stationary : TouchPhase.Began }).ToList();
		}

		public static void Step()
		{
			MonoBehaviour[] scripts = StartNew();
			foreach (MonoBehaviour s in scripts.Where(s => !s.m_destroyed && s.enabled && s.gameObject.active))
				Call(s, "Update");
			foreach (KeyValuePair<MonoBehaviour, Func<bool>> r in s_routines.ToArray())
				if (!r.Key || !r.Key.gameObject.active || !r.Value())
					s_routines.Remove(r);
			Triggers();
			s_heldBefore = new HashSet<KeyCode>(s_held);
			LoadPending();
		}

		// Sends a message (OnApplicationPause, OnApplicationQuit, ...) to every live script.
		public static void Send(string _message, params object[] _args)
		{
			foreach (MonoBehaviour s in Live().ToArray())
				Call(s, _message, _args);
		}

		// The app quits as Unity would: OnApplicationQuit, then the settings are saved.
		public static void Quit()
		{
			if (Quitted)
				return;
			Quitted = true;
			Send("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static void Reset()
		{
			foreach (GameObject o in Objects)
				Object.Destroy(o);
			s_routines.Clear();
			s_overlaps.Clear();
			PlayerPrefs.s_values.Clear();
			PrefsFile = null;
			Quitted = false;
			Output.Clear();
			s_loadedScene = s_pendingScene = null;
			s_held.Clear();
			s_touches.Clear();
			Time.timeScale = 1.0f;
			Screen.width = 1280;
			EtceteraAndroid.Reset();
			IABAndroid.Reset();
		}

		// Start runs once, before a script's first Update; a loaded scene's scripts start as it loads.
		static MonoBehaviour[] StartNew()
		{
			MonoBehaviour[] scripts = Live().ToArray();
			foreach (MonoBehaviour s in scripts.Where(s => !s.m_started))
			{
				s.m_started = true;
				IEnumerator routine = Call(s, "Start") as IEnumerator;
				if (routine != null)
					StartCoroutine(s, routine);
			}
			return scripts;
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return s_objects.Where(o => o.active).SelectMany(o => o.m_components.OfType<MonoBehaviour>()).Where(s => s.enabled);
		}

		// Calls a method by name, private ones too, as Unity calls its messages; a script without it is skipped.
		internal static object Call(Component _script, string _method, params object[] _args)
		{
			for (Type t = _script.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, _args.Select(a => a.GetType()).ToArray(), null);
				if (m != null)
					return m.Invoke(_script, _args);
			}
			return null;
		}

		// Runs to the first yield at once, then on by scaled time: null waits a frame, WaitForSeconds its
		// time, a load or a request until it is done.
		internal static void StartCoroutine(MonoBehaviour _owner, IEnumerator _routine)
		{
			float waited = 0.0f;
			Func<bool> next = null;
			next = () =>
			{
				object wait = _routine.Current;
				WaitForSeconds seconds = wait as WaitForSeconds;
				AsyncOperation load = wait as AsyncOperation;
				WWW request = wait as WWW;
				waited += Time.deltaTime;
				if ((seconds != null && waited < seconds.m_seconds) || (load != null && !load.isDone) || (request != null && !request.isDone))
					return true;
				waited = 0.0f;
				return _routine.MoveNext();
			};
			if (_routine.MoveNext())
				s_routines.Add(new KeyValuePair<MonoBehaviour, Func<bool>>(_owner, next));
		}

		// OnTriggerEnter goes to both objects when two enabled colliders of unrelated objects start to overlap.
		static void Triggers()
		{
			Collider[] colliders = s_objects.Where(o => o.Visible()).SelectMany(o => o.m_components.OfType<Collider>()).Where(c => c.enabled).ToArray();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Tuple<Collider, Collider> pair = Tuple.Create(a, b);
					if (Related(a.transform, b.transform) || Related(b.transform, a.transform) || !a.bounds.Intersects(b.bounds))
						s_overlaps.Remove(pair);
					else if (s_overlaps.Add(pair))
					{
						foreach (MonoBehaviour s in a.GetComponents<MonoBehaviour>())
							if (a && b) Call(s, "OnTriggerEnter", b);
						foreach (MonoBehaviour s in b.GetComponents<MonoBehaviour>())
							if (a && b) Call(s, "OnTriggerEnter", a);
					}
				}
		}

		static bool Related(Transform _child, Transform _ancestor)
		{
			return _child == _ancestor || (_child.parent && Related(_child.parent, _ancestor));
		}

		// A load keeps only the objects marked DontDestroyOnLoad; the new scene's scripts start before the next frame.
		static void LoadPending()
		{
			if (s_pendingScene == null)
				return;
			string scene = s_pendingScene;
			AsyncOperation load = s_pendingLoad;
			s_pendingScene = null;
			foreach (GameObject o in Objects.Where(o => !o.m_keep && !o.transform.parent))
				Object.Destroy(o);
			s_loadedScene = scene;
			Print("scene: " + scene);
			s_scenes[scene]();
			load.isDone = true;
			StartNew();
		}
	}
}
