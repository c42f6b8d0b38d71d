// Stand-in for Unity's runtime services (UnityEngine.Time, Screen, Application, Input,
// PlayerPrefs, Debug, JsonUtility, RenderSettings, WWW, WaitForSeconds): time simulated from
// the frames, input and preferences in memory, and no network.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, realtimeSinceStartup, timeScale = 1;
		public static int frameCount;
		internal static void reset() { time = deltaTime = realtimeSinceStartup = 0; timeScale = 1; frameCount = 0; }
		internal static void advance(float dt)
		{
			frameCount++;
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public enum RuntimePlatform { WindowsEditor, WindowsPlayer, WindowsWebPlayer, Android, IPhonePlayer }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static string loadedLevelName = "";
		// The scene changes at the end of the frame.
		public static void LoadLevel(string name) { Engine.pending_level = name; }
		public static void LoadLevelAsync(string name) { LoadLevel(name); }
		public static void Quit() { Engine.quitting = true; }
		/// <summary>
		/// Only logs the address, while Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	// The player's input, set by the host for the next frame: a key is down for one frame, the
	// axes hold until they are set again, a touch holds from began to ended.
	public static class Input
	{
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> keys = new HashSet<string>();
		static List<Touch> fingers = new List<Touch>();
		// There is no mouse here: the player types.
		public static Vector3 mousePosition;

		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
		public static bool GetKeyDown(string name) { return keys.Contains(name); }
		/// <summary>
		/// True only in the frame the key was pressed, since end_frame clears the keys, whereas
		/// Unity's GetKey stays true for as long as the key is held.
		/// </summary>
		public static bool GetKey(string name) { return keys.Contains(name); }
		/// <summary>
		/// Always false here, while Unity reports true in the frame a mouse button is released.
		/// </summary>
		public static bool GetMouseButtonUp(int button) { return false; }
		public static int touchCount { get { return fingers.Count; } }
		public static Touch[] touches { get { return fingers.ToArray(); } }

		public static void set_axis(string axisName, float value) { axes[axisName] = Mathf.Clamp(value, -1, 1); }
		public static void press(string key) { keys.Add(key); }
		public static void touch(float x, float y, TouchPhase phase)
		{
			fingers.Clear();
			fingers.Add(new Touch { position = new Vector2(x, y), phase = phase });
		}

		internal static void end_frame()
		{
			keys.Clear();
			fingers.RemoveAll(f => f.phase == TouchPhase.Ended || f.phase == TouchPhase.Canceled);
			for (int i = 0; i < fingers.Count; i++) {
				Touch t = fingers[i];
				t.phase = TouchPhase.Stationary;
				fingers[i] = t;
			}
		}

		internal static void reset() { axes.Clear(); end_frame(); fingers.Clear(); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }
		/// <summary>
		/// Does nothing: preferences live only in memory and are lost when the process ends, while
		/// Unity writes them to disk.
		/// </summary>
		public static void Save() { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	public static class JsonUtility
	{
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true }); }
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WWWForm
	{
		public Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
	}

	// There is no network here: every request ends at once with an error.
	public class WWW
	{
		public string url, error, text = "";
		public Texture2D texture;
		public WWW(string url) { this.url = url; error = "Cannot connect to destination host: " + (url == "" ? "(no address)" : url); }
		public WWW(string url, WWWForm form) : this(url) { }
	}

	public class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}
}
