/*
 * Flies a physics-driven multirotor. Start loads tuning, axis mapping and effect flags from
 * PlayerPrefs, applies them to the Rigidbody and FPV camera, and collects the numbered race gates.
 * Each FixedUpdate then reads stick, touch or keyboard input, turns it into a relative thrust
 * force and torques, and sets motor and turbulence sounds from the same values. Collisions call
 * die, and while diecounter counts down all control is skipped until the scene reloads. The
 * PlayerPrefs key "race" is shared state: 1 makes FixedUpdate step race() and lets OnTriggerEnter
 * advance gates, and 3 makes FixedUpdate reset the race display.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class addforce : MonoBehaviour {

	/// <summary>
	/// Multiplies thrust and sound; it is 0 in stabilizer mode 2 until the throttle first goes
	/// above zero, so the craft cannot lift before that.
	/// </summary>
	public float armed3d = 1;

	/// <summary>
	/// Touch sticks read only when keyb_input is 1; the PlayerPrefs key mode_touch chooses which of
	/// the two supplies each axis.
	/// </summary>
	public CNAbstractController MovementJoystick;
	public CNAbstractController MovementJoystickright;

	/// <summary>
	/// Start loads each tuning value as a stored integer divided by 100, e.g. the default 6000
	/// gives a throttlerate of 60.
	/// </summary>
	private float 	throttlerate;
	private float 	yawrate;
	private float 	cyclicrate;
	private float 	selflevelling;
	private float	cameraangle;
	private float 	camerafov;
	private float 	mass;
	private float 	drag;
	private float 	angulardrag;
	private float 	gravity;
	private float	yaw;
	private float 	pitch;
	private float 	aileron;
	/// <summary>
	/// Input Manager axis names, built in Start as "joyaxis0" plus a stored index.
	/// </summary>
	private string	lefthoriz;
   	private string	leftvert;
   	private string	righthoriz;
   	private string	rightvert;
   	/// <summary>
   	/// A value of 1 negates that axis.
   	/// </summary>
   	private int 	lefthoriz_inverse;
   	private int 	leftvert_inverse;
   	private int 	righthoriz_inverse;
   	private int 	rightvert_inverse;
	/// <summary>
	/// Percent divisor: the raw axis is divided by mul/100, so 100 leaves it unchanged and 50
	/// doubles it.
	/// </summary>
	private int 	lefthoriz_mul;
   	private int 	leftvert_mul;
   	private int 	righthoriz_mul;
   	private int 	rightvert_mul;
	/// <summary>
	/// Percent offset added to the axis before it is clamped to -1..1; 5 adds 0.05.
	/// </summary>
	private int 	lefthoriz_trim; 
	private int 	leftvert_trim; 
	private int 	righthoriz_trim; 
	private int 	rightvert_trim; 
	private int		i;
	/// <summary>
	/// 0 while flying; die sets it to 100 and FixedUpdate counts it down.
	/// </summary>
	private int 	diecounter;
	/// <summary>
	/// Counts the first FixedUpdate steps, during which joystick throttle is forced to zero.
	/// </summary>
	private int 	counter;
	/// <summary>
	/// FixedUpdate steps since the race began; race() keys its start-light sequence to this count.
	/// </summary>
	private int 	racingcounter;
	private int 	lapcounter;
	private int 	currenttime;
	private int 	lasttime;
	private string 	laptimestext;
	private GameObject timerobject;
	private float 	racingtimer;
	private float 	lastlaptime;
	/// <summary>
	/// Position at race step 1, used to detect a false start.
	/// </summary>
	private Vector3 gamm_position;
	/// <summary>
	/// Gates are stored from index 1 to numgates; index 0 takes no part in the race.
	/// </summary>
	private int 	numgates;
	private int 	currentgate;
	private GameObject fpvkamera;
	private GameObject groundkamera;
	private float 	distamount;
	private float 	verticaldistposition;
	private float 	throttle;
	private float	oldthrottle;
	/// <summary>
	/// Stays false, holding throttle at 0, until the stick moves 0.1 away from its reading at step
	/// 19.
	/// </summary>
	private bool 	throttlemoved;
	private string[] joystick_spak_namn = new string[4] { "lefthoriz", "leftvert", "righthoriz", "rightvert" };
	/// <summary>
	/// detectgates also writes one null slot after the last gate, so the scene can hold at most 28
	/// numbered gates.
	/// </summary>
	private GameObject[] gate = new GameObject[30];
	private GameObject[] gatelight = new GameObject[30];
	/// <summary>
	/// When 1 and the stabilizer is not 0, pitch and roll torque scale with stick magnitude.
	/// </summary>
	private int expo = 1;

	/// <summary>
	/// FixedUpdate reads stabilizer and rates each step into locals with these names, which hide
	/// these fields there.
	/// </summary>
	private int 	stabbe;
	private int 	rates;
	private float 	rate;
	private int 	keyb_input;
	private Vector3 musposition;
	private Vector3 gamlamusposition;
	/// <summary>
	/// Steps with no mouse movement; starting at 96 hides the cursor after four still steps.
	/// </summary>
	private int 	muscounter = 96;
	

	void Awake () {
		
	}     

	void Start()
	{
		// Mode 2 lets throttle run from -1 to 1, so thrust can reverse; arming waits for positive
		// throttle.
		stabbe = PlayerPrefs.GetInt("stabilizer", 0);
		if (stabbe == 2) {
			armed3d = 0;
		} else {
			armed3d = 1;
		}

		// Time.timeScale is global and outlives a scene load, so each load restores normal speed.
		Time.timeScale = 1;
		
		// Seeds the mouse position so the first comparison in FixedUpdate is with a real reading.
		musposition = Input.mousePosition; 
		
		// Continuous detection while flying; die drops it to Discrete.
		GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.Continuous;

		throttlerate	= 	(float)PlayerPrefs.GetInt("throttlerate",6000) / 100;
		yawrate			= 	(float)PlayerPrefs.GetInt("yawrate",200) / 100;
		cyclicrate		= 	(float)PlayerPrefs.GetInt("cyclicrate",400) / 100;
		selflevelling	= 	(float)PlayerPrefs.GetInt("selflevelling",20) / 100;
		// Default 33600 gives 336 degrees, the same as -24 about the camera's local x axis.
		cameraangle	= 	(float)PlayerPrefs.GetInt("cameraangle",33600) / 100;
		camerafov		= 	(float)PlayerPrefs.GetInt("cameraFOV",6000) / 100;
		mass			=   (float)PlayerPrefs.GetInt("mass",80) / 100;
		drag			=   (float)PlayerPrefs.GetInt("drag",70) / 100;
		angulardrag		=   (float)PlayerPrefs.GetInt("angulardrag",600) / 100;
		gravity			=   (float)PlayerPrefs.GetInt("gravity",3000) / 100;
		expo 			=   PlayerPrefs.GetInt("expo",1);
		
		GetComponent<Rigidbody>().mass 	= mass;
		GetComponent<Rigidbody>().drag 	= drag;
		GetComponent<Rigidbody>().angularDrag 	= angulardrag;
		
		GameObject.Find("CameraFPV").GetComponent<Camera>().fieldOfView		= camerafov;
		Vector3 updatedrot; 
		// Euler angles are a struct, so they are copied, changed and written back.
		updatedrot = GameObject.Find("CameraFPV").GetComponent<Camera>().transform.localEulerAngles;  
		updatedrot.x = cameraangle;
		GameObject.Find("CameraFPV").GetComponent<Camera>().transform.localEulerAngles = updatedrot;
		
		fpvkamera 			= GameObject.Find("CameraFPV");
		groundkamera		= GameObject.Find("CameraGround");
		// The static and motion blur components stay enabled only if their stored flag is
		// non-zero.
		if (PlayerPrefs.GetInt("videostatic",0) == 0) {
			fpvkamera.GetComponent<OLDTVScreen>().enabled = false;
		}
		if (PlayerPrefs.GetInt("motionblur",0) == 0) {
			fpvkamera.GetComponent<AmplifyMotionEffect>().enabled = false;
		}
		
		// Default gravity is 30 units per second squared downward, set globally for all
		// rigidbodies.
		Physics.gravity = new Vector3(0,-gravity,0);
		
		// Caps spin while flying; die raises it to 99 so the wreck can tumble.
		GetComponent<Rigidbody>().maxAngularVelocity = 15;
		
		keyb_input	= 	PlayerPrefs.GetInt("keyboardinput", 0);
		
		if (keyb_input == 1) {
			GameObject.Find("CNControlCamera").SetActive(true);
		} else {
			GameObject.Find("CNControlCamera").SetActive(false);
		}

		// Audio sources by index: 0 and 1 are the motor sounds shaped in FixedUpdate, 2 plays on a
		// crash, 3 is turbulence. Both motor sources start silent, the second 0.3 s late.
		GetComponents<AudioSource>()[0].volume = 0;
		GetComponents<AudioSource>()[1].volume = 0;
		GetComponents<AudioSource>()[0].Play();
		GetComponents<AudioSource>()[1].PlayDelayed(0.3f);

		// Default axis indices 1, 2, 4 and 5 give names such as "joyaxis02" for left vertical;
		// these names must exist as Input Manager axes.
		i = PlayerPrefs.GetInt(joystick_spak_namn[0], 1);
		lefthoriz = "joyaxis0" + i.ToString();
		
		i = PlayerPrefs.GetInt(joystick_spak_namn[1], 2);
		leftvert = "joyaxis0" + i.ToString();
		
		i = PlayerPrefs.GetInt(joystick_spak_namn[2], 4);
		righthoriz = "joyaxis0" + i.ToString();
		
		i = PlayerPrefs.GetInt(joystick_spak_namn[3], 5);
		rightvert = "joyaxis0" + i.ToString();  
		
		// Inversion defaults to 1, so each axis is negated unless its stored flag is 0.
		lefthoriz_inverse 	= PlayerPrefs.GetInt(joystick_spak_namn[0] + "_invertera", 1);
		leftvert_inverse 	= PlayerPrefs.GetInt(joystick_spak_namn[1] + "_invertera", 1);
		righthoriz_inverse 	= PlayerPrefs.GetInt(joystick_spak_namn[2] + "_invertera", 1);
		rightvert_inverse 	= PlayerPrefs.GetInt(joystick_spak_namn[3] + "_invertera", 1);

		lefthoriz_mul 		= PlayerPrefs.GetInt(joystick_spak_namn[0] + "_multiplicera", 100);
		leftvert_mul 		= PlayerPrefs.GetInt(joystick_spak_namn[1] + "_multiplicera", 100);
		righthoriz_mul 		= PlayerPrefs.GetInt(joystick_spak_namn[2] + "_multiplicera", 100);
		rightvert_mul 		= PlayerPrefs.GetInt(joystick_spak_namn[3] + "_multiplicera", 100);
		
		lefthoriz_trim 		= PlayerPrefs.GetInt(joystick_spak_namn[0] + "_trim", 0);
		leftvert_trim 		= PlayerPrefs.GetInt(joystick_spak_namn[1] + "_trim", 0);
		righthoriz_trim 	= PlayerPrefs.GetInt(joystick_spak_namn[2] + "_trim", 0);
		rightvert_trim 		= PlayerPrefs.GetInt(joystick_spak_namn[3] + "_trim", 0);

		// Gates must be found before FixedUpdate checks numgates or a race shows gate 1.
		detectgates();
		
		// The five start lamps stay hidden until race() lights them.
		GameObject.Find("Lampa 1").GetComponent<CanvasGroup>().alpha = 0;
		GameObject.Find("Lampa 2").GetComponent<CanvasGroup>().alpha = 0;
		GameObject.Find("Lampa 3").GetComponent<CanvasGroup>().alpha = 0;
		GameObject.Find("Lampa 4").GetComponent<CanvasGroup>().alpha = 0;
		GameObject.Find("Lampa 5").GetComponent<CanvasGroup>().alpha = 0;
		
		timerobject = GameObject.Find("Timer");
		
		// In this one scene, quality levels 0 and 1 dim the directional light.
		if (SceneManager.GetActiveScene().name == "garage_18") {
			if (QualitySettings.GetQualityLevel() <= 1) {
				GameObject.Find("Directional light").GetComponent<Light>().intensity = .2f;
			}
		}

	}

	/// <summary>
	/// Acts once per crash, guarded by diecounter being 0. It silences the motor and turbulence
	/// sources, plays the crash sound, and lowers drag while raising the spin cap so the wreck
	/// falls loosely; FixedUpdate later reloads the scene. In a running race the timer shows the
	/// elapsed time at the crash.
	/// </summary>
	void die() {
    	if (diecounter == 0) {
	    	GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.Discrete;
	    	GetComponents<AudioSource>()[3].volume = 0;
	    	if (PlayerPrefs.GetInt("race",0) == 1) {
	    		timerobject.GetComponent<Text>().text = "Crashed (" +(Time.time - racingtimer).ToString("F") + "s)";
	    	}
			GetComponents<AudioSource>()[0].volume = 0;
			GetComponents<AudioSource>()[1].volume = 0;
			GetComponents<AudioSource>()[2].Play();
			diecounter = 100;
	   		GetComponent<Rigidbody>().maxAngularVelocity = 99;
	   		GetComponent<Rigidbody>().drag = .1f;
	   		GetComponent<Rigidbody>().angularDrag = .1f;
	   	}	
	}

	/// <summary>
	/// Both the contact normal and transform.up are unit vectors, so the squared length of their
	/// difference is 2 - 2cos(angle). At 1.9 and above (about 93 degrees) any touch kills; at 1.2
	/// and above (about 66 degrees) it kills only if the world-space relative speed on x or z
	/// exceeds 25. A flat landing gives a difference of 0 and survives.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
		// Further hits are ignored once a crash is under way.
		if (diecounter != 0) { return; }
        Vector3 updnormal = collision.contacts[0].normal;
        Vector3 difference = updnormal - transform.up;
        if (difference.sqrMagnitude >= 1.9) {
        	die(); 
        } 
        if (difference.sqrMagnitude >= 1.2) {
        	float crashx = collision.relativeVelocity.x;
        	if (crashx < 0) {
        		crashx = -crashx;
        	}
        	float crashz = collision.relativeVelocity.z;
        	if (crashz < 0) {
        		crashz = -crashz;
        	}
        	if ((crashx > 25) || (crashz > 25)) {
        		die(); 
        	}
        }
	}

	/// <summary>
	/// Resting against anything with up.y at or below 0.1, tilted more than about 84 degrees,
	/// counts as a crash.
	/// </summary>
	void OnCollisionStay (Collision collision) {
        if (transform.up.y <= .1) {
        	die(); 
        }	
	}

	/// <summary>
	/// Only the currently lit gate counts; other gates are ignored. Passing gate numgates ends a
	/// lap, adds its time to the list when more than one lap is set, and either finishes the race
	/// or wraps currentgate to 0 so the increment lights gate 1. With 3 gates and 2 laps, the order
	/// is 1,2,3 (lap 1), then 1,2,3 again to finish.
	/// </summary>
	void OnTriggerEnter(Collider trigger) { 
		if (PlayerPrefs.GetInt("race",0) == 0) { return; }
		if (trigger.gameObject == gate[currentgate]) {
			gatelight[currentgate].SetActive(false);
			gate[currentgate].SetActive(false);
			if (currentgate == numgates) {
				lapcounter++;
				if (PlayerPrefs.GetInt("laps",1) > 1) {
					laptimestext = laptimestext + "Lap " + lapcounter.ToString() + ": " + (Time.time - lastlaptime).ToString("F") +"s\r\n";
					GameObject.Find("laptimes").GetComponent<Text>().text = laptimestext;
				}
				lastlaptime = Time.time;
				if (lapcounter == PlayerPrefs.GetInt("laps",1)) {
					GameObject.Find("Lampa_ljud").GetComponents<AudioSource>()[4].Play();
					timerobject.GetComponent<Text>().text = "Time: " +(Time.time - racingtimer).ToString("F") + "s";
					GameObject.Find("Racebutton").transform.FindChild("Text").GetComponent<Text>().text = "Timed Race";
					// Setting race to 0 stops FixedUpdate from calling race().
					PlayerPrefs.SetInt("race", 0);
					return;
				}
				currentgate = 0;
			}
			GameObject.Find("Lampa_ljud").GetComponents<AudioSource>()[3].Play();
			currentgate++;
			gatelight[currentgate].SetActive(true);
			gate[currentgate].SetActive(true);
		}
	}

	/// <summary>
	/// Runs once per FixedUpdate while race is 1 and the craft is alive. Step 1 sets the button and
	/// text, dims all lamps and stores the start position; steps 1, 30 and 60 beep while lamps 1 to
	/// 3 light in turn; step 90 shows GO!, starts the clock and lights gate 1; moving more than 0.8
	/// before step 90 is a false start.
	/// </summary>
	void race() {
		racingcounter++;
		currenttime = (int)(Time.time - racingtimer);
		// After step 150 the timer shows whole seconds since GO, rewritten only when the number
		// changes.
		if ((racingcounter > 150) && (currenttime != lasttime)) { 
			timerobject.GetComponent<Text>().text = currenttime.ToString();
		}
		lasttime = (int)(Time.time - racingtimer);
		// Past step 151 the rest of the sequence is skipped and only the timer updates above run.
		if (racingcounter > 151) { return; }
		if (racingcounter == 1) {
			GameObject.Find("Racebutton").transform.FindChild("Text").GetComponent<Text>().text = "Abort Race";
			timerobject.GetComponent<Text>().text = "Get ready";
			GameObject.Find("Lampa 1").GetComponent<CanvasGroup>().alpha = .2f;
			GameObject.Find("Lampa 2").GetComponent<CanvasGroup>().alpha = .2f;
			GameObject.Find("Lampa 3").GetComponent<CanvasGroup>().alpha = .2f;
			GameObject.Find("Lampa 4").GetComponent<CanvasGroup>().alpha = .2f;
			GameObject.Find("Lampa 5").GetComponent<CanvasGroup>().alpha = .2f;
		}
		if (racingcounter == 151) {
			GameObject.Find("Lampa 1").GetComponent<CanvasGroup>().alpha = 0;
			GameObject.Find("Lampa 2").GetComponent<CanvasGroup>().alpha = 0;
			GameObject.Find("Lampa 3").GetComponent<CanvasGroup>().alpha = 0;
			GameObject.Find("Lampa 4").GetComponent<CanvasGroup>().alpha = 0;
			GameObject.Find("Lampa 5").GetComponent<CanvasGroup>().alpha = 0;
			
			// Clears lasttime so the next step rewrites the timer unless it still reads 0.
			lasttime = 0;
		}
		if ((racingcounter == 1) || (racingcounter == 30) || (racingcounter == 60)) {
			GameObject.Find("Lampa_ljud").GetComponents<AudioSource>()[0].Play();
		}
		if (racingcounter == 90) {
			timerobject.GetComponent<Text>().text = "GO!";
			GameObject.Find("Lampa_ljud").GetComponents<AudioSource>()[1].Play();
		}
		// Strict comparisons skip steps 30, 60 and 90, so the lamps keep their previous alpha on
		// those steps.
		if ((racingcounter > 0) && (racingcounter < 30)) {
			GameObject.Find("Lampa 1").GetComponent<CanvasGroup>().alpha = 1;
		} 
		if ((racingcounter > 30) && (racingcounter < 60)) {
			GameObject.Find("Lampa 1").GetComponent<CanvasGroup>().alpha = .2f;
			GameObject.Find("Lampa 2").GetComponent<CanvasGroup>().alpha = 1;
		} 
		if ((racingcounter > 60) && (racingcounter < 90)) {
			GameObject.Find("Lampa 2").GetComponent<CanvasGroup>().alpha = .2f;
			GameObject.Find("Lampa 3").GetComponent<CanvasGroup>().alpha = 1;
		} 
		if ((racingcounter > 90) && (racingcounter < 120)) {
			GameObject.Find("Lampa 3").GetComponent<CanvasGroup>().alpha = .2f;
			GameObject.Find("Lampa 4").GetComponent<CanvasGroup>().alpha = 1;
		} 
		if (racingcounter == 90) {
			racingtimer = Time.time;
			lastlaptime = Time.time;
			lapcounter = 0;
			currentgate = 1;
			gatelight[currentgate].SetActive(true);
			gate[currentgate].SetActive(true);
		}
		if (racingcounter == 1) {
			// Stored before the distance check below, so step 1 always measures zero movement.
			gamm_position = GetComponent<Rigidbody>().transform.position;
		}
		Vector3 pos;
		pos = GetComponent<Rigidbody>().transform.position;
		if (racingcounter < 90) {
			if ((pos - gamm_position).magnitude > .8) {
				timerobject.GetComponent<Text>().text = "False start";
				GameObject.Find("Lampa_ljud").GetComponents<AudioSource>()[2].Play();
				GameObject.Find("Lampa 1").GetComponent<CanvasGroup>().alpha = .2f;
				GameObject.Find("Lampa 2").GetComponent<CanvasGroup>().alpha = .2f;
				GameObject.Find("Lampa 3").GetComponent<CanvasGroup>().alpha = .2f;
				GameObject.Find("Lampa 4").GetComponent<CanvasGroup>().alpha = .2f;
				// Lamp 5 is lit only on a false start; race 3 is handled by FixedUpdate on the
				// next step.
				GameObject.Find("Lampa 5").GetComponent<CanvasGroup>().alpha = 1;
				PlayerPrefs.SetInt("race",3);
			}
		}
	}

	void detectgates() {
		gate[0] = GameObject.Find("Gate 1");
		gate[0] = null;
		if (gate[0]) { return; }

		// Searches "Gate 1", "Gate 2" and so on until a name is not found. With Gate 1 to 3
		// present, slots 1 to 3 fill, slot 4 is null, numgates ends at 5 and the subtraction gives
		// 3; with none it gives 0.
		numgates = 1;
		
		do {
			gate[numgates] = GameObject.Find("Gate " + numgates.ToString());
			numgates++;
		}
		while (gate[numgates-1] != null);
		
		numgates = numgates - 2;

		int i;
		for (i = 1; i <= numgates; i++) {
			// Each gate's first child acts as its light; gates and lights stay hidden until a race
			// shows them one by one.
			gatelight[i] = gate[i].transform.GetChild(0).gameObject;
			gatelight[i].SetActive(false);
			gate[i].SetActive(false);
		}

	}

	/// <summary>
	/// Picture degradation grows with the distance from a point 0.2 above the craft to the ground
	/// camera, plus 0.2 when the line between them hits a collider, capped at 1. Example: 400 units
	/// with a clear line gives 0.4. On about 10 percent of steps a new strength and band position
	/// are drawn; the heavy branch runs with probability equal to distprocent.
	/// </summary>
	void videostatic() {
		Vector3 posfpv;
		posfpv = GetComponent<Rigidbody>().transform.position;
		posfpv.y = posfpv.y + .2f;
		Vector3 posground = groundkamera.transform.position;
		float dist = Vector3.Distance(posfpv,posground);
		
		bool raycast = Physics.Linecast (posfpv, posground);
		float distprocent = dist/1000; 
		if (raycast) { distprocent = distprocent + .2f; }

		if (distprocent > 1) { distprocent = 1; }
		
		float chans;
		chans = Random.value;
		if (chans <= .1f) {
			distamount = Random.value * (distprocent);
			verticaldistposition = Random.value;
		}
		if (chans >= distprocent) {
			fpvkamera.GetComponent<OLDTVScreen>().screenSaturation = 0;
	    	fpvkamera.GetComponent<OLDTVScreen>().noiseMagnetude = (distamount/40) + .03f;
	    	fpvkamera.GetComponent<OLDTVScreen>().staticVertical = verticaldistposition;
	    	fpvkamera.GetComponent<OLDTVScreen>().staticMagnetude = distamount/40;
		} else {
			fpvkamera.GetComponent<OLDTVScreen>().screenSaturation = (distamount * .6f) + .1f;
	    	fpvkamera.GetComponent<OLDTVScreen>().noiseMagnetude = (distamount * .6f) + .1f;
	    	fpvkamera.GetComponent<OLDTVScreen>().staticVertical = verticaldistposition;
	    	fpvkamera.GetComponent<OLDTVScreen>().staticMagnetude = distamount;
		}
	}

	void FixedUpdate () {
		
		// The cursor reappears on any mouse motion and hides when the count reaches exactly 100.
		gamlamusposition = musposition;
		musposition = Input.mousePosition;
		if (gamlamusposition == musposition) { muscounter++; } else { muscounter = 0; Cursor.visible = true; }
		if (muscounter == 100) { Cursor.visible = false; }
		
		if ( PlayerPrefs.GetInt("videostatic",0) == 1 ) {
			videostatic();
		}
		
		// After a false start, resets the button and lap text and hides every gate.
		if ( PlayerPrefs.GetInt("race",0) == 3 ) {
			GameObject.Find("Racebutton").transform.FindChild("Text").GetComponent<Text>().text = "Timed Race";
			GameObject.Find("laptimes").GetComponent<Text>().text = string.Empty;
			laptimestext = string.Empty;
			PlayerPrefs.SetInt("race",0);
		    for (int i = 1; i <= numgates; i++) {
			    gatelight[i].SetActive(false);
			    gate[i].SetActive(false);
			}
		}

		// Without gates a race cannot run.
		if (numgates == 0) {
			PlayerPrefs.SetInt("race",0);
		}
		
		if ( (PlayerPrefs.GetInt("race",0) == 1) && (diecounter < 1)) {
			race();
		}
		
		// While crashing, control is skipped; the scene reloads 99 steps after die.
		if (diecounter > 0) {
			diecounter--;
			throttle = 0;
			if (diecounter == 1) {
				SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
			}
			return;
		}

		// Inside FixedUpdate deltaTime is the fixed step, so this is 1 at a 60 Hz step and 1.2 at
		// 0.02 s.
		float timeDeltaMod = Time.deltaTime * 60;
		int stabbe = PlayerPrefs.GetInt("stabilizer", 0);
		int rates	= PlayerPrefs.GetInt("rates",1);
		// rates 1, 2 and 3 give multipliers 1, 1.5 and 2.
		float rate = (float)(rates + 1) / 2;
		
	
		if (keyb_input == 0) {

			// The first 21 steps give zero throttle; step 19 records the raw stick as the
			// reference throttlemoved is compared against.
			if (counter < 21) {
				throttle = 0;
				counter++;
				if (counter == 19) {
					oldthrottle = Input.GetAxis(leftvert) / ((float)leftvert_mul/100);
				}
			} else {
				throttle = Input.GetAxis(leftvert) / ((float)leftvert_mul/100);
				
				if ((throttle >= oldthrottle + .1f) || (throttle <= oldthrottle - .1f)) {
					throttlemoved = true;
				}

				if (leftvert_inverse == 1) {
					throttle = -throttle;
				}
				
				throttle = throttle + (leftvert_trim / 100f);
				
				if (throttle > 1) { throttle = 1; }
				if (throttle < -1) { throttle = -1; }

				int throttlezero;
				throttlezero = PlayerPrefs.GetInt("throttlezero", 1);
				
				// Maps -1..1 to 0..1, so center stick gives 0.5; without it, the lower half of the
				// stick gives zero.
				if ((throttlezero == 1) || (stabbe == 2)) {
					throttle = (throttle / 2) + .5f;
				}
				
				if ((throttlezero == 0) && (stabbe != 2)) {
					if (throttle <= 0) { throttle = 0; }
				}
				
				// Once set, throttlemoved stays true.
				if (!throttlemoved) {
					throttle = 0;
				}
			}
		}

		if (keyb_input == 1) {
			if ((PlayerPrefs.GetInt("mode_touch",2) == 2) || (PlayerPrefs.GetInt("mode_touch",2) == 4)) {
				// Touch throttle comes from the left stick in mode_touch 2 or 4, otherwise from
				// the right, then maps to 0..1.
				throttle	= MovementJoystick.GetAxis("Vertical");
			} else {
				throttle	= MovementJoystickright.GetAxis("Vertical");
			}
			if (throttle > 1) { throttle = 1; }
			if (throttle < -1) { throttle = -1; }

			throttle = (throttle / 2) + .5f;
		}
		
		// Mode 2 maps 0..1 back to -1..1, e.g. 0.25 becomes -0.5, giving reverse thrust.
		if (stabbe == 2) {
			throttle = (throttle * 2) - 1;
		}

		if ((stabbe == 2) && (throttle > 0)) { 
			armed3d = 1;
		}
		
		// Keyboard mode keeps the throttle from the previous step and moves it by 0.02 per step.
		if (keyb_input == 2) {
			if (Input.GetKey("w") && throttle < 1) {
				throttle = throttle + 0.02f;
			}

			if (Input.GetKey("s") && throttle > 0) {
				throttle = throttle - 0.02f;
			}
		}

		// Thrust acts along the craft's local up and only below height 150. Example: throttle 0.5,
		// throttlerate 60, timeDeltaMod 1.2 gives 36.
		if (GetComponent<Rigidbody>().transform.position.y < 150)	
		GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * armed3d * throttle * throttlerate * timeDeltaMod);

		if (keyb_input == 0) {
			// The leading minus and the default inversion cancel each other.
			yaw	= -Input.GetAxis(lefthoriz)  / ((float)lefthoriz_mul/100);
			
			if (lefthoriz_inverse == 1) {
				yaw	= -yaw;
			}
			
			yaw = yaw + (lefthoriz_trim / 100f);
			
			if (yaw > 1) { yaw = 1; }
			if (yaw < -1) { yaw = -1; }


			
			// With the deadzone enabled (default), values inside ±0.08 become 0.
			if ((PlayerPrefs.GetInt("deadzone", 1) == 1) && (yaw >-.08) && (yaw < .08)) {
				yaw = 0;
			}
		}

		if (keyb_input == 1) {
			if ((PlayerPrefs.GetInt("mode_touch",2) == 1) || (PlayerPrefs.GetInt("mode_touch",2) == 2)) {
				yaw	= MovementJoystick.GetAxis("Horizontal");
			} else {
				yaw	= MovementJoystickright.GetAxis("Horizontal");
			}
			if (yaw > 1) { yaw = 1;}
			if (yaw < -1) { yaw = -1;}
		}

		if (keyb_input == 2) {
			yaw	= Input.GetAxis("LeftHorizontal");
		}
		
		// Yaw torque about the local up axis, scaled by yawrate and the rates multiplier.
		GetComponent<Rigidbody>().AddRelativeTorque(Vector3.up * yaw * yawrate *  rate * timeDeltaMod);  

		if (keyb_input == 0) {
			pitch 	= Input.GetAxis(rightvert)	/ ((float)rightvert_mul/100);
			
			if (rightvert_inverse == 1) {
				pitch 	= -pitch;
			}
			
			pitch = pitch + (rightvert_trim / 100f);

			if (pitch > 1) { pitch = 1; }
			if (pitch < -1) { pitch = -1; }

			if ((PlayerPrefs.GetInt("deadzone", 1) == 1) && (pitch >-.08) && (pitch < .08)) {
				pitch = 0;
			}
		} 

		// Touch pitch uses the stick opposite the one chosen for throttle.
		if (keyb_input == 1) {
			if ((PlayerPrefs.GetInt("mode_touch",2) == 2) || (PlayerPrefs.GetInt("mode_touch",2) == 4)) {
				pitch	= MovementJoystickright.GetAxis("Vertical");
			} else {
				pitch	= MovementJoystick.GetAxis("Vertical");
			}
			if (pitch > 1) { pitch = 1;}
			if (pitch < -1) { pitch = -1;}
		}

		if (keyb_input == 2) {
			pitch	= Input.GetAxis("RightVertical");
		}
			
		if (keyb_input == 0) {
			aileron = Input.GetAxis(righthoriz) / ((float)righthoriz_mul/100);
			
			if (righthoriz_inverse == 1) {
				aileron = -aileron;
			}
					
			aileron = aileron + (righthoriz_trim / 100f);
			
			if (aileron > 1) { aileron = 1; }
			if (aileron < -1) { aileron = -1; }


			if ((PlayerPrefs.GetInt("deadzone", 1) == 1) && (aileron >-.08) && (aileron < .08)) {
				aileron = 0;
			}
		} 

		if (keyb_input == 1) {
			if ((PlayerPrefs.GetInt("mode_touch",2) == 1) || (PlayerPrefs.GetInt("mode_touch",2) == 2)) {
				// Touch roll is negated, as the keyboard roll below is.
				aileron	= -MovementJoystickright.GetAxis("Horizontal");
			} else {
				aileron	= -MovementJoystick.GetAxis("Horizontal");
			}
			if (aileron > 1) { aileron = 1;}
			if (aileron < -1) { aileron = -1;}
		}

		if (keyb_input == 2) {
			aileron	= -Input.GetAxis("RightHorizontal");
		}
		
		// Stabilizer 0 uses a fixed factor of 0.22. Otherwise expo 1 uses 0.4 times the stick
		// magnitude, so torque grows with the stick squared: half stick gives 0.5 × 0.2 = 0.1
		// against 0.4 at full stick. Other expo values use a fixed 0.4.
		float exponentielfaktorpitch = .22f;
		float exponentielfaktoraileron = .22f;
		
		if (stabbe != 0) {
			if (expo == 1) {
				exponentielfaktorpitch		= pitch * .4f; 
				exponentielfaktoraileron	= aileron * .4f; 
				if (exponentielfaktorpitch < 0) { exponentielfaktorpitch = -exponentielfaktorpitch; }
				if (exponentielfaktoraileron < 0) { exponentielfaktoraileron = -exponentielfaktoraileron; }
			} else {
				exponentielfaktorpitch		= .4f; 
				exponentielfaktoraileron	= .4f; 
			}
		}
		
		GetComponent<Rigidbody>().AddRelativeTorque(Vector3.right * pitch * exponentielfaktorpitch * cyclicrate * rate * timeDeltaMod);  
		GetComponent<Rigidbody>().AddRelativeTorque(Vector3.forward * aileron * exponentielfaktoraileron * cyclicrate * rate * timeDeltaMod);

		// Euler angles run 0..360, so values above 180 are treated as negative, and within 2
		// degrees of level no torque is added. Example: z at 350 gives (10+2)/30 = 0.4 and pushes
		// positive; z at 30 gives 32/30 and pushes negative.
		if (stabbe == 0)	{
			if (transform.localEulerAngles.z > 180) {
				if (transform.localEulerAngles.z < 358) { 
					float diff = ((360 - transform.localEulerAngles.z) + 2) / 30; 
					GetComponent<Rigidbody>().AddRelativeTorque(0,0,selflevelling * diff * timeDeltaMod); 
				}
			}
			if (transform.localEulerAngles.z > 2) {
				if (transform.localEulerAngles.z < 180) { 
					float diff = (transform.localEulerAngles.z + 2) / 30; 
					GetComponent<Rigidbody>().AddRelativeTorque(0,0,-selflevelling * diff * timeDeltaMod); 
				}
			}
			if (transform.localEulerAngles.x > 180) {
				if (transform.localEulerAngles.x < 358) { 
					float diff = ((360 - transform.localEulerAngles.x) + 2) / 30; 
					GetComponent<Rigidbody>().AddRelativeTorque(selflevelling * diff * timeDeltaMod,0,0); 
				}
			}
			if (transform.localEulerAngles.x > 2) {
				if (transform.localEulerAngles.x < 180) { 
					float diff = (transform.localEulerAngles.x + 2) / 30; 
					GetComponent<Rigidbody>().AddRelativeTorque(-selflevelling * diff * timeDeltaMod,0,0); 
				}
			}
		}

		float audiothrottle = throttle * armed3d;
		// In mode 2 reverse thrust is as loud as forward thrust.
		if (stabbe == 2) {
			if (audiothrottle <= 0) {
				audiothrottle = -audiothrottle;
			}
		}
		float audiostrength = 0;
		// Below 0.1 throttle the motor sound is silent apart from stick terms.
		if (audiothrottle > .1) { audiostrength = audiothrottle - .1f; } 

		float audioyawposition = 0;
		float audioyawnegativposition = 0;
		// Positive yaw raises the pitch of source 0, negative yaw that of source 1.
		if (yaw > 0) { audioyawposition = yaw * .2f;  audioyawnegativposition = 0; } else { audioyawposition = 0; audioyawnegativposition = -yaw * .2f; }
		float audiopitch;
		audiopitch = pitch * .4f; if (audiopitch < 0) { audiopitch = -audiopitch; }
		float audiopitchstrength;
		audiopitchstrength = audiopitch;
		// Stick magnitude times 0.4 becomes a 0.5..0.7 multiplier, and also adds volume and pitch
		// directly. Example: throttle 0.6 and centered pitch give volume 0.5 × 0.5 = 0.25 and
		// pitch 0.6 × 0.5 + 0.5 = 0.8.
		audiopitch = (audiopitch * .5f) + .5f;
		GetComponents<AudioSource>()[0].volume = (audiostrength*audiopitch) + (audiopitchstrength / 2);
		GetComponents<AudioSource>()[0].pitch = ((audiothrottle * 1 * audiopitch) + .5f + audioyawposition) + (audiopitchstrength / 4);

		audiopitch = aileron * .4f; if (audiopitch < 0) { audiopitch = -audiopitch; }
		audiopitchstrength = audiopitch;
		audiopitch = (audiopitch * .5f) + .5f;
		GetComponents<AudioSource>()[1].volume = (audiostrength*audiopitch) + (audiopitchstrength / 2);
		GetComponents<AudioSource>()[1].pitch = (.5f + (audiothrottle * .8f * audiopitch) + audioyawnegativposition) + (audiopitchstrength / 4);

		// Turbulence grows with the angle between the actual velocity and a velocity along local
		// up scaled by throttle, weighted by throttle squared, plus pitch and roll spin rates
		// times 0.03. Flying straight against the thrust direction gives an angle of 180 and
		// difvel 1.8; at throttle 0.5 that adds 0.45 volume.
		float difvel = 0;
		Vector3 currentvel = GetComponent<Rigidbody>().velocity; 
		Vector3 predictedvel = transform.up * throttle * 10;
		float angle = Vector3.Angle(currentvel, predictedvel);

		// Near hover, both vectors are too short for a meaningful angle, so it is zeroed.
		if ((currentvel.magnitude <= .7) && (predictedvel.magnitude <= .7)) { angle = 0; }
		float angular1 = GetComponent<Rigidbody>().angularVelocity.x * .03f;
		if (angular1 < 0) {angular1 = -angular1; }
		float angular2 = GetComponent<Rigidbody>().angularVelocity.z * .03f; 
		if (angular2 < 0) {angular2 = -angular2; }
		difvel = angle * .01f;
		if (difvel < 0) {difvel = 0; }
		float throttlevol = audiothrottle * audiothrottle;
		GetComponents<AudioSource>()[3].volume = (difvel * throttlevol) + angular2 + angular1;
		GetComponents<AudioSource>()[3].pitch = .3f + (difvel * throttlevol * .5f) + angular2 + angular1;

	}

}
