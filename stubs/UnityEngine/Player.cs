/*
 * Stand-in for the Unity player loop, which the example drives: scene builders by build index,
 * scene loading at the end of a frame or command, Awake and Start, and the frame itself
 * (FixedUpdate, one physics step, Update).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Player
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
		internal static int? pendingScene;

		public static Scene activeScene { get; private set; }
		public static bool hasQuit { get; internal set; }
		public static string openedURL { get; internal set; }

		/// <summary>A fresh start of the program: no scene, no prefs, engine settings at their defaults.</summary>
		public static void Boot()
		{
			UnloadScene();
			scenes.Clear();
			pendingScene = null;
			activeScene = default;
			hasQuit = false;
			openedURL = null;
			PlayerPrefs.DeleteAll();
			Input.Reset();
			Time.time = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			AudioListener.volume = 1;
			Cursor.visible = true;
			QualitySettings.SetQualityLevel(5, true);
			Screen.SetResolution(1280, 800, true);
			Physics.gravity = new Vector3(0, -9.81f, 0);
		}

		public static void AddScene(int buildIndex, string name, Action build)
		{
			scenes[buildIndex] = (name, build);
		}

		/// <summary>Loads the scene that LoadScene asked for, if any: called at the end of each frame and command.</summary>
		public static void ApplySceneLoad()
		{
			if (pendingScene == null) return;
			int index = pendingScene.Value;
			pendingScene = null;
			if (!scenes.TryGetValue(index, out (string name, Action build) scene))
			{
				Console.WriteLine("Scene " + index + " has no builder");
				return;
			}
			UnloadScene();
			activeScene = new Scene(index, scene.name);
			Console.WriteLine("Loaded scene " + index + " (" + scene.name + ")");
			scene.build();
			StartScripts();
		}

		private static void UnloadScene()
		{
			foreach (GameObject o in objects) o.Destroy();
			objects.Clear();
		}

		public static void Frame()
		{
			StartScripts();
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
			if (Time.timeScale > 0)
			{
				Send("FixedUpdate");
				foreach (Rigidbody body in Running<Rigidbody>()) body.Step(Time.deltaTime);
			}
			StartScripts();
			Send("Update");
			Input.EndFrame();
			ApplySceneLoad();
		}

		private static void StartScripts()
		{
			foreach (MonoBehaviour script in Running<MonoBehaviour>().Where(s => !s.awoken))
			{
				script.awoken = true;
				script.Send("Awake", null);
			}
			foreach (MonoBehaviour script in Running<MonoBehaviour>().Where(s => !s.started))
			{
				if (!Runs(script)) continue;
				script.started = true;
				script.Send("Start", null);
			}
		}

		private static void Send(string message)
		{
			foreach (MonoBehaviour script in Running<MonoBehaviour>())
				if (script.started && Runs(script))
					script.Send(message, null);
		}

		private static bool Runs(MonoBehaviour script)
		{
			return script.enabled && script.gameObject.activeInHierarchy && !script.destroyed;
		}

		private static List<T> Running<T>()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();
		}
	}
}
