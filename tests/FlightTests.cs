/*
 * Runs the flight levels, scene 6 and the copy in scene 12, from start to finish. Each test begins
 * fresh with Play.Start and sends text commands through Run. It then checks positions, Euler
 * angles, rigidbody state, audio sources, UI labels and prefs on objects found by name. The tests
 * share static state in Player and PlayerPrefs, so they depend on the assembly-wide switch in Play
 * that stops them running in parallel.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class FlightTests
{
	/// <summary>
	/// Looked up by name on every access, so after a level reload it returns the rebuilt drone
	/// instead of the destroyed one.
	/// </summary>
	static Transform Drone { get { return Named("qav250").transform; } }
	static Rigidbody Body { get { return Named("qav250").GetComponent<Rigidbody>(); } }

	/// <summary>Level 6 with a USB controller, throttle stick armed: moved from top to bottom once.</summary>
	static void TakeOff(params string[] prefs)
	{
		Start();
		// Each argument is "key=value": "throttlezero=0" stores int 0 under "throttlezero". An
		// argument with no '=' or a non-integer value throws here. The prefs are stored before
		// "scene 6" runs.
		foreach (string pref in prefs) PlayerPrefs.SetInt(pref.Split('=')[0], int.Parse(pref.Split('=')[1]));
		// The stick sits at 1 for 30 frames, then at -1 for 40. This is the single top-to-bottom
		// sweep the summary calls arming, and the callers expect the drone to be above 5
		// afterwards.
		Run("scene 6", "axis joyaxis02 1", "frames 30", "axis joyaxis02 -1", "frames 40");
	}

	[Fact]
	public void UsbControllerFliesWithThrottleYawPitchRollAndSound()
	{
		TakeOff();
		Assert.True(Drone.position.y > 5);
		Assert.True(Named("qav250").GetComponents<AudioSource>()[0].volume > 0);
		// Three sticks at full deflection for 10 frames. Unity reports Euler angles in [0, 360),
		// so a negative yaw or roll reads between 180 and 360. The 359.5 and 0.5 bounds demand at
		// least half a degree of turn.
		Run("axis joyaxis01 -1", "axis joyaxis05 -1", "axis joyaxis04 1", "frames 10");
		Vector3 angles = Drone.localEulerAngles;
		Assert.InRange(angles.y, 180, 359.5f);
		Assert.InRange(angles.x, 0.5f, 180);
		Assert.InRange(angles.z, 180, 359.5f);
		// Audio sources are picked by their index in GetComponents order, so reordering the
		// components on the drone changes what these indices mean.
		Assert.True(Named("qav250").GetComponents<AudioSource>()[3].volume > 0);
	}

	[Fact]
	public void ThrottleWaitsForTheStickAndZeroSitsAtBottomOrCentre()
	{
		Start();
		// Stick held at -1 from the start and never swept: after 100 frames the height is still
		// exactly 0, so the throttle stays dead until the arming sweep.
		Run("scene 6", "axis joyaxis02 -1", "frames 100");
		Assert.Equal(0, Drone.position.y);
		TakeOff("throttlezero=0");
		Assert.True(Drone.position.y > 5);
		Run("scene 6", "axis joyaxis02 0.5", "frames 30", "axis joyaxis02 0", "frames 60");
		Assert.Equal(0, Drone.position.y);
		// Inverting and trimming the left vertical axis shifts where zero throttle sits. With
		// these prefs 0.6 still leaves the drone on the ground, while 1 lifts it.
		PlayerPrefs.SetInt("leftvert_invertera", 0);
		PlayerPrefs.SetInt("leftvert_trim", -50);
		Run("scene 6", "axis joyaxis02 0", "frames 30", "axis joyaxis02 0.6", "frames 60");
		Assert.Equal(0, Drone.position.y);
		Run("axis joyaxis02 1", "frames 30");
		Assert.True(Drone.position.y > 0);
	}

	[Fact]
	public void DeadZoneIgnoresSmallStickMovesOnlyWhenOn()
	{
		TakeOff();
		// A 0.05 yaw deflection leaves yaw at exactly 0 with the default dead zone, but turns the
		// drone once "deadzone=0" is set.
		Run("axis joyaxis01 -0.05", "frames 20");
		Assert.Equal(0, Drone.localEulerAngles.y);
		TakeOff("deadzone=0");
		Run("axis joyaxis01 -0.05", "frames 20");
		Assert.NotEqual(0, Drone.localEulerAngles.y);
	}

	[Fact]
	public void SelfLevellingPullsBackTowardsLevelButNotInAcro()
	{
		Start();
		Run("scene 6");
		// Pitch 20 should fall below 19.5 and roll 340 should rise past 340.5, because 360 is
		// level.
		Drone.localEulerAngles = new Vector3(20, 0, 340);
		Run("frames 30");
		Assert.InRange(Drone.localEulerAngles.x, 0, 19.5f);
		Assert.InRange(Drone.localEulerAngles.z, 340.5f, 360);
		Run("key l");
		// Angular velocity is cleared so that spin left over from the self-levelling run doesn't
		// move the drone. With "key l" in effect, the angles must then stay exactly as set.
		Body.angularVelocity = Vector3.zero;
		Drone.localEulerAngles = new Vector3(20, 0, 340);
		Run("frames 30");
		Assert.Equal(new Vector3(20, 0, 340), Drone.localEulerAngles);
	}

	[Fact]
	public void TouchPadsSteerByModeAndHoldHalfThrottle()
	{
		Start();
		// One "inputselect" click selects touchscreen input. The drone rises without any stick
		// input, and a 100-pixel horizontal drag with finger 0 turns yaw, not roll.
		Run("click inputselect", "scene 6", "frames 30");
		Assert.True(Drone.position.y > 0);
		Assert.True(Named("CNControlCamera").activeSelf);
		Run("touch 0 300 400", "frames 1", "touch 0 400 400", "frames 2");
		Assert.NotEqual(0, Drone.localEulerAngles.y);
		Assert.Equal(0, Drone.localEulerAngles.z);
		PlayerPrefs.SetInt("mode_touch", 3);
		// After mode_touch is set to 3, the same drag rolls instead. "lift 0" releases the finger
		// before the reload so the new drag starts afresh.
		Run("lift 0", "scene 6", "frames 5", "touch 0 300 400", "frames 1", "touch 0 400 400", "frames 2");
		Assert.Equal(0, Drone.localEulerAngles.y);
		Assert.NotEqual(0, Drone.localEulerAngles.z);
	}

	[Fact]
	public void KeyboardThrottleWithWAndS()
	{
		Start();
		// Two clicks select keyboard input, which hides the touch camera. Holding w climbs past 1
		// in 60 frames; holding s then makes the drone sink, and LeftHorizontal yaws it.
		Run("click inputselect", "click inputselect", "scene 6", "hold w", "frames 60");
		Assert.False(Named("CNControlCamera").activeSelf);
		Assert.True(Drone.position.y > 1);
		Run("release w", "hold s", "axis LeftHorizontal 1", "frames 120");
		Assert.True(Body.velocity.y < 0);
		Assert.NotEqual(0, Drone.localEulerAngles.y);
	}

	[Fact]
	public void UpsideDownTouchDownCrashesAndTheLevelReloads()
	{
		Start();
		Run("scene 6");
		// The original object is kept in a local so NotSame can prove the level was rebuilt rather
		// than the drone merely reset.
		GameObject drone = Named("qav250");
		Drone.position = new Vector3(0, 2, 0);
		Drone.localEulerAngles = new Vector3(180, 0, 0);
		Run("frames 20");
		Assert.True(drone.GetComponents<AudioSource>()[2].isPlaying);
		Run("frames 100");
		Assert.NotSame(drone, Named("qav250"));
		Assert.Equal(6, Scene);
	}

	/// <summary>
	/// Roll 70 crashes only at sideways speed 30, not at 10; a level drone at 40 doesn't crash.
	/// "key l" comes first, the key the menu test shows switching Acro Mode on.
	/// </summary>
	[Theory]
	[InlineData(70, 30, true)]
	[InlineData(70, 10, false)]
	[InlineData(0, 40, false)]
	public void TiltedTouchDownCrashesOnlyWhenFastSideways(float tilt, float sideways, bool crashes)
	{
		Start();
		Run("scene 6", "key l");
		// At 1 unit/s downward, three 0.02 s frames cover 0.06, more than the 0.05 gap, so the
		// drone reaches the ground inside the run.
		Drone.position = new Vector3(0, 0.05f, 0);
		Drone.localEulerAngles = new Vector3(0, 0, tilt);
		Body.velocity = new Vector3(sideways, -1, 0);
		Run("frames 3");
		Assert.Equal(crashes, Named("qav250").GetComponents<AudioSource>()[2].isPlaying);
	}

	[Fact]
	public void TimedRaceCountsDownThenTakesTheGatesInTurn()
	{
		Start();
		// Countdown: lamp 2 is lit after 60 frames and the button offers "Abort Race". After 140
		// more frames lamp 4 is out and the first gate is active.
		Run("scene 6", "click race", "frames 60");
		Assert.Equal(1, Alpha("Lampa 2"));
		Assert.Equal("Abort Race", Label("Racebutton"));
		Run("frames 140");
		Assert.Equal(0, Alpha("Lampa 4"));
		Assert.True(Named("Gate 1").activeSelf);
		// Triggering Gate 2 out of turn is expected to leave Gate 1 active and Gate 2 inactive;
		// the race then finishes through Gates 1, 2 and 3 in order.
		Run("trigger Gate 2");
		Assert.True(Named("Gate 1").activeSelf);
		Assert.False(Named("Gate 2").activeSelf);
		Run("trigger Gate 1", "trigger Gate 2", "trigger Gate 3");
		Assert.StartsWith("Time: ", Text("Timer"));
		Assert.Equal("Timed Race", Label("Racebutton"));
		Assert.True(Named("Lampa_ljud").GetComponents<AudioSource>()[4].isPlaying);
	}

	[Fact]
	public void LapsAreTimedUntilTheLastLap()
	{
		Start();
		// After the first round "laptimes" begins with "Lap 1: " and the timer holds no final
		// time; only after the second round does "Time: " appear.
		Run("scene 6", "click laps", "click race", "frames 100", "trigger Gate 1", "trigger Gate 2", "frames 10", "trigger Gate 3");
		Assert.StartsWith("Lap 1: ", Text("laptimes"));
		Assert.True(Named("Gate 1").activeSelf);
		Assert.DoesNotContain("Time", Text("Timer"));
		Run("trigger Gate 1", "trigger Gate 2", "trigger Gate 3");
		Assert.Contains("Lap 2: ", Text("laptimes"));
		Assert.StartsWith("Time: ", Text("Timer"));
	}

	[Fact]
	public void MovingBeforeGoIsAFalseStartAndTAborts()
	{
		Start();
		Run("scene 6", "click race", "frames 20");
		// Shifting the drone 2 along z during the countdown is a false start: lamp 5 lights, and
		// one frame later the race pref is back to 0.
		Drone.position = new Vector3(0, 0, 2);
		Run("frames 1");
		Assert.Equal("False start", Text("Timer"));
		Assert.Equal(1, Alpha("Lampa 5"));
		Run("frames 1");
		Assert.Equal("Timed Race", Label("Racebutton"));
		Assert.Equal(0, Pref("race"));
		// A race aborted with t clears the timer text at once. One frame later the race pref reads
		// 0 and the gate lights are off.
		Run("click race", "frames 100", "key t");
		Assert.Equal("", Text("Timer"));
		Run("frames 1");
		Assert.Equal(0, Pref("race"));
		Assert.False(Named("Gate light 1").activeSelf);
	}

	[Fact]
	public void InFlightMenuKeysAndButtons()
	{
		Start();
		// A soundvolume of 50 is expected to give a listener volume of 0.5 after resuming, that is
		// 50 / 100.
		PlayerPrefs.SetInt("soundvolume", 50);
		Run("scene 6", "key c");
		Assert.True(Named("CameraFPV").GetComponent<Camera>().enabled);
		Assert.False(Named("CameraGround").GetComponent<Camera>().enabled);
		Run("key space");
		Assert.True(Named("CameraGround").GetComponent<AudioListener>().enabled);
		Run("key l");
		Assert.Equal("Acro Mode is on", Label("stabilizertoggle"));
		Run("click rates");
		Assert.Equal("Low rates are on", Label("ratestoggle"));
		Run("click laps", "click laps", "click laps");
		Assert.Equal("1 lap", Label("lapsbutton"));
		Run("key p");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("Resume", Label("Pausbutton"));
		Vector3 frozen = Drone.position;
		Run("click pause");
		Assert.Equal(0.5f, AudioListener.volume);
		Run("key v");
		Assert.False(Named("menu").activeSelf);
		Run("key r");
		Assert.True(Named("menu").activeSelf);
		// Ten F12 presses leave "stabilizer" missing, so Pref returns its -99 fallback.
		for (int i = 0; i < 10; i++) Run("key f12");
		Assert.Equal(-99, Pref("stabilizer"));
		Run("key escape");
		Assert.Equal(0, Scene);
	}

	[Fact]
	public void VideoStaticAndMotionBlurFollowTheSettings()
	{
		Start();
		Run("scene 6");
		Assert.False(Named("CameraFPV").GetComponent<OLDTVScreen>().enabled);
		Assert.False(Named("CameraFPV").GetComponent<AmplifyMotionEffect>().enabled);
		// Toggles clicked in the settings scene take effect when scene 6 is built again.
		Run("scene 2", "click videostatic", "click motionblur", "scene 6", "frames 5");
		OLDTVScreen screen = Named("CameraFPV").GetComponent<OLDTVScreen>();
		Assert.True(screen.enabled);
		Assert.True(screen.noiseMagnetude >= 0.03f);
		Assert.True(Named("CameraFPV").GetComponent<AmplifyMotionEffect>().enabled);
	}

	[Fact]
	public void GroundCameraFollowsTheDroneWithOrWithoutAutozoom()
	{
		TakeOff();
		Camera ground = Named("CameraGround").GetComponent<Camera>();
		// Euler x between 270 and 355 means the ground camera is pitched upward toward the
		// climbing drone.
		Assert.InRange(ground.transform.localEulerAngles.x, 270, 355);
		float distance = Vector3.Distance(ground.transform.position, Drone.position);
		// With autozoom on, the field of view is 60 minus half the distance (20 units gives 50),
		// checked to 2 decimal places. Turning the pref off gives a fixed 40 after one frame.
		Assert.Equal(60 - distance / 2, ground.fieldOfView, 2);
		PlayerPrefs.SetInt("autozoom", 0);
		Run("frames 1");
		Assert.Equal(40, ground.fieldOfView);
	}

	[Fact]
	public void CopyLevelFliesWithItsOwnMenu()
	{
		Start();
		// The copy level has its own menu. Low rates show a green channel of 0.66, and clicking
		// rates drops it to 77/256. Laps cycle 3, 5, 1, and two stabtoggle clicks reach 3D mode
		// with armed3d at 0.
		Run("scene 12", "axis joyaxis02 1", "frames 30", "axis joyaxis02 -1", "frames 40");
		Assert.True(Drone.position.y > 5);
		Assert.Equal("Low rates are on", Label("ratestoggle"));
		Assert.Equal(0.66f, Named("ratestoggle").GetComponent<Image>().color.g);
		Run("click rates");
		Assert.Equal(77f / 256f, Named("ratestoggle").GetComponent<Image>().color.g);
		Run("click laps");
		Assert.Equal("3 laps", Label("lapsbutton"));
		Run("click laps");
		Assert.Equal("5 laps", Label("lapsbutton"));
		Run("click laps");
		Assert.Equal("1 lap", Label("lapsbutton"));
		Run("click stabtoggle", "click stabtoggle");
		Assert.Equal("3D Mode is on", Label("stabilizertoggle"));
		Assert.Equal(0, Named("qav250").GetComponent<_copy_3d_addforce>().armed3d);
	}
}
