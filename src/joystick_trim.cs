/*
 * Lets the user tune four mapped joystick axes and watch them live. Start reads from PlayerPrefs
 * which axis number and inversion flag belong to each name in joystick_spak_namn, then initsliders
 * loads the stored scale and trim into eight sliders. Each Update turns the raw axes into
 * throttle, yaw, pitch and aileron, moves two circle images to show them, and then copies the
 * slider values back into the fields. ClickButton saves or resets the values.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class joystick_trim : MonoBehaviour {

	string lefthoriz;
	string leftvert;
	string righthoriz;
	string rightvert;

	int lefthoriz_inverse;
	int leftvert_inverse;
	int righthoriz_inverse;
	int rightvert_inverse;
		
	int lefthoriz_mul;
	int leftvert_mul;
	int righthoriz_mul;
	int rightvert_mul;
	
	int lefthoriz_trim;
	int leftvert_trim;
	int righthoriz_trim;
	int rightvert_trim;
	
	int i=0;
	float throttle;
	float yaw;
	float pitch;
	float aileron;
	/// <summary>
	/// These PlayerPrefs key prefixes are the same names the calibration scripts use, and they
	/// store the axis number under the bare name.
	/// </summary>
	string[] joystick_spak_namn = {"lefthoriz","leftvert","righthoriz","rightvert"};

	/// <summary>
	/// Scale defaults to 100, which means no scaling, and trim defaults to 0 when nothing is
	/// stored.
	/// </summary>
	void initsliders(){
		
		lefthoriz_mul = PlayerPrefs.GetInt (joystick_spak_namn[0]+"_multiplicera", 100);
		leftvert_mul = PlayerPrefs.GetInt (joystick_spak_namn[1]+"_multiplicera", 100);
		righthoriz_mul = PlayerPrefs.GetInt (joystick_spak_namn[2]+"_multiplicera", 100);
		rightvert_mul = PlayerPrefs.GetInt (joystick_spak_namn[3]+"_multiplicera", 100);		
		
		GameObject.Find("lefthorizontalscale").GetComponent<Slider>().value = lefthoriz_mul;
		GameObject.Find("leftverticalscale").GetComponent<Slider>().value = leftvert_mul;
		GameObject.Find("righthorizontalscale").GetComponent<Slider>().value = righthoriz_mul;
		GameObject.Find("rightverticalscale").GetComponent<Slider>().value = rightvert_mul;		
		
		lefthoriz_trim = PlayerPrefs.GetInt (joystick_spak_namn[0]+"_trim", 0);
		leftvert_trim = PlayerPrefs.GetInt (joystick_spak_namn[1]+"_trim", 0);
		righthoriz_trim = PlayerPrefs.GetInt (joystick_spak_namn[2]+"_trim", 0);
		rightvert_trim = PlayerPrefs.GetInt (joystick_spak_namn[3]+"_trim", 0);		
		
		GameObject.Find("lefthorizontaltrim").GetComponent<Slider>().value = lefthoriz_trim;
		GameObject.Find("leftverticaltrim").GetComponent<Slider>().value = leftvert_trim;
		GameObject.Find("righthorizontaltrim").GetComponent<Slider>().value = righthoriz_trim;
		GameObject.Find("rightverticaltrim").GetComponent<Slider>().value = rightvert_trim;		

	}
	
	/// <summary>
	/// Axis names are "joyaxis0" plus the stored number, so the defaults 1, 2, 4 and 5 give
	/// "joyaxis01", "joyaxis02", "joyaxis04" and "joyaxis05", and a stored 12 gives "joyaxis012".
	/// </summary>
	void Start () {
		
		i = PlayerPrefs.GetInt(joystick_spak_namn[0],1);
		lefthoriz = "joyaxis0"+i;
		i = PlayerPrefs.GetInt(joystick_spak_namn[1],2) ;		
		leftvert = "joyaxis0"+i;
		i = PlayerPrefs.GetInt(joystick_spak_namn[2],4) ;
		righthoriz = "joyaxis0"+i;
		i = PlayerPrefs.GetInt(joystick_spak_namn[3],5) ;		
		rightvert = "joyaxis0"+i;

		lefthoriz_inverse = PlayerPrefs.GetInt (joystick_spak_namn[0]+"_invertera", 1);
		leftvert_inverse = PlayerPrefs.GetInt (joystick_spak_namn[1]+"_invertera", 1);
		righthoriz_inverse = PlayerPrefs.GetInt (joystick_spak_namn[2]+"_invertera", 1);
		rightvert_inverse = PlayerPrefs.GetInt (joystick_spak_namn[3]+"_invertera", 1);					
		
		initsliders();
	}
	
	void Update () {	
	
		// Each channel divides the raw axis by its scale percent, negates it when the flag is 1,
		// then adds the trim percent; for example raw 0.4 with scale 80 gives 0.5, inverted -0.5,
		// and with trim 10 it ends at -0.4.
		throttle = Input.GetAxis(leftvert) / (leftvert_mul / 100.0f);
		if (leftvert_inverse == 1) {
			throttle = -throttle;
		}
		throttle = throttle + (leftvert_trim / 100.0f);
		
		// Yaw starts out negated, so with the flag at 1 it keeps the raw sign and with 0 it is
		// flipped.
		yaw = -Input.GetAxis(lefthoriz) / (lefthoriz_mul / 100.0f);
		if (lefthoriz_inverse == 1) {
			yaw = -yaw;
		}
		yaw = yaw + (lefthoriz_trim / 100.0f);
	
		pitch = Input.GetAxis(rightvert) / (rightvert_mul / 100.0f);
		if (rightvert_inverse == 1) {
			pitch = -pitch;
		}
		pitch = pitch + (rightvert_trim / 100.0f);		
	
		aileron = Input.GetAxis(righthoriz) / (righthoriz_mul / 100.0f);
		if (righthoriz_inverse == 1) {
			aileron = -aileron;
		}
		aileron = aileron + (righthoriz_trim / 100.0f);
		
		
		// One unit of control moves a circle 225 units from its centre, which is (-350, 40) on the
		// left and (295, 40) on the right.
		Vector3 position1 = new Vector3 ((yaw * 225.0f)-(350), (throttle * 225.0f)+(40), 0);
		Vector3 position2 = new Vector3 ((-aileron * 225.0f) + (295 ), (pitch * 225.0f) + 40, 0);//+ i vrider åt row-left   Minus (-) vrider åt row-right
		
		GameObject.Find("leftcircle").GetComponent<Image>().transform.localPosition = position1;
		GameObject.Find("rightcircle").GetComponent<Image>().transform.localPosition = position2;
		
		
		// The sliders are read after drawing, so a slider change shows on the next frame, and the
		// casts drop any fraction.
		lefthoriz_mul = (int) GameObject.Find("lefthorizontalscale").GetComponent<Slider>().value;		
		leftvert_mul = (int) GameObject.Find("leftverticalscale").GetComponent<Slider>().value;		
		righthoriz_mul = (int) GameObject.Find("righthorizontalscale").GetComponent<Slider>().value;		
		rightvert_mul = (int) GameObject.Find("rightverticalscale").GetComponent<Slider>().value;		
		
		lefthoriz_trim = (int) GameObject.Find("lefthorizontaltrim").GetComponent<Slider>().value;		
		leftvert_trim = (int) GameObject.Find("leftverticaltrim").GetComponent<Slider>().value;		
		righthoriz_trim = (int) GameObject.Find("righthorizontaltrim").GetComponent<Slider>().value;		
		rightvert_trim = (int) GameObject.Find("rightverticaltrim").GetComponent<Slider>().value;		
	}

	/// <summary>
	/// "OK" stores scale and trim and returns to scene 0. "reset" zeroes only the stored trims,
	/// then initsliders reloads all eight sliders from storage, so unsaved scale changes also
	/// revert.
	/// </summary>
	public void ClickButton(string buttonID) {
	
		if (buttonID == "OK") {
		
			PlayerPrefs.SetInt(joystick_spak_namn[0]+"_multiplicera", lefthoriz_mul);
			PlayerPrefs.SetInt(joystick_spak_namn[1]+"_multiplicera", leftvert_mul);
			PlayerPrefs.SetInt(joystick_spak_namn[2]+"_multiplicera", righthoriz_mul);
			PlayerPrefs.SetInt(joystick_spak_namn[3]+"_multiplicera", rightvert_mul);
			
			PlayerPrefs.SetInt(joystick_spak_namn[0]+"_trim", lefthoriz_trim);
			PlayerPrefs.SetInt(joystick_spak_namn[1]+"_trim", leftvert_trim);
			PlayerPrefs.SetInt(joystick_spak_namn[2]+"_trim", righthoriz_trim);
			PlayerPrefs.SetInt(joystick_spak_namn[3]+"_trim", rightvert_trim);
		
			SceneManager.LoadScene(0);
		}
		
		if (buttonID == "reset") {
			
			PlayerPrefs.SetInt(joystick_spak_namn[0]+"_trim", 0);
			PlayerPrefs.SetInt(joystick_spak_namn[1]+"_trim", 0);
			PlayerPrefs.SetInt(joystick_spak_namn[2]+"_trim", 0);
			PlayerPrefs.SetInt(joystick_spak_namn[3]+"_trim", 0);
			
			initsliders();
		}
	}
}
