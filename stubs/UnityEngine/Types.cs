// Stand-in for the UnityEngine value types, math, time, input, settings and application calls the scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum KeyCode { Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum ScaleMode { ScaleAndCrop }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	public class ExecuteInEditMode : Attribute { }

	public static class Mathf
	{
		public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		/// <summary>t is clamped to 0..1.</summary>
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }

		/// <summary>Eases current toward target as a critically damped spring that settles in about smoothTime.</summary>
		public static float SmoothDamp(float current, float target, ref float velocity, float smoothTime)
		{
			float dt = Time.deltaTime;
			if (dt <= 0) return current;
			float omega = 2f / Math.Max(0.0001f, smoothTime), x = omega * dt;
			float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target, temp = (velocity + omega * change) * dt;
			velocity = (velocity - omega * temp) * decay;
			float result = target + (change + temp) * decay;
			if ((target > current) == (result > target)) { velocity = 0; return target; }
			return result;
		}
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with a fixed 1, so every run draws the same sequence, unlike Unity, which seeds
		/// its generator differently at each start.
		/// </summary>
		static System.Random random = new System.Random(1);
		/// <summary>The top is excluded.</summary>
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
		public static float value { get { return (float)random.NextDouble(); } }
	}

	public static class Time
	{
		public static float deltaTime, time, realtimeSinceStartup, timeScale = 1;
		public static int frameCount;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 by 480, unlike Unity, where these report the real window size.
		/// </summary>
		public static int width = 800, height = 480;
	}

	public static class QualitySettings { public static int vSyncCount; }

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
	}

	public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

	public class AsyncOperation { public bool isDone { get; internal set; } }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	/// <summary>Input for one frame, fed by the start.</summary>
	public static class Input
	{
		static HashSet<string> buttons = new HashSet<string>();
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static List<Touch> feed = new List<Touch>();

		public static bool GetButton(string name) { return buttons.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static Touch[] touches { get { return feed.ToArray(); } }
		public static int touchCount { get { return feed.Count; } }

		/// <summary>
		/// Unity's Input has no such feed. Here these calls add to the sets that the getters read,
		/// until Clear empties them.
		/// </summary>
		public static void PressButton(string name) { buttons.Add(name); }
		public static void PressKey(KeyCode key) { keys.Add(key); }
		public static void AddTouch(Touch touch) { feed.Add(touch); }
		internal static void Clear() { buttons.Clear(); keys.Clear(); feed.Clear(); }
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		public static bool isEditor = false;
		public static int targetFrameRate;

		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation();
			Engine.LoadLevelAsync(name, op);
			return op;
		}
		/// <summary>
		/// Only prints the address, unlike Unity, which opens it in a browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		/// <summary>
		/// Prints Quit and sets a flag instead of closing the player as Unity does.
		/// </summary>
		public static void Quit() { Console.WriteLine("Quit"); Engine.quit = true; }
	}

	/// <summary>Kept in the file named by the setting PLAYER_PREFS, or in memory when it is unset.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> prefs;
		static string file = System.Environment.GetEnvironmentVariable("PLAYER_PREFS");

		static Dictionary<string, JsonElement> Prefs
		{
			get
			{
				if (prefs == null)
					prefs = file != null && File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
				return prefs;
			}
		}

		static void Set(string key, object value)
		{
			Prefs[key] = JsonSerializer.SerializeToElement(value);
			// Writes the whole file on every set, unlike Unity, which saves on Save or at quit.
			if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(prefs));
		}

		public static int GetInt(string key) { return Prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : 0; }
		public static float GetFloat(string key) { return Prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : 0f; }
		public static string GetString(string key) { return Prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : ""; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
	}
}
