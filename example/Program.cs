/*
 * Plays the engine player's part: loads the scenes, runs the frames and feeds the input that a
 * player types, one command a line, from standard input. See README.md for the commands.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
	/// <summary>
	/// Commands run until standard input ends or a script's Application.Quit sets Player.hasQuit.
	/// The quit flag is tested before the next line is read, so no command after the quitting one
	/// runs.
	/// </summary>
	public static void Main(string[] args)
	{
		Start(args.Contains("--demo"));
		string line;
		while (!Player.hasQuit && (line = Console.ReadLine()) != null) Run(line);
	}

	/// <summary>Starts the program afresh in scene 0.</summary>
	public static void Start(bool demo)
	{
		Player.Boot();
		// Scenes.Menu copies Demo into the menu script when it builds scene 0, so Demo has to be
		// set before that build.
		Scenes.Demo = demo;
		Scenes.Register();
		SceneManager.LoadScene(0);
		Player.ApplySceneLoad();
	}

	/// <summary>
	/// Text after a # is dropped and the rest is split into words, so "key space # jump" runs
	/// Command("key", ["space"]). A blank or comment-only line does nothing. A command that throws
	/// one of the caught exceptions is reported and the loop goes on.
	/// </summary>
	public static void Run(string line)
	{
		int hash = line.IndexOf('#');
		string[] words = (hash < 0 ? line : line.Substring(0, hash)).Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		try
		{
			Command(words[0], words.Skip(1).ToArray());
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is NullReferenceException)
		{
			Console.WriteLine("Can't do that: " + line.Trim() + " (" + e.Message + ")");
		}
		Player.ApplySceneLoad();
	}

	static void Command(string command, string[] args)
	{
		// One-argument commands read rest, the words joined again with single spaces, so a name
		// that contains a space, such as "Gate 1", still matches.
		string rest = string.Join(" ", args);
		switch (command)
		{
			case "scene": SceneManager.LoadScene(int.Parse(rest)); break;
			// With no words, ClickButton gets null. Otherwise each active script that has
			// ClickButton gets the joined words, as in "click OK".
			case "click": Scripts("ClickButton", args.Length == 0 ? null : rest); break;
			case "call": Scripts(rest, null); break;
			// key also runs one frame, so scripts can see GetKeyDown. hold and release only change
			// the held set and advance no frame.
			case "key": Input.PressKey(Input.Key(rest)); Player.Frame(); break;
			case "hold": Input.HoldKey(Input.Key(rest), true); break;
			case "release": Input.HoldKey(Input.Key(rest), false); break;
			case "axis": Input.SetAxis(args[0], Number(args[1])); break;
			case "mouse": Input.mousePosition = new Vector3(Number(args[0]), Number(args[1]), 0); break;
			case "touch": Input.SetTouch(int.Parse(args[0]), new Vector2(Number(args[1]), Number(args[2]))); break;
			case "lift": Input.LiftTouch(int.Parse(rest)); break;
			// Every word but the last names the object and the last is the value, so "slider
			// Slidervolume 0.5" sets 0.5. An object without a Slider gives a
			// NullReferenceException, which Run reports.
			case "slider": Named(string.Join(" ", args.SkipLast(1))).GetComponent<Slider>().value = Number(args[^1]); break;
			case "type": Named(args[0]).transform.FindChild("Text").GetComponent<Text>().text = string.Join(" ", args.Skip(1)); break;
			case "trigger": Body().SendMessage("OnTriggerEnter", Named(rest).GetComponent<Collider>()); break;
			case "frames": for (int i = int.Parse(rest); i > 0 && !Player.hasQuit; i--) Player.Frame(); break;
			case "suspend": Windows8Handler.PauseGame(true); break;
			case "resume": Windows8Handler.PauseGame(false); break;
			case "show": Show(rest); break;
			case "prefs": foreach (var pref in PlayerPrefs.All) Console.WriteLine(pref.Key + " = " + pref.Value); break;
			default: throw new ArgumentException("unknown command");
		}
	}

	static void Scripts(string method, string value)
	{
		// The array is fixed before the loop, so objects a script creates are not reached.
		// activeInHierarchy is tested as each object comes up, so an object that an earlier script
		// deactivates is skipped.
		foreach (GameObject o in Resources.FindObjectsOfTypeAll<GameObject>().Where(o => o.activeInHierarchy))
			o.SendMessage(method, value);
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>The scene's object of that name, active or not.</summary>
	public static GameObject Named(string name)
	{
		// When names repeat, the first match in the returned array wins, for example among the
		// many children that Scenes.Button names Text.
		GameObject found = Resources.FindObjectsOfTypeAll<GameObject>().FirstOrDefault(o => o.name == name);
		if (found == null) throw new ArgumentException("no object " + name);
		return found;
	}

	/// <summary>The flying body: the scene's object with a Rigidbody.</summary>
	static GameObject Body()
	{
		return Resources.FindObjectsOfTypeAll<GameObject>().First(o => o.GetComponent<Rigidbody>() != null);
	}

	static void Show(string name)
	{
		if (name.Length > 0)
		{
			Show(Named(name).transform, 0);
			return;
		}
		Scene scene = SceneManager.GetActiveScene();
		Console.WriteLine(FormattableString.Invariant($"scene {scene.buildIndex} {scene.name}; time scale {Time.timeScale}; volume {AudioListener.volume}; cursor {(Cursor.visible ? "shown" : "hidden")}; quality {QualitySettings.GetQualityLevel()}; resolution {Screen.width}x{Screen.height}; URL opened {Player.openedURL ?? "none"}"));
		foreach (GameObject o in Resources.FindObjectsOfTypeAll<GameObject>().Where(o => o.transform.parent == null))
			Show(o.transform, 0);
	}

	static void Show(Transform t, int depth)
	{
		GameObject o = t.gameObject;
		string s = new string(' ', depth * 2) + o.name + (o.activeSelf ? "" : " (inactive)");
		foreach (Component c in o.GetComponents<Component>())
		{
			if (c is Text text) s += " | text \"" + text.text.Replace("\r\n", " ") + "\" colour " + text.color;
			if (c is Image image) s += " | sprite " + (image.sprite ? image.sprite.name : "none") + " colour " + image.color;
			if (c is CanvasGroup group) s += " | alpha " + Format(group.alpha);
			if (c is Slider slider) s += " | slider " + Format(slider.value);
			if (c is Camera camera) s += " | camera " + (camera.enabled ? "on" : "off") + " fov " + Format(camera.fieldOfView);
			if (c is AudioListener listener) s += " | listener " + (listener.enabled ? "on" : "off");
			if (c is Light light) s += " | light " + Format(light.intensity);
			if (c is Rigidbody body) s += " | velocity " + body.velocity;
			if (c is OLDTVScreen tv) s += " | static saturation " + Format(tv.screenSaturation) + " noise " + Format(tv.noiseMagnetude) + " vertical " + Format(tv.staticVertical) + " magnitude " + Format(tv.staticMagnetude);
			if (c is AudioSource audio) s += " | audio " + Format(audio.volume) + "/" + Format(audio.pitch) + (audio.isPlaying ? " played" : "");
			// Enabled scripts add nothing; only a switched-off one is named, as in "addforce off".
			if (c is MonoBehaviour script && !script.enabled) s += " | " + c.GetType().Name + " off";
		}
		// The test uses the local offset, but the world position is printed. A touchpad at local
		// (-1, 0, 0) under a camera at the origin shows position (-1, 0, 0), while a gate light at
		// local zero shows none.
		if (t.localPosition != Vector3.zero) s += " | position " + t.position;
		if (t.localEulerAngles != Vector3.zero) s += " | angles " + t.localEulerAngles;
		Console.WriteLine(s);
		for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1);
	}

	static string Format(float f)
	{
		// Gives up to three decimals with trailing zeros dropped: 1 gives "1", 0.5 gives "0.5",
		// 0.12345 gives "0.123".
		return f.ToString("0.###", CultureInfo.InvariantCulture);
	}
}
