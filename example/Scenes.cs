/*
 * Builds each scene of the game, by build index, with just the objects, components and field
 * links that its scripts look up. Art is a blank, named placeholder.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>The start option --demo: the menu's demoversion field.</summary>
	public static bool Demo;

	/// <summary>
	/// Indices 0 to 13 are all taken. 6 to 10 are the five plain levels in array order, and 12 is
	/// the only level built with the 3D copy's scripts.
	/// </summary>
	public static void Register()
	{
		Player.AddScene(0, "menu", Menu);
		Player.AddScene(1, "setup", Setup);
		Player.AddScene(2, "settings", Settings);
		Player.AddScene(3, "trim", Trim);
		Player.AddScene(4, "serial", Serial);
		Player.AddScene(5, "betaexpired", () => Obj("betaexpired").AddComponent<betaexpiredscript>());
		string[] levels = { "desert", "forest", "garage_18", "rocks", "factory" };
		// levels[i] is read at once and the lambda uses no loop variable, so all five scenes build
		// the same plain level. For example, i = 2 registers index 8 as garage_18.
		for (int i = 0; i < levels.Length; i++) Player.AddScene(6 + i, levels[i], () => Level(false));
		Player.AddScene(11, "setup_axes", SetupAxes);
		Player.AddScene(12, "garage_12", () => Level(true));
		Player.AddScene(13, "ball", Ball);
	}

	static void Menu()
	{
		menu_guimanagerscript menu = Obj("GUImanager").AddComponent<menu_guimanagerscript>();
		// Demo is read at build time, so each load of scene 0 takes the value Demo has then.
		menu.demoversion = Demo;
		menu.logoimage = Art("logo");
		menu.helpscreenimage = Art("helpscreen");
		menu.button_forest_fullversiononly = Art("button_forest_fullversiononly");
		menu.button_rocks_fullversiononly = Art("button_rocks_fullversiononly");
		menu.button_carpark_fullversiononly = Art("button_carpark_fullversiononly");
		menu.button_factory_fullversiononly = Art("button_factory_fullversiononly");
		menu.loadingbild = Art("loading");
		Obj("Image").AddComponent<Image>().sprite = menu.logoimage;
		foreach (string id in new[] { "inputselect", "setup", "throttlezeroselect", "deadzone", "mode_touch", "settings", "help", "quit",
			"desert", "forest", "rocks", "garage", "factory", "getthefullversion", "highrez", "lowrez" })
			Button("button_" + id);
		// i runs from 0 to 5 inclusive, giving six buttons, button_quality0 to button_quality5.
		for (int i = 0; i <= 5; i++) Button("button_quality" + i);
		Obj("highrez_text").AddComponent<Text>();
		Obj("lowrez_text").AddComponent<Text>();
		Obj("Slidervolume").AddComponent<Slider>();
	}

	static void Setup()
	{
		kontrollscript_buttons setup = Obj("setup").AddComponent<kontrollscript_buttons>();
		setup.bild = Pictures("setup");
		Lines(3);
		Obj("Image").AddComponent<Image>();
		for (int i = 1; i <= 20; i++) Button("Button " + i, "" + i);
		Button("Button_ok", "OK");
		Button("Button_cancel", "Cancel");
	}

	static void SetupAxes()
	{
		kontrollscript setup = Obj("setup").AddComponent<kontrollscript>();
		setup.bild = Pictures("setup_axes");
		Lines(2);
		Obj("Image").AddComponent<Image>();
		for (int i = 1; i <= 20; i++) Obj("Text" + i).AddComponent<Text>().text = "" + i;
		Button("Button", "OK");
	}

	static void Settings()
	{
		Obj("settings").AddComponent<settingsscript>();
		foreach (string name in new[] { "throttle", "yaw", "cyclic", "selflevelling", "cameraangle", "cameraFOV", "mass", "drag", "angulardrag", "gravity" })
		{
			// Ten sliders such as Sliderthrottle each get their own child named Slidertext.
			// Because the ten children share that name, Game.Named reaches only one of them.
			GameObject slider = Obj("Slider" + name);
			slider.AddComponent<Slider>();
			Obj("Slidertext", slider.transform).AddComponent<Text>();
		}
		foreach (string id in new[] { "expo", "videostatic", "motionblur", "autozoom", "groundsound" }) Button("button_" + id);
	}

	static void Trim()
	{
		Obj("trim").AddComponent<joystick_trim>();
		foreach (string side in new[] { "lefthorizontal", "leftvertical", "righthorizontal", "rightvertical" })
		{
			Obj(side + "scale").AddComponent<Slider>();
			Obj(side + "trim").AddComponent<Slider>();
		}
		Obj("leftcircle").AddComponent<Image>();
		Obj("rightcircle").AddComponent<Image>();
	}

	static void Serial()
	{
		Obj("serial").AddComponent<serialscript>();
		Obj("Texten").AddComponent<Text>();
		Obj("Text", Obj("InputField").transform).AddComponent<Text>();
	}

	static void Ball()
	{
		GameObject ball = Obj("Ball");
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<force>().speed = 500;
	}

	/// <summary>A flight level; copy3d gives the 3D copy's drone and in-flight menu.</summary>
	static void Level(bool copy3d)
	{
		// In a level only the drone gets a Rigidbody, so Game's trigger command finds it as the
		// body.
		GameObject drone = Obj("qav250");
		drone.AddComponent<Rigidbody>();
		for (int i = 0; i < 4; i++) drone.AddComponent<AudioSource>();

		GameObject ground = Obj("CameraGround");
		ground.transform.position = new Vector3(0, 2, -10);
		Camera cam1 = ground.AddComponent<Camera>();
		ground.AddComponent<AudioListener>();
		ground.AddComponent<camera_lookat>().target = drone.transform;

		// As a child of the drone, the FPV camera's world position follows the drone's, since the
		// stub Transform adds the parent's position.
		GameObject fpv = Obj("CameraFPV", drone.transform);
		Camera cam2 = fpv.AddComponent<Camera>();
		fpv.AddComponent<AudioListener>();
		fpv.AddComponent<OLDTVScreen>().shader = new Shader { name = "OLDTVScreen" };
		fpv.AddComponent<AmplifyMotionEffect>();

		GameObject touchCamera = Obj("CNControlCamera");
		touchCamera.AddComponent<Camera>();
		// The touchpads' local x picks their screen half. In the stub controller, a negative x
		// takes touches that begin in the left half, so left needs x below 0 and right needs x of
		// 0 or more.
		CNTouchpad left = Obj("CNTouchpad left", touchCamera.transform).AddComponent<CNTouchpad>();
		left.transform.localPosition = new Vector3(-1, 0, 0);
		CNTouchpad right = Obj("CNTouchpad right", touchCamera.transform).AddComponent<CNTouchpad>();
		right.transform.localPosition = new Vector3(1, 0, 0);
		// The two flight scripts are separate types with the same joystick fields, so each branch
		// wires its own.
		if (copy3d)
		{
			_copy_3d_addforce flight = drone.AddComponent<_copy_3d_addforce>();
			flight.MovementJoystick = left;
			flight.MovementJoystickright = right;
		}
		else
		{
			addforce flight = drone.AddComponent<addforce>();
			flight.MovementJoystick = left;
			flight.MovementJoystickright = right;
		}

		GameObject menu = Obj("menu");
		// These five buttons are children of menu. While menu is inactive they are not active in
		// the hierarchy, and the click command does not reach them.
		foreach (string name in new[] { "stabilizertoggle", "ratestoggle", "lapsbutton", "Pausbutton", "Racebutton" }) Button(name, "", menu.transform);
		Obj("Timer").AddComponent<Text>();
		Obj("laptimes").AddComponent<Text>();
		for (int i = 1; i <= 5; i++) Obj("Lampa " + i).AddComponent<CanvasGroup>();
		GameObject lampSound = Obj("Lampa_ljud");
		for (int i = 0; i < 5; i++) lampSound.AddComponent<AudioSource>();
		Obj("Directional light").AddComponent<Light>();
		for (int i = 1; i <= 3; i++)
		{
			GameObject gate = Obj("Gate " + i);
			// Gates stand 3 up at z = 20, 40 and 60; gate 2, for example, is at (0, 3, 40).
			gate.transform.position = new Vector3(0, 3, 20 * i);
			gate.AddComponent<Collider>();
			// Each gate light is a child at local zero, so it shares its gate's world position.
			Obj("Gate light " + i, gate.transform).AddComponent<Light>();
		}

		if (copy3d)
		{
			_copy_3d_GUImanager gui = Obj("GUImanager").AddComponent<_copy_3d_GUImanager>();
			gui.cam1 = cam1;
			gui.cam2 = cam2;
			gui.menu = menu;
		}
		else
		{
			GUImanager gui = Obj("GUImanager").AddComponent<GUImanager>();
			gui.cam1 = cam1;
			gui.cam2 = cam2;
			gui.menu = menu;
		}
	}

	static GameObject Obj(string name, Transform parent = null)
	{
		GameObject o = new GameObject(name);
		o.transform.SetParent(parent);
		return o;
	}

	/// <summary>A UI button: its picture, alpha and the Text child that holds its label.</summary>
	static GameObject Button(string name, string label = "", Transform parent = null)
	{
		GameObject button = Obj(name, parent);
		button.AddComponent<Image>();
		button.AddComponent<CanvasGroup>();
		button.AddComponent<Button>();
		// Each button's label sits in a child named Text, which is why one scene holds many
		// objects of that name and the type command goes through FindChild.
		Obj("Text", button.transform).AddComponent<Text>().text = label;
		return button;
	}

	static void Lines(int count)
	{
		for (int i = 1; i <= count; i++) Obj("Textlinje " + i).AddComponent<Text>();
	}

	static Sprite[] Pictures(string scene)
	{
		// Always five sprites, named scene_0 to scene_4; "setup_axes" gives setup_axes_0 to
		// setup_axes_4.
		Sprite[] pictures = new Sprite[5];
		for (int i = 0; i < pictures.Length; i++) pictures[i] = Art(scene + "_" + i);
		return pictures;
	}

	static Sprite Art(string name)
	{
		// A new Sprite is made on every call, so two calls with the same name give two different
		// objects.
		return new Sprite { name = name };
	}
}
