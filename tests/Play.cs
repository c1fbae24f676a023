/*
 * Statically imported helpers. Start and Run forward to Game, and the rest read state off named
 * objects. Pref's -99 fallback lets tests assert "never stored" or "deleted".
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game as the example does: a fresh start, then the example's commands.</summary>
static class Play
{
	public static void Start(bool demo = false) { Game.Start(demo); }

	public static void Run(params string[] lines)
	{
		// Commands run strictly in order, one call per line.
		foreach (string line in lines) Game.Run(line);
	}

	public static int Scene { get { return SceneManager.GetActiveScene().buildIndex; } }
	public static GameObject Named(string name) { return Game.Named(name); }
	public static string Text(string name) { return Named(name).GetComponent<Text>().text; }
	/// <summary>
	/// Reads the Text on the child named "Text", which holds a button's caption.
	/// </summary>
	public static string Label(string name) { return Named(name).transform.FindChild("Text").GetComponent<Text>().text; }
	public static float Alpha(string name) { return Named(name).GetComponent<CanvasGroup>().alpha; }
	public static float Value(string name) { return Named(name).GetComponent<Slider>().value; }
	public static int Pref(string key, int fallback = -99) { return PlayerPrefs.GetInt(key, fallback); }
}
