// Stand-in for the Unity engine: time, screen, keys, preferences and the log.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>The last frame's length times timeScale.</summary>
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		/// <summary>Scaled seconds since the start.</summary>
		public static float time => (float)EngineLoop.time;
	}

	public static class Screen
	{
		public static int width => 720;
		public static int height => 1280;
	}

	public enum KeyCode { None, LeftArrow, RightArrow }

	public static class Input
	{
		/// <summary>True during the one frame after the host pressed the key.</summary>
		public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == EngineLoop.pressed;
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}

	public static class Debug
	{
		public static void Log(object message) => System.Console.Error.WriteLine(message);
	}
}
