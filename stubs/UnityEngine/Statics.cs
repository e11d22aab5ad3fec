// Stand-in for Unity's static services (UnityEngine): time, random, logging, input, screen,
// player prefs, immediate-mode GUI, gizmos and coroutine yields. UnityHost sets what the host owns.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now, levelStart;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeSinceLevelLoad { get { return (float)(now - levelStart); } }
	}

	public static class Random
	{
		/// <summary>
		/// The generator starts from the fixed seed 0, so every run draws the same sequence until
		/// seed is set. Unity seeds it differently at each launch.
		/// </summary>
		internal static System.Random rng = new System.Random(0);

		/// <summary>Reseeds the generator.</summary>
		public static int seed { set { rng = new System.Random(value); } }

		/// <summary>The maximum is left out.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		/// <summary>
		/// NextDouble stays below 1, so max is never returned here. Unity's float Range includes
		/// max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }

		public static float value { get { return (float)rng.NextDouble(); } }
	}

	public static class Debug
	{
		public static void Log(object message, Object context = null) { UnityHost.Write("", message); }
		public static void LogWarning(object message, Object context = null) { UnityHost.Write("Warning: ", message); }
		public static void LogError(object message, Object context = null) { UnityHost.Write("Error: ", message); }
	}

	public enum KeyCode { None, Escape }

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>The player's input for the coming frame, as UnityHost sets it; "Down" lasts one frame.</summary>
	public static class Input
	{
		internal static bool mouseHeld, mouseDown;
		internal static readonly List<Touch> touches = new List<Touch>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }
		public static DeviceOrientation deviceOrientation { get; internal set; }
		public static int touchCount { get { return touches.Count; } }

		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// The stub always reports a fixed 1280 by 720. Unity reports the real window or display
		/// size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	/// <summary>Preferences kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return ints.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public class GUIContent { }

	public class GUILayoutOption { }

	/// <summary>Records what OnGUI draws; a click that the host queued makes the matching Button true once.</summary>
	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }

		public static void Label(string text, params GUILayoutOption[] options) { UnityHost.gui.Add(text); }

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			UnityHost.gui.Add(text);
			int i = UnityHost.guiClicks.FindIndex(c => text.StartsWith(c));
			if (i < 0) return false;
			UnityHost.guiClicks.RemoveAt(i);
			return true;
		}
	}

	/// <summary>Editor drawing: nothing to do here.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly System.Collections.IEnumerator routine;
		internal double resumeAt;
		internal int steppedFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}
	}
}
