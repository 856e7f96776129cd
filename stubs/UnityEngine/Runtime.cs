// Stand-in for the Unity engine's services (not the engine): settings, time, input, scene loading and web
// requests, as far as the scripts call them. The host side in Engine.cs drives them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> s_values = new Dictionary<string, object>();

		static T Get<T>(string _key, T _default)
		{
			object value;
			return s_values.TryGetValue(_key, out value) && value is T ? (T)value : _default;
		}

		public static int GetInt(string _key) { return Get(_key, 0); }
		public static float GetFloat(string _key) { return Get(_key, 0f); }
		public static string GetString(string _key) { return Get(_key, ""); }
		public static void SetInt(string _key, int _value) { s_values[_key] = _value; }
		public static void SetFloat(string _key, float _value) { s_values[_key] = _value; }
		public static void SetString(string _key, string _value) { s_values[_key] = _value; }

		// One "type key value" line each, in the file the host names; nothing is written without one.
		public static void Save()
		{
			if (Engine.PrefsFile != null)
				File.WriteAllLines(Engine.PrefsFile, s_values.Select(p => string.Format(CultureInfo.InvariantCulture, "{0}\t{1}\t{2}", p.Value.GetType().Name, p.Key, p.Value)));
		}

		internal static void Load()
		{
			if (Engine.PrefsFile == null || !File.Exists(Engine.PrefsFile))
				return;
			s_values.Clear();
			foreach (string[] f in File.ReadAllLines(Engine.PrefsFile).Select(l => l.Split('\t')))
				s_values[f[1]] = f[0] == "Int32" ? int.Parse(f[2]) : f[0] == "Single" ? (object)float.Parse(f[2], CultureInfo.InvariantCulture) : f[2];
		}
	}

	public static class Debug
	{
		public static void Log(object _message) { Engine.Print("log: " + _message); }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float _seconds) { m_seconds = _seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone;
	}

	public static class Application
	{
		public static int loadedLevel { get { return Engine.s_sceneOrder.IndexOf(Engine.s_loadedScene); } }
		public static void LoadLevel(string _name) { LoadLevelAsync(_name); }
		public static void LoadLevel(int _index) { LoadLevel(Engine.s_sceneOrder[_index]); }

		// The load happens at the end of the frame.
		public static AsyncOperation LoadLevelAsync(string _name)
		{
			Engine.s_pendingScene = _name;
			Engine.s_pendingLoad = new AsyncOperation();
			return Engine.s_pendingLoad;
		}

		public static void Quit() { Engine.Quit(); }
	}

	public static class Time
	{
		public static float timeScale = 1.0f;
		public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
	}

	public enum KeyCode { Space, A, D, Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static Touch[] touches { get { return Engine.s_touches.ToArray(); } }
		public static bool GetKey(KeyCode _key) { return Engine.s_held.Contains(_key); }
		public static bool GetKeyDown(KeyCode _key) { return Engine.s_held.Contains(_key) && !Engine.s_heldBefore.Contains(_key); }
	}

	public static class Screen
	{
		public static int width = 1280;
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color ambientLight;
	}

	public static class Random
	{
		internal static System.Random s_random = new System.Random();
		public static int Range(int _min, int _max) { return _max > _min ? s_random.Next(_min, _max) : _min; }
	}

	// Reads http://host/path?query from the file host/path under the folder named by WWW_ROOT; with no such
	// file the request ends with empty text. It is done at once.
	public class WWW
	{
		public string text = "";
		public Texture2D texture;
		public bool isDone = true;
		private string m_url;

		public WWW(string _url)
		{
			m_url = _url;
			Uri uri = new Uri(_url);
			string root = Environment.GetEnvironmentVariable("WWW_ROOT");
			string file = root == null ? null : Path.Combine(root, uri.Host + uri.AbsolutePath);
			Engine.Print("request: " + _url);
			if (file == null || !File.Exists(file))
				return;
			byte[] bytes = File.ReadAllBytes(file);
			text = System.Text.Encoding.UTF8.GetString(bytes);
			// A PNG gives its own size; anything else is a blank 8 by 8 placeholder.
			bool png = bytes.Length > 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
			texture = png ? new Texture2D(BigEndian(bytes, 16), BigEndian(bytes, 20)) : new Texture2D(8, 8);
		}

		static int BigEndian(byte[] _b, int _at) { return _b[_at] << 24 | _b[_at + 1] << 16 | _b[_at + 2] << 8 | _b[_at + 3]; }

		public override string ToString() { return m_url; }
	}
}
