// Stand-in for the Unity engine's plain types and services (UnityEngine): vectors, time, random numbers,
// the log, input, the application's settings and PlayerPrefs in memory. Unity is not rebuilt.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		/// <summary>Turns z degrees about z, then x about x, then y about y, as Unity does.</summary>
		public static Quaternion Euler(Vector3 euler) => Axis(new Vector3(0, 1, 0), euler.y) * Axis(new Vector3(1, 0, 0), euler.x) * Axis(new Vector3(0, 0, 1), euler.z);

		static Quaternion Axis(Vector3 axis, float degrees)
		{
			double half = degrees * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct LayerMask { }

	public static class Mathf
	{
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Sign(float f) => f >= 0f ? 1f : -1f;
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();
		/// <summary>max is excluded; an empty range gives min.</summary>
		public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
	}

	public static class Time
	{
		public static float deltaTime, unscaledDeltaTime, time, realtimeSinceStartup;
		public static float timeScale = 1f;

		/// <summary>
		/// realtimeSinceStartup grows only by the seconds each frame is given, unlike Unity, where
		/// it follows the wall clock.
		/// </summary>
		internal static void Advance(float seconds)
		{
			unscaledDeltaTime = seconds;
			deltaTime = seconds * timeScale;
			time += deltaTime;
			realtimeSinceStartup += seconds;
		}

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0f;
			timeScale = 1f;
		}
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log(object message) => Write(message, LogType.Log);
		public static void LogWarning(object message) => Write(message, LogType.Warning);
		public static void LogError(object message) => Write(message, LogType.Error);

		static void Write(object message, LogType type)
		{
			string text = message?.ToString() ?? "Null";
			Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
			Application.Raise(text, type);
		}
	}

	public enum RuntimePlatform { Android, LinuxPlayer }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;

		public static bool isPlaying = true;
		public static string dataPath = "Assets";
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int loadedLevel => SceneManagement.SceneManager.GetActiveScene().buildIndex;

		/// <summary>
		/// The stack trace argument is always empty in this stub, unlike Unity, which passes the
		/// logging call's stack trace.
		/// </summary>
		internal static void Raise(string text, LogType type) => logMessageReceived?.Invoke(text, string.Empty, type);

		internal static void Reset()
		{
			logMessageReceived = null;
			isPlaying = true;
			platform = RuntimePlatform.Android;
		}
	}

	public enum KeyCode { Escape, X }

	public static class Input
	{
		/// <summary>The keys the host holds down.</summary>
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) => held.Contains(key);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Only ints are kept, in a dictionary that lasts for the process, unlike Unity's
		/// PlayerPrefs, which also stores floats and strings and persists them across runs.
		/// </summary>
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static bool HasKey(string key) => values.ContainsKey(key);
		/// <summary>The values live in memory for the run: they are kept as they are set.</summary>
		public static void Save() { }
		public static void DeleteAll() => values.Clear();
	}
}
