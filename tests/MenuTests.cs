/*
 * Checks the main menu and the demo start through their labels, CanvasGroup alphas, prefs, quality
 * level and the scene each button loads.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
	[Fact]
	public void MainMenuButtonsDriveInputQualityScenesAndQuit()
	{
		Start();
		// Input selection cycles USB controller, touchscreen, keyboard, then back. With touch
		// input the setup button is hidden and clicking it stays in scene 0; back on USB it opens
		// scene 1.
		Assert.Equal("Input:\r\nUSB Controller", Label("button_inputselect"));
		Run("click inputselect");
		Assert.Equal("Input:\r\nTouchscreen controls", Label("button_inputselect"));
		Assert.Equal(0, Alpha("button_setup"));
		Assert.Equal(1, Alpha("button_mode_touch"));
		Run("click mode_touch");
		Assert.Equal("Mode 3", Label("button_mode_touch"));
		Run("click setup");
		Assert.Equal(0, Scene);
		Run("click inputselect");
		Assert.Equal("Input: Keyboard\r\n(Not recommended)", Label("button_inputselect"));
		Run("click inputselect", "click throttlezeroselect");
		Assert.Equal("Throttle\r\nzero at\r\ncenter", Label("button_throttlezeroselect"));
		Run("click quality_2");
		Assert.Equal(1, Alpha("button_quality2"));
		Assert.Equal(0.4f, Alpha("button_quality5"));
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Run("click help");
		Assert.Equal("helpscreen", Named("Image").GetComponent<Image>().sprite.name);
		// The slider value of 40 reaches the soundvolume pref only through the setvolume call.
		Run("slider Slidervolume 40", "call setvolume");
		Assert.Equal(40, Pref("soundvolume"));
		Run("click getthefullversion");
		Assert.Contains("fpv-freerider", Player.openedURL);
		Run("click forest");
		Assert.Equal(7, Scene);
		Run("scene 0", "click setup");
		Assert.Equal(1, Scene);
		Run("scene 0", "click settings");
		Assert.Equal(2, Scene);
		// Stabilizer is set to 2 before quitting and is expected to read 1 afterwards, so quitting
		// rewrites it.
		PlayerPrefs.SetInt("stabilizer", 2);
		Run("scene 0", "click quit");
		Assert.True(Player.hasQuit);
		Assert.Equal(1, Pref("stabilizer"));
	}

	[Fact]
	public void DemoStartForcesDefaultsAndLocksFullVersionLevels()
	{
		// A demo start forces throttlerate to 6000 and locks forest and settings, which stay in
		// scene 0. Desert still loads scene 6 and sets demonumrunrecharged to 1.
		Start(demo: true);
		Assert.Equal(1, Pref("demoversion"));
		Assert.Equal(6000, Pref("throttlerate"));
		Assert.Equal("button_forest_fullversiononly", Named("button_forest").GetComponent<Image>().sprite.name);
		Assert.Equal("Custom settings\r\nFull version only", Label("button_settings"));
		Run("click forest", "click settings");
		Assert.Equal(0, Scene);
		Run("click desert");
		Assert.Equal(6, Scene);
		Assert.Equal(1, Pref("demonumrunrecharged"));
	}

	[Fact]
	public void DeadZoneLabelMatchesTheDeadZoneInUseOnANewInstall()
	{
		Start();
		// On a fresh install the label says on, matching flight tests where a 0.05 stick move is
		// ignored by default.
		Assert.Equal("Dead\r\nzone\r\nis on", Label("button_deadzone"));
		Run("click deadzone");
		Assert.Equal("Dead\r\nzone\r\nis off", Label("button_deadzone"));
	}
}
