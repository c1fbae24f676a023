/*
 * Tests the screens outside flight: button setup, movement setup, trim, settings, activation, beta
 * expiry and the ball scene. Stick input goes through Move, one value per frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class ScreenTests
{
	static string SliderLabel(string name) { return Named(name).transform.FindChild("Slidertext").GetComponent<Text>().text; }

	/// <summary>Moves an axis in steps small enough to count as a stick move.</summary>
	static void Move(string axis, params float[] steps)
	{
		// Each step gets its own frame, so every intermediate value is seen rather than only the
		// last.
		foreach (float step in steps) Run("axis " + axis + " " + step, "frames 1");
	}

	[Fact]
	public void SetupWithButtonsAssignsFourSticksThenOpensTrim()
	{
		Start();
		// Two OK clicks with no stick moved store nothing for lefthoriz.
		Run("scene 1", "frames 20", "click ok", "click ok");
		Assert.Equal(-99, Pref("lefthoriz"));
		Assert.Equal("setup_0", Named("Image").GetComponent<Image>().sprite.name);
		// Axis 3 moved to -0.5 and then -0.9 is stored as axis 3, inverted (1), with a scale of
		// 90, the size of the -0.9 peak times 100.
		Move("joyaxis03", -0.5f, -0.9f);
		Run("click ok");
		Assert.Equal(3, Pref("lefthoriz"));
		Assert.Equal(1, Pref("lefthoriz_invertera"));
		Assert.Equal(90, Pref("lefthoriz_multiplicera"));
		Assert.Equal("yaw", Label("Button 3"));
		Assert.False(Named("Button_cancel").activeSelf);
		// The remaining three sticks are assigned by button. OK then disappears, and 60 frames
		// later the trim screen (scene 3) opens.
		Run("click 7", "click 8", "click 9");
		Assert.Equal(7, Pref("leftvert"));
		Assert.Equal(9, Pref("rightvert"));
		Assert.False(Named("Button_ok").activeSelf);
		Run("frames 60");
		Assert.Equal(3, Scene);
		Run("scene 1", "click cancel");
		Assert.Equal(0, Scene);
	}

	[Fact]
	public void SetupPicksTheLargestMovedUnusedAxisWithAScaleFloorOf50()
	{
		Start();
		Run("scene 1", "frames 20", "click ok");
		// Axis 4 is expected to win although axis 5 reached 1, which it did in a single step with
		// no prior value.
		Move("joyaxis06", 0.3f, 0.4f);
		Move("joyaxis04", 0.5f, 0.8f);
		Move("joyaxis05", 1);
		Run("click ok");
		Assert.Equal(4, Pref("lefthoriz"));
		Assert.Equal(0, Pref("lefthoriz_invertera"));
		// Axis 4 is already assigned, so axis 6 wins with peak 0.4. Its scale of 40 is raised to
		// the floor of 50.
		Move("joyaxis04", 0.5f, 0.1f, -0.5f, -0.9f);
		Move("joyaxis06", 0.1f, 0.4f);
		Run("click ok");
		Assert.Equal(6, Pref("leftvert"));
		Assert.Equal(50, Pref("leftvert_multiplicera"));
	}

	[Fact]
	public void SetupByMovementAssignsFourSticksThenOpensTheMenu()
	{
		Start();
		// The movement setup in scene 11 assigns one stick per click, in the order given. Left
		// vertical becomes axis 2, the right vertical scale becomes 95, and the screen returns to
		// the menu 60 frames after the fourth stick.
		Run("scene 11", "frames 23", "click");
		Assert.Equal(-99, Pref("lefthoriz"));
		Assert.Equal("setup_axes_0", Named("Image").GetComponent<Image>().sprite.name);
		string[] axes = { "joyaxis01", "joyaxis02", "joyaxis04", "joyaxis05" };
		foreach (string axis in axes)
		{
			Move(axis, 0.5f, 0.95f);
			Run("click");
		}
		Assert.Equal(2, Pref("leftvert"));
		Assert.Equal(95, Pref("rightvert_multiplicera"));
		Assert.Equal("setup_axes_4", Named("Image").GetComponent<Image>().sprite.name);
		Assert.False(Named("Button").activeSelf);
		Run("frames 60");
		Assert.Equal(0, Scene);
	}

	[Fact]
	public void TrimDotsFollowTheAxesAndOkSavesTheSliders()
	{
		Start();
		PlayerPrefs.SetInt("rightvert_trim", 20);
		// The stored trim of 20 shows on its slider, and axis 2 at -1 moves the left dot to (-350,
		// 265). Reset zeroes the sliders, and OK saves slider values and returns to scene 0.
		Run("scene 3", "axis joyaxis02 -1", "frames 1");
		Assert.Equal(new Vector3(-350, 265, 0), Named("leftcircle").transform.localPosition);
		Assert.Equal(20, Value("rightverticaltrim"));
		Run("click reset");
		Assert.Equal(0, Value("rightverticaltrim"));
		Run("slider leftverticaltrim 10", "slider leftverticalscale 80", "frames 1", "click OK");
		Assert.Equal(10, Pref("leftvert_trim"));
		Assert.Equal(80, Pref("leftvert_multiplicera"));
		Assert.Equal(0, Scene);
	}

	[Fact]
	public void SettingsSaveResetPresetsUsersAndToggles()
	{
		Start();
		// A yaw slider value of 350 displays as 3.5, one decimal of 350 / 100. User slot A
		// survives a reset to the default of 200 and loads back into the pref.
		Run("scene 2", "slider Slideryaw 350", "frames 1");
		Assert.Equal("Yaw    3.5", SliderLabel("Slideryaw"));
		Run("click user_a_save", "click resettodefault");
		Assert.Equal(200, Value("Slideryaw"));
		Run("click user_a_load");
		Assert.Equal(350, Pref("yawrate"));
		Run("click preset_snappy");
		Assert.Equal(700, Value("Slidercyclic"));
		Run("click preset_snappy2");
		Assert.Equal(1000, Value("Slidercyclic"));
		Run("click user_b_load");
		Assert.Equal(5000, Pref("throttlerate"));
		Run("click expo", "click videostatic", "click motionblur", "click autozoom", "click groundsound");
		Assert.Equal("Linear (experts only)", Label("button_expo"));
		Assert.Equal("Video static is on", Label("button_videostatic"));
		Assert.Equal("Motion blur is on", Label("button_motionblur"));
		Assert.Equal("LOS autozoom is off", Label("button_autozoom"));
		Assert.Equal("FPV ground sound is on", Label("button_groundsound"));
		Run("slider Slidermass 120", "click back");
		Assert.Equal(120, Pref("mass"));
		Assert.Equal(0, Scene);
	}

	[Fact]
	public void SettingsLabelsFormatEachValue()
	{
		Start();
		Run("scene 2", "frames 1");
		// Name and value are separated by four spaces. Each value has its own format: whole
		// numbers, one decimal or two decimals.
		Assert.Equal("Throttle    60", SliderLabel("Sliderthrottle"));
		Assert.Equal("Pitch/Roll    4.0", SliderLabel("Slidercyclic"));
		Assert.Equal("Self-Levelling    0.20", SliderLabel("Sliderselflevelling"));
		Assert.Equal("Angle    24", SliderLabel("Slidercameraangle"));
		Assert.Equal("FOV    60", SliderLabel("SlidercameraFOV"));
		Assert.Equal("Mass    0.80", SliderLabel("Slidermass"));
		Assert.Equal("Drag    0.7", SliderLabel("Sliderdrag"));
		Assert.Equal("Angular Drag    6.0", SliderLabel("Sliderangulardrag"));
		Assert.Equal("Gravity    30", SliderLabel("Slidergravity"));
	}

	[Fact]
	public void ActivationScreenShowsASerialRefusesAWrongCodeAndQuitsOnEscape()
	{
		Start();
		Run("scene 4");
		int serial = Pref("serial");
		Assert.Equal("serial: " + serial, Text("Texten"));
		// A wrong code keeps scene 4 and stores no code pref; escape then quits.
		Run("type InputField 12345", "call OnEnterserial");
		Assert.Equal(4, Scene);
		Assert.Equal(-99, Pref("code"));
		Run("key escape");
		Assert.True(Player.hasQuit);
	}

	[Fact]
	public void ActivationKeepsItsSerialAndRefusesAnEmptyOrNonNumericCode()
	{
		Start();
		Run("scene 4");
		int serial = Pref("serial");
		// Empty and non-numeric codes are both refused, and reloading scene 4 keeps the serial
		// already stored.
		Run("call OnEnterserial", "type InputField abc", "call OnEnterserial", "scene 4");
		Assert.Equal(4, Scene);
		Assert.Equal(-99, Pref("code"));
		Assert.Equal(serial, Pref("serial"));
	}

	[Fact]
	public void BetaExpiredScreenWipesPrefsOnF12AndQuitsOnEscape()
	{
		Start();
		PlayerPrefs.SetInt("throttlerate", 5000);
		// F12 deletes the stored throttlerate, so it falls back to -99.
		Run("scene 5", "key f12");
		Assert.Equal(-99, Pref("throttlerate"));
		Run("key escape");
		Assert.True(Player.hasQuit);
	}

	[Fact]
	public void BallIsPushedByTheHorizontalAndVerticalAxes()
	{
		Start();
		Run("scene 13", "axis Horizontal 1", "axis Vertical -1", "frames 20");
		Vector3 velocity = Named("Ball").GetComponent<Rigidbody>().velocity;
		Assert.True(velocity.x > 0);
		Assert.True(velocity.z < 0);
	}

	[Fact]
	public void SuspendFreezesAndMutesAndResumeRestoresTheStoredVolume()
	{
		Start();
		PlayerPrefs.SetInt("soundvolume", 70);
		// Suspend sets timeScale to 0. The player loop then skips FixedUpdate and the physics
		// step, so the ball stays still. Resume restores 1 and a volume of 0.7, that is 70 / 100.
		Run("scene 13", "axis Horizontal 1", "suspend", "frames 20");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(Vector3.zero, Named("Ball").GetComponent<Rigidbody>().velocity);
		Run("resume", "frames 1");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0.7f, AudioListener.volume);
		Assert.True(Named("Ball").GetComponent<Rigidbody>().velocity.x > 0);
	}
}
