/*
 * Flies a physics-driven quadcopter and runs an optional timed gate race around it. Start reads
 * tuning, stick mappings and camera settings from PlayerPrefs, and finds the race gates. Each
 * FixedUpdate reads the stabilizer and rate settings again, then reads stick, touch or keyboard
 * input and turns it into thrust and torque on the Rigidbody. The same step also adds
 * self-levelling torque and sets motor and wind sounds from the inputs and motion. The collision
 * callbacks and a height check call die, which starts a countdown that FixedUpdate runs down
 * before reloading the scene. The PlayerPrefs key "race" carries race state between FixedUpdate,
 * race and OnTriggerEnter: 0 is idle, 1 is running and 3 means a false start that FixedUpdate
 * resets.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Needs a Rigidbody and at least four AudioSources on the same object, read by index: 0 and 1 for
/// motor sound, 2 for the crash, 3 for wind.
/// </summary>
public class _copy_3d_addforce : MonoBehaviour {

public CNAbstractController MovementJoystick;
public CNAbstractController MovementJoystickright;
	
private float throttlerate;
private float yawrate;
private float cyclicrate;
private float selflevelling;
private float cameraangle;
private float camerafov;
private float mass;
private float drag;
private float angulardrag;
private float gravity;
private float yaw;
private float pitch;
private float aileron;
/// <summary>
/// Multiplies thrust and motor sound; Start sets it to 0 when stabilizer mode is 2, and FixedUpdate
/// sets it back to 1 once throttle goes positive.
/// </summary>
public float armed3d = 1f;
private int expo = 1;

private string[] joystick_spak_namn = new string[4] {"lefthoriz","leftvert","righthoriz","rightvert"};
private	string lefthoriz,leftvert,righthoriz,rightvert;
private int lefthoriz_inverse,leftvert_inverse,righthoriz_inverse,rightvert_inverse;
private int lefthoriz_mul,leftvert_mul,righthoriz_mul,rightvert_mul;
private int lefthoriz_trim,leftvert_trim,righthoriz_trim,rightvert_trim;
private int i;
private int diecounter;
private int counter,racingcounter;
private int lapcounter;
private int currenttime,lasttime;
private string laptimestext;
private GameObject timerobject;
private float racingtimer, lastlaptime;
private Vector3 gamm_position;
/// <summary>
/// Gates are stored from index 1 to numgates; detectgates fills them, and gatelight holds each
/// gate's first child.
/// </summary>
private GameObject[] gate = new GameObject[30];
private GameObject[] gatelight = new GameObject[30];
private int numgates=0;
/// <summary>
/// Index of the gate that OnTriggerEnter waits for next; race sets it to 1 when the race starts.
/// </summary>
private int currentgate=0;
private GameObject fpvkamera;

private float throttle;
private float oldthrottle;
private bool throttlemoved = false;
private int stabbe;
private int rates;
private float rate;
/// <summary>
/// 0 selects the mapped joystick axes, 1 the on-screen touch sticks and 2 the keyboard axes and W/S
/// keys.
/// </summary>
private int keyb_input;

private Vector3 musposition;
/// <summary>
/// Counts physics steps with no mouse movement; starting at 96 hides the cursor four steps after
/// load if the mouse stays still.
/// </summary>
private int muscounter = 96;
private Vector3 gamlamusposition;
	
	void Start () {
		
		// Stabilizer mode 2 starts unarmed, so the craft gets no thrust until throttle first goes
		// above zero.
		stabbe = PlayerPrefs.GetInt("stabilizer",0);
		if(stabbe == 2)
		armed3d = 0f;
		else
		armed3d = 1f;
		
		musposition = Input.mousePosition;
		
		GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
		
		// Settings are stored as integers in hundredths, e.g. the default throttlerate 6000
		// becomes 60 and cameraangle 33600 becomes a 336 degree camera tilt.
		throttlerate = PlayerPrefs.GetInt("throttlerate",6000) /100f;
		yawrate = PlayerPrefs.GetInt("yawrate",200) /100f;
		cyclicrate = PlayerPrefs.GetInt("cyclicrate",400) /100f;
		selflevelling = PlayerPrefs.GetInt("selflevelling",20) /100f;
		cameraangle = PlayerPrefs.GetInt("cameraangle",33600) /100f;
		camerafov = PlayerPrefs.GetInt("cameraFOV",6000) /100f;
		
		mass = PlayerPrefs.GetInt("mass",80) /100f;
		drag = PlayerPrefs.GetInt("drag",70) /100f;
		angulardrag = PlayerPrefs.GetInt("angulardrag",600) /100f;
		gravity = PlayerPrefs.GetInt("gravity",3000) /100f;
		expo = PlayerPrefs.GetInt("expo",1);
		
		GetComponent<Rigidbody>().mass = mass;
		GetComponent<Rigidbody>().drag = drag;
		GetComponent<Rigidbody>().angularDrag = angulardrag;
		
		GameObject.Find ("CameraFPV").GetComponent<Camera>().fieldOfView = camerafov;
		Vector3 cameraangleduh = GameObject.Find ("CameraFPV").GetComponent<Camera>().transform.localEulerAngles;
		cameraangleduh.x = cameraangle;
		GameObject.Find ("CameraFPV").GetComponent<Camera>().transform.localEulerAngles = cameraangleduh;
		
		fpvkamera = GameObject.Find ("CameraFPV");
		if(PlayerPrefs.GetInt("motionblur",1) == 0)
		fpvkamera.GetComponent<AmplifyMotionEffect>().enabled = false;
		
		// This sets gravity for the whole physics scene, not only this body; the default 3000
		// gives (0, -30, 0).
		Physics.gravity = new Vector3(0f,-gravity,0f);
		
		GetComponent<Rigidbody>().maxAngularVelocity = 15f;
		
		keyb_input = PlayerPrefs.GetInt("keyboardinput",0);
		if(keyb_input == 1)
		GameObject.Find("CNControlCamera").SetActive(true);
		else
		GameObject.Find("CNControlCamera").SetActive(false);
		
		
		// Both motor sources start silent and are given their volume each step from throttle; the
		// second starts 0.3 s later.
		GetComponents<AudioSource>()[0].volume = 0f;
		GetComponents<AudioSource>()[1].volume = 0f;
		GetComponents<AudioSource>()[0].Play();
		GetComponents<AudioSource>()[1].PlayDelayed(0.3f);

		
		// Builds Input Manager axis names from the stored axis numbers, e.g. the default 1 gives
		// "joyaxis01"; those axes must exist or Input.GetAxis throws.
		i = PlayerPrefs.GetInt(joystick_spak_namn[0],1);
		lefthoriz = "joyaxis0" + i.ToString();
		i = PlayerPrefs.GetInt(joystick_spak_namn[1],2);
		leftvert = "joyaxis0" + i.ToString();
		i = PlayerPrefs.GetInt(joystick_spak_namn[2],4);
		righthoriz = "joyaxis0" + i.ToString();
		i = PlayerPrefs.GetInt(joystick_spak_namn[3],5);
		rightvert = "joyaxis0" + i.ToString();
		
		// An inverse value of 1 negates the axis, and it is the default for all four axes.
		lefthoriz_inverse = PlayerPrefs.GetInt(joystick_spak_namn[0] + "_invertera",1);
		leftvert_inverse = PlayerPrefs.GetInt(joystick_spak_namn[1] + "_invertera",1);
		righthoriz_inverse = PlayerPrefs.GetInt(joystick_spak_namn[2] + "_invertera",1);
		rightvert_inverse = PlayerPrefs.GetInt(joystick_spak_namn[3] + "_invertera",1);
		
		lefthoriz_mul = PlayerPrefs.GetInt(joystick_spak_namn[0] + "_multiplicera",100);
		leftvert_mul = PlayerPrefs.GetInt(joystick_spak_namn[1] + "_multiplicera",100);
		righthoriz_mul = PlayerPrefs.GetInt(joystick_spak_namn[2] + "_multiplicera",100);
		rightvert_mul = PlayerPrefs.GetInt(joystick_spak_namn[3] + "_multiplicera",100);
		
		lefthoriz_trim = PlayerPrefs.GetInt(joystick_spak_namn[0] + "_trim",0);
		leftvert_trim = PlayerPrefs.GetInt(joystick_spak_namn[1] + "_trim",0);
		righthoriz_trim = PlayerPrefs.GetInt(joystick_spak_namn[2] + "_trim",0);
		rightvert_trim = PlayerPrefs.GetInt(joystick_spak_namn[3] + "_trim",0);
		
		detectgates();
		
		GameObject.Find("Lampa 1").GetComponent<CanvasGroup>().alpha = 0f;
		GameObject.Find("Lampa 2").GetComponent<CanvasGroup>().alpha = 0f;
		GameObject.Find("Lampa 3").GetComponent<CanvasGroup>().alpha = 0f;
		GameObject.Find("Lampa 4").GetComponent<CanvasGroup>().alpha = 0f;
		GameObject.Find("Lampa 5").GetComponent<CanvasGroup>().alpha = 0f;
		timerobject = GameObject.Find("Timer");
		
		if(SceneManager.GetActiveScene().name == "garage_12" && QualitySettings.GetQualityLevel() <= 2)
		GameObject.Find("Directional light").GetComponent<Light>().intensity = 0.2f;
		
	}
	
	/// <summary>
	/// The diecounter check lets the crash effects run once per crash; setting diecounter to 100
	/// starts the countdown that FixedUpdate runs down before reloading the scene.
	/// </summary>
	void die(){
		if(diecounter == 0){
		GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.Discrete;
		GetComponents<AudioSource>()[3].volume = 0f;
		if(PlayerPrefs.GetInt("race",0) == 1)
		timerobject.GetComponent<Text>().text = "Crashed (" + ((Time.time - racingtimer).ToString("F")) + "s)";
		GetComponents<AudioSource>()[0].volume = 0f;
		GetComponents<AudioSource>()[1].volume = 0f;
		GetComponents<AudioSource>()[2].Play();
		// Raises the spin limit and lowers drag so the crashed body tumbles freely until the
		// reload.
		GetComponent<Rigidbody>().maxAngularVelocity = 99f;
		GetComponent<Rigidbody>().drag = 0.1f;
		GetComponent<Rigidbody>().angularDrag = 0.1f;
		diecounter = 100;
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		if(diecounter == 0){
		// Both vectors have unit length, so the squared difference is 2 - 2cos(angle) between the
		// contact normal and the craft's up axis: 0 on a level landing, 2 for a hit on the side.
		Vector3 contact1 = collision.contacts[0].normal;
		Vector3 diffvec1 = contact1 - transform.up;
		
		// At 1.9 or more (angle about 87 degrees or more) any contact is a crash; between 1.2 and
		// 1.9 (about 66 to 87 degrees) it is a crash only if the x or z relative speed is above
		// 19.
		if(diffvec1.sqrMagnitude >= 1.9){
		die();
		}
		
		else if(diffvec1.sqrMagnitude >= 1.2f){
			
		float rvx = collision.relativeVelocity.x;
		if(rvx < 0f)
		rvx = -rvx;
			
		float rvz = collision.relativeVelocity.z;
		if(rvz < 0f)
		rvz = -rvz;
		
		
		if(rvx > 19f || rvz > 19){
		die();
		}
		
		}
		
		}
	}

	void OnCollisionStay(Collision collision) {
		// Touching anything while tilted so far that up.y is 0.1 or less (about 84 degrees or more
		// from upright) counts as a crash, even after a soft first contact.
		if(transform.up.y <= 0.1){
		die();
		}
	}
	
	void OnTriggerEnter(Collider trigger) {
		if(PlayerPrefs.GetInt("race",0) == 0)
		return;
	
		// Only the trigger of the current gate counts; passing any other gate does nothing.
		if(trigger.gameObject == gate[currentgate]){
		gatelight[currentgate].SetActive(false);
		gate[currentgate].SetActive(false);
		// After the last gate a lap is counted; currentgate is set to 0 so the increment below
		// lights gate 1 again. With three gates the order is 1, 2, 3, lap, 1.
		if(currentgate == numgates){
		lapcounter++;
		// Per-lap times are listed only for races of more than one lap.
		if(PlayerPrefs.GetInt("laps",1) > 1){
		laptimestext = laptimestext + "Lap " + lapcounter.ToString() + ": " + ((Time.time - lastlaptime).ToString("F")) + "s\r\n";
		GameObject.Find("laptimes").GetComponent<Text>().text = laptimestext;
		}
		
		lastlaptime = Time.time;
		
		// On the final lap the total time is shown and race goes back to 0, and the early return
		// leaves no gate lit.
		if(lapcounter == PlayerPrefs.GetInt("laps",1)){
		GameObject.Find("Lampa_ljud").GetComponents<AudioSource>()[4].Play();
		timerobject.GetComponent<Text>().text = "Time: " + ((Time.time - racingtimer).ToString("F")) + "s";
		GameObject.Find("Racebutton").transform.FindChild("Text").GetComponent<Text>().text = "Timed Race";
		PlayerPrefs.SetInt("race",0);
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
	/// Called once per physics step while race is 1 and the craft is alive, so racingcounter counts
	/// steps: beeps at 1, 30 and 60, lamps 1 to 3 in turn, GO and timer start at 90, lamps off at
	/// 151.
	/// </summary>
	void race(){
		
		racingcounter++;
		
		
		
		// Before step 151 these values are computed but not shown; after it the text changes only
		// when the whole seconds value changes.
		currenttime = (int)(Time.time - racingtimer);
		if(racingcounter > 150 && currenttime != lasttime)
		timerobject.GetComponent<Text>().text = currenttime.ToString();
			
		lasttime = (int)(Time.time - racingtimer);
		
		// After step 151 only the seconds display above runs each step.
		if(racingcounter > 151)
		return;
		
		if(racingcounter == 1){
		GameObject.Find("Racebutton").transform.FindChild("Text").GetComponent<Text>().text = "Abort Race";
		timerobject.GetComponent<Text>().text = "Get ready";
		GameObject.Find("Lampa 1").GetComponent<CanvasGroup>().alpha = 0.2f;
		GameObject.Find("Lampa 2").GetComponent<CanvasGroup>().alpha = 0.2f;
		GameObject.Find("Lampa 3").GetComponent<CanvasGroup>().alpha = 0.2f;
		GameObject.Find("Lampa 4").GetComponent<CanvasGroup>().alpha = 0.2f;
		GameObject.Find("Lampa 5").GetComponent<CanvasGroup>().alpha = 0.2f;
		}
		
		if(racingcounter == 151){
		GameObject.Find("Lampa 1").GetComponent<CanvasGroup>().alpha = 0f;
		GameObject.Find("Lampa 2").GetComponent<CanvasGroup>().alpha = 0f;
		GameObject.Find("Lampa 3").GetComponent<CanvasGroup>().alpha = 0f;
		GameObject.Find("Lampa 4").GetComponent<CanvasGroup>().alpha = 0f;
		GameObject.Find("Lampa 5").GetComponent<CanvasGroup>().alpha = 0f;
		lasttime = 0;
		}
		
		if(racingcounter == 1 || racingcounter == 30 || racingcounter == 60)
		GameObject.Find("Lampa_ljud").GetComponents<AudioSource>()[0].Play();
		
		if(racingcounter == 90){
		timerobject.GetComponent<Text>().text = "GO!";
		GameObject.Find("Lampa_ljud").GetComponents<AudioSource>()[1].Play();
		}
		
		if(racingcounter > 0 && racingcounter < 30)
		GameObject.Find("Lampa 1").GetComponent<CanvasGroup>().alpha = 1f;
		
		if(racingcounter > 30 && racingcounter < 60){
		GameObject.Find("Lampa 1").GetComponent<CanvasGroup>().alpha = 0.2f;
		GameObject.Find("Lampa 2").GetComponent<CanvasGroup>().alpha = 1f;
		}
		
		if(racingcounter > 60 && racingcounter < 90){
		GameObject.Find("Lampa 2").GetComponent<CanvasGroup>().alpha = 0.2f;
		GameObject.Find("Lampa 3").GetComponent<CanvasGroup>().alpha = 1f;
		}
		
		if(racingcounter > 90 && racingcounter < 120){
		GameObject.Find("Lampa 3").GetComponent<CanvasGroup>().alpha = 0.2f;
		GameObject.Find("Lampa 4").GetComponent<CanvasGroup>().alpha = 1f;
		}
	
		
		// The race clock and lap clock both start at GO, and gate 1 is the first one lit.
		if(racingcounter == 90){
		racingtimer = Time.time;
		lastlaptime = Time.time;
		lapcounter = 0;
		currentgate = 1;
		gatelight[currentgate].SetActive(true);
		gate[currentgate].SetActive(true);
		}
		
		// The position at step 1 is the start spot that the false-start check compares against.
		if(racingcounter == 1)
		gamm_position = GetComponent<Rigidbody>().transform.position;

		Vector3 gamm_position_new = GetComponent<Rigidbody>().transform.position;
		
		// Moving more than 0.8 units before GO sets race to 3, and the next FixedUpdate resets the
		// race UI and hides the gates.
		if(racingcounter < 90){
			if((gamm_position_new - gamm_position).magnitude > 0.8f){
			timerobject.GetComponent<Text>().text = "False start";
			GameObject.Find("Lampa_ljud").GetComponents<AudioSource>()[2].Play();
			GameObject.Find("Lampa 1").GetComponent<CanvasGroup>().alpha = 0.2f;
			GameObject.Find("Lampa 2").GetComponent<CanvasGroup>().alpha = 0.2f;
			GameObject.Find("Lampa 3").GetComponent<CanvasGroup>().alpha = 0.2f;
			GameObject.Find("Lampa 4").GetComponent<CanvasGroup>().alpha = 0.2f;
			GameObject.Find("Lampa 5").GetComponent<CanvasGroup>().alpha = 1f;
			PlayerPrefs.SetInt("race",3);
			}
		}
		
	}
	
	void detectgates(){
		
		gate[0] = GameObject.Find("Gate 1");
		gate[0] = null;
		if(gate[0] != null)
		return;
		
		numgates = 1;
		
		// Looks up "Gate 1", "Gate 2" and so on until a name is missing, so gates must be numbered
		// from 1 without gaps. With three gates the loop ends with numgates at 5, and subtracting
		// 2 gives 3.
		do{
		gate[numgates] = GameObject.Find("Gate " + numgates.ToString());
		numgates ++;		
		}while(gate[numgates-1] != null);
		
		numgates = numgates - 2;
		
		// All gates and their lights start hidden; race and OnTriggerEnter show them one at a
		// time.
		for(i = 1; i <= numgates; i ++){
		gatelight[i] = gate[i].transform.GetChild(0).gameObject;
		gatelight[i].SetActive(false);
		gate[i].SetActive(false);
		}
		
	}
	
	
	
	void FixedUpdate () {
		
		// Settings are read again each step, so changes made in menus apply while flying. rate
		// maps rates 0, 1 and 2 to 0.5, 1.0 and 1.5.
		stabbe = PlayerPrefs.GetInt("stabilizer",0);
		rates = PlayerPrefs.GetInt("rates",0);
		rate = (rates + 1) * 0.5f;
		
		gamlamusposition = musposition;
		musposition = Input.mousePosition;
		
		if(gamlamusposition == musposition)
		muscounter++;
		else
		{
		muscounter = 0;
		Cursor.visible = true;
		}
		// The equality check hides the cursor once, after 100 still steps; any movement shows it
		// again and restarts the count.
		if(muscounter == 100)
		Cursor.visible = false;	
		
		
		if(PlayerPrefs.GetInt("race",0) == 3){
		GameObject.Find("Racebutton").transform.FindChild("Text").GetComponent<Text>().text = "Timed Race";
		GameObject.Find("laptimes").GetComponent<Text>().text = string.Empty;
		laptimestext = string.Empty;
		PlayerPrefs.SetInt("race",0);
			for (i = 1; i <= numgates; i++) {
			gatelight[i].SetActive(false);
			gate[i].SetActive(false);
			}
		}
		
		if(PlayerPrefs.GetInt("race",0) == 1 && diecounter < 1)
		race();
		
		// With no gates found a race can't run, so race is forced back to 0.
		if(numgates == 0)
		PlayerPrefs.SetInt("race",0);
		
		// While the crash countdown runs, input and forces are skipped; at 1 the scene reloads,
		// about 99 steps after the crash.
		if(diecounter > 0){
		diecounter = diecounter - 1;
		throttle = 0;
		if(diecounter == 1)
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
		return;
		}
		
		// Scales per-step forces to a 60 Hz basis; at a 1/60 s step the factor is 1.
		float deltatime = Time.deltaTime*60f;
		
		//gas/throttle-----------------------------------------------------------------------
		
		if(keyb_input == 0){
		
		// For the first 20 steps throttle stays 0, and step 19 stores the resting stick position
		// as the baseline for the movement check.
		if(counter < 21){
		throttle = 0;
		counter = counter + 1;
		if(counter == 19)
		oldthrottle = Input.GetAxis(leftvert)/(leftvert_mul/100f);
		}
		else{
		
		// Dividing by the multiplier in percent scales the axis, e.g. 50 doubles it; trim is added
		// in hundredths after inversion.
		throttle = Input.GetAxis(leftvert)/(leftvert_mul/100f);
		if(throttle >= oldthrottle + 0.1f || throttle <= oldthrottle - 0.1f)
		throttlemoved = true;
		
		if(leftvert_inverse == 1)
		throttle = -throttle;
		
		throttle = throttle + (leftvert_trim/100f);
		
		if(throttle > 1f)
		throttle = 1f;
		if(throttle < -1f)
		throttle = -1f;
		
		
		int throttlezero = PlayerPrefs.GetInt("throttlezero",1);
		
		// Maps the stick range -1..1 to 0..1 (centre gives 0.5); otherwise the lower half of the
		// stick is cut to 0.
		if(throttlezero == 1 || stabbe == 2)
		throttle = (throttle*0.5f) + (1f*0.5f);
		else if(throttlezero == 0 && stabbe != 2 && throttle <= 0f)
		throttle = 0f;
		
		//om throttlezero = 0, dvs mode 1 på quad, och sticket är centrerat, kör inte motorn förrän man rört sticket!
		
		if(!throttlemoved)
		throttle = 0f;
		
		
		
		}
		}
		
		
		
		if(keyb_input == 1){
		// mode_touch 2 or 4 takes throttle from the left touch stick, other values from the right
		// one.
		if(PlayerPrefs.GetInt("mode_touch",2) == 2 || PlayerPrefs.GetInt("mode_touch",2) == 4)
		throttle = MovementJoystick.GetAxis("Vertical");
		else
		throttle = MovementJoystickright.GetAxis("Vertical");
		
		if(throttle > 1f)
		throttle = 1f;
		if(throttle < -1f)
		throttle = -1f;
		throttle = (throttle*0.5f) + (1f*0.5f);
		}
		
		// In stabilizer mode 2 the 0..1 throttle is stretched to -1..1, so centre stick is zero
		// thrust and the lower half pushes downward.
		if(stabbe == 2){
			throttle = (throttle*2f) -1f;
		}
		
		if(stabbe == 2 && throttle > 0)
		armed3d = 1f;
		
		if(keyb_input == 2){
		if(Input.GetKey(KeyCode.W) && throttle < 1f)
		throttle = throttle + 0.02f;
		if(Input.GetKey(KeyCode.S) && throttle > 0f)
		throttle = throttle - 0.02f;
		}
		
		
		
		//motorkraft------------------------------------------------------------------------------
		//lägga till kraften relativt till quadens rotation.
		if(GetComponent<Rigidbody>().transform.position.y < 150)
		GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * armed3d * throttle * throttlerate * deltatime);
		
		//yaw/gir----------------------------------------------------------------------------------
		if(keyb_input == 0){
		// The raw axis is negated before the inverse setting, so with the default inverse of 1 yaw
		// follows the raw axis sign.
		yaw = -Input.GetAxis(lefthoriz)/(lefthoriz_mul/100f);
		if(lefthoriz_inverse == 1)
		yaw = -yaw;
		yaw = yaw + (lefthoriz_trim/100f);
		if(yaw > 1f)
		yaw = 1f;
		if(yaw < -1f)
		yaw = -1f;
		
		// With deadzone on, values within 0.08 of centre become 0; the same rule is used for pitch
		// and aileron.
		if(PlayerPrefs.GetInt("deadzone",1) == 1 && yaw > -0.08f && yaw < 0.08f)
		yaw = 0f;
		}
		
		if(keyb_input == 1){
		if(PlayerPrefs.GetInt("mode_touch",2) == 1 || PlayerPrefs.GetInt("mode_touch",2) == 2)
		yaw = MovementJoystick.GetAxis("Horizontal");
		else
		yaw = MovementJoystickright.GetAxis("Horizontal");
		
		if(yaw > 1f)
		yaw = 1f;
		if(yaw < -1f)
		yaw = -1f;
		}
		
		if(keyb_input == 2)
		yaw = Input.GetAxis("LeftHorizontal");

		
		// Example: full yaw 1 with yawrate 2 and rate 0.5 adds torque 1.0 about the local up axis
		// per 60 Hz step.
		GetComponent<Rigidbody>().AddRelativeTorque(Vector3.up * yaw * yawrate * rate * deltatime);
		
		//pitch/cyklisk fram bak-------------------------------------------------
		if(keyb_input == 0){
		pitch = Input.GetAxis(rightvert)/(rightvert_mul/100f);
		if(rightvert_inverse == 1)
		pitch = -pitch;
		pitch = pitch + (rightvert_trim/100f);
		if(pitch > 1f)
		pitch = 1f;
		if(pitch < -1f)
		pitch = -1f;
		if(PlayerPrefs.GetInt("deadzone",1) == 1 && pitch > -0.08f && pitch < 0.08f)
		pitch = 0f;
		}
		
		if(keyb_input == 1){
		if(PlayerPrefs.GetInt("mode_touch",2) == 2 || PlayerPrefs.GetInt("mode_touch",2) == 4)
		pitch = MovementJoystickright.GetAxis("Vertical");
		else
		pitch = MovementJoystick.GetAxis("Vertical");
		
		if(pitch > 1f)
		pitch = 1f;
		if(pitch < -1f)
		pitch = -1f;
		}
		
		if(keyb_input == 2)
		pitch = Input.GetAxis("RightVertical");
		
		
		//aileron/cyklisk sido-------------
		if(keyb_input == 0){
		aileron = Input.GetAxis(righthoriz)/(righthoriz_mul/100f);
		if(righthoriz_inverse == 1)
		aileron = -aileron;
		aileron = aileron + (righthoriz_trim/100f);
		if(aileron > 1f)
		aileron = 1f;
		if(aileron < -1f)
		aileron = -1f;
		if(PlayerPrefs.GetInt("deadzone",1) == 1 && aileron > -0.08f && aileron < 0.08f)
		aileron = 0f;
		}
		
		if(keyb_input == 1){
		if(PlayerPrefs.GetInt("mode_touch",2) == 1 || PlayerPrefs.GetInt("mode_touch",2) == 2)
		aileron = -MovementJoystickright.GetAxis("Horizontal");
		else
		aileron = -MovementJoystick.GetAxis("Horizontal");
		
		if(aileron > 1f)
		aileron = 1f;
		if(aileron < -1f)
		aileron = -1f;
		}
		
		if(keyb_input == 2)
		aileron = -Input.GetAxis("RightHorizontal");
		
		//cyklisk
		float expotemp = 0.22f;
		float expotemp2 = 0.22f;
		// With stabilizer 0 the cyclic gain stays a flat 0.22. Otherwise expo 1 makes the gain 0.4
		// times the stick size, so torque grows with the square of the stick: half stick gives 0.5
		// × 0.2 = 0.1, full stick 0.4. Other expo values use a flat 0.4.
		if(stabbe != 0){
		if(expo == 1){
			expotemp = pitch*expo*0.4f;
			expotemp2 = aileron*expo*0.4f;
			if(expotemp < 0f)
				expotemp = -expotemp;
			if(expotemp2 < 0f)
				expotemp2 = -expotemp2;
		}
		else{
		expotemp = 0.4f;
		expotemp2 = 0.4f;	
		}
		}
		GetComponent<Rigidbody>().AddRelativeTorque(Vector3.right * pitch * expotemp * cyclicrate * rate * deltatime);
		GetComponent<Rigidbody>().AddRelativeTorque(Vector3.forward * aileron * expotemp2 * cyclicrate * rate * deltatime);
		
		//self leveling------------------------------------------
		
		if(stabbe == 0){
		// Euler angles are 0..360, so values above 180 are tilts the other way. Angles within 2
		// degrees of level get no correction; e.g. z of 330 gives a corrector of 32/30 and, at
		// selflevelling 0.2, about 0.21 torque pushing back.
		if(transform.localEulerAngles.z > 180f){
		if(transform.localEulerAngles.z < 358f){
		float corrector = (360f - transform.localEulerAngles.z + 2f)/30f;
		GetComponent<Rigidbody>().AddRelativeTorque(0f,0f,selflevelling*corrector*deltatime);
		}}
		
		if(transform.localEulerAngles.z > 2f){
		if(transform.localEulerAngles.z < 180f){
		float corrector = (transform.localEulerAngles.z + 2f)/30f;
		GetComponent<Rigidbody>().AddRelativeTorque(0f,0f,-selflevelling*corrector*deltatime);
		}}
		
		if(transform.localEulerAngles.x > 180f){
		if(transform.localEulerAngles.x < 358f){
		float corrector = (360f - transform.localEulerAngles.x + 2f)/30f;
		GetComponent<Rigidbody>().AddRelativeTorque(selflevelling*corrector*deltatime,0f,0f);
		}}
		
		if(transform.localEulerAngles.x > 2f){
		if(transform.localEulerAngles.x < 180f){
		float corrector = (transform.localEulerAngles.x + 2f)/30f;
		GetComponent<Rigidbody>().AddRelativeTorque(-selflevelling*corrector*deltatime,0f,0f);
		}}
		}
		
		// Falling below a height of -1 is treated as a crash.
		if(GetComponent<Rigidbody>().transform.position.y < -1f){
		die();
		return;
		}

		
			
			//ljud-------------------------------------------------------
			float throttletemp = throttle*armed3d;
			// In stabilizer mode 2 reverse thrust sounds the same as forward thrust.
			if(stabbe == 2 && throttletemp <= 0f)
			throttletemp = -throttletemp;
			
			float audiostrength = 0;
			// Motor volume starts only above 0.1 throttle.
			if(throttletemp > 0.1f)
			audiostrength = throttletemp - 0.1f;
			
			float tempgir;
			float tempgir2;

			// Positive yaw raises the pitch of motor source 0 and negative yaw that of source 1,
			// so the two sources split yaw between them.
			if(yaw > 0f){
			tempgir = yaw*0.2f;
			tempgir2 = 0f;
			}
			else{
			tempgir = 0f;
			tempgir2 = -yaw*0.2f;
			}
			
			expotemp = pitch*0.4f;
			
			if(expotemp < 0f)
			expotemp = -expotemp;
			
			float framforvinkling = expotemp;
			
			// Turns the pitch stick size into a 0.5..0.7 gain. Example: full throttle with sticks
			// centred gives source 0 a volume of 0.9 × 0.5 = 0.45 and a pitch of 1.0.
			expotemp = expotemp * (0.5f) + 0.5f*1f;
			
			GetComponents<AudioSource>()[0].volume = audiostrength*expotemp + framforvinkling/2f;
			
			GetComponents<AudioSource>()[0].pitch = throttletemp*1f*expotemp + 0.5f + tempgir + framforvinkling/4f;
			
			// Source 1 is driven in the same way by the aileron stick instead of pitch.
			expotemp = aileron*0.4f;
			if(expotemp < 0f)
			expotemp = -expotemp;
			
			framforvinkling = expotemp;
			
			expotemp = expotemp * (0.5f) + 0.5f*1f;
			
			GetComponents<AudioSource>()[1].volume = audiostrength*expotemp + framforvinkling/2f;
			
			GetComponents<AudioSource>()[1].pitch = 0.5f + throttletemp*0.8f*expotemp + tempgir2 + framforvinkling/4f;

			//vindljud----------------
			
			
			float angular1;
			float angular2;
			float difvel;
			
			Vector3 velo = GetComponent<Rigidbody>().velocity;
			// The arrow is the thrust direction scaled by throttle, and its angle to the velocity
			// measures how far the craft moves off its thrust axis.
			Vector3 arrow = transform.up * throttle * 10f;

			float angle = Vector3.Angle(velo, arrow);
			
			// When both speed and thrust are tiny, the angle would be noise, so it is zeroed.
			if(velo.magnitude <= 0.7f && arrow.magnitude <= 0.7f)
			angle = 0f;
			
			// Roll and pitch spin rates add wind noise, e.g. 10 rad/s about x adds 0.3.
			angular1 = (GetComponent<Rigidbody>().angularVelocity.x)*0.03f;
			if(angular1 < 0f)
			angular1 = -angular1;
			
			angular2 = (GetComponent<Rigidbody>().angularVelocity.z)*0.03f;
			if(angular2 < 0f)
			angular2 = -angular2;
			
			difvel = angle*0.01f;
			
			if(difvel < 0f)
			difvel = 0f;
			
			// Squaring throttle makes the off-axis wind part fade out quickly at low throttle;
			// flying straight against full thrust gives difvel 1.8 times 1.
			float throttlevol = throttletemp*throttletemp;
			
			
			GetComponents<AudioSource>()[3].volume = difvel * throttlevol + angular2 + angular1;
			
			GetComponents<AudioSource>()[3].pitch = 0.3f + difvel * throttlevol *0.5f + angular2 + angular1;
		
	}
	
}
