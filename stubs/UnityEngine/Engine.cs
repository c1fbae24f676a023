/*
 * Stand-in for Unity's static services: PlayerPrefs in memory, Time, Input as the example sets it,
 * Cursor, QualitySettings, Screen, Application, Random, Debug, SystemInfo, and the attributes the
 * scripts carry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs are kept in memory only and lost when the program ends, unlike Unity, which saves
		/// them between runs.
		/// </summary>
		private static readonly SortedDictionary<string, int> store = new SortedDictionary<string, int>(StringComparer.Ordinal);

		public static int GetInt(string key, int defaultValue = 0) { return store.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { store[key] = value; }
		public static void DeleteAll() { store.Clear(); }
		/// <summary>For the example's prefs command.</summary>
		public static IEnumerable<KeyValuePair<string, int>> All { get { return store.ToList(); } }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public enum KeyCode { None, Space, Escape, C, L, P, R, S, T, V, W, F12 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
		private static readonly List<Touch> fingers = new List<Touch>();

		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches { get { return fingers.ToArray(); } }

		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Key(name)); }
		public static bool GetKey(KeyCode key) { return held.Contains(key) || pressed.Contains(key); }
		public static bool GetKey(string name) { return GetKey(Key(name)); }

		/// <summary>Unity's key strings ("escape", "space", "w", "f12") to key codes.</summary>
		public static KeyCode Key(string name)
		{
			if (!Enum.TryParse(name, true, out KeyCode key) || key == KeyCode.None) throw new ArgumentException("Input Key named: " + name + " is unknown");
			return key;
		}

		// Set by the example, as a player's devices would.
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void PressKey(KeyCode key) { pressed.Add(key); }
		public static void HoldKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }

		public static void SetTouch(int fingerId, Vector2 position)
		{
			int i = fingers.FindIndex(t => t.fingerId == fingerId);
			Touch touch = new Touch { fingerId = fingerId, position = position, phase = i < 0 ? TouchPhase.Began : TouchPhase.Moved };
			if (i < 0) fingers.Add(touch); else fingers[i] = touch;
		}

		public static void LiftTouch(int fingerId)
		{
			int i = fingers.FindIndex(t => t.fingerId == fingerId);
			if (i >= 0) fingers[i] = new Touch { fingerId = fingerId, position = fingers[i].position, phase = TouchPhase.Ended };
		}

		internal static void EndFrame()
		{
			pressed.Clear();
			fingers.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < fingers.Count; i++)
				fingers[i] = new Touch { fingerId = fingers[i].fingerId, position = fingers[i].position, phase = TouchPhase.Stationary };
		}

		internal static void Reset()
		{
			axes.Clear();
			pressed.Clear();
			held.Clear();
			fingers.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	public static class QualitySettings
	{
		private static int level = 5;

		public static int GetQualityLevel() { return level; }
		/// <summary>
		/// applyExpensiveChanges is ignored here, whereas Unity uses it to decide whether costly
		/// settings such as anti-aliasing change at once.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 800;

		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class Application
	{
		/// <summary>
		/// Prints and sets Player.hasQuit, which Game's loops stop on, unlike Unity, which closes
		/// the player.
		/// </summary>
		public static void Quit()
		{
			Console.WriteLine("Application quit");
			Player.hasQuit = true;
		}

		public static void OpenURL(string url)
		{
			// Prints and records the URL instead of opening it, as Unity does.
			Console.WriteLine("Opened URL " + url);
			Player.openedURL = url;
		}
	}

	public static class Random
	{
		private static readonly System.Random source = new System.Random();

		public static float value { get { return (float)source.NextDouble(); } }
		public static int Range(int min, int max) { return source.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class SystemInfo
	{
		public static bool supportsImageEffects { get { return true; } }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, whereas Unity adds the required component when the script is added.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class HideInInspector : Attribute { }

	public class SerializeField : Attribute { }
}
