/*
 * Settings screen that copies stored PlayerPrefs integers into UI sliders and toggle-button
 * labels, and writes them back. Start fills ten sliders from the stored values, falling back to
 * defaults, and sets five toggle labels. ClickButton does one of three things for a button ID
 * string: it saves the slider values; it writes a preset or a user slot and reloads the scene so
 * Start reads the new values; or it flips a 0/1 toggle and relabels its button. Update rewrites
 * each slider's caption every frame from its value divided by 100. Every UI object is found with
 * GameObject.Find by name, so scene object names must match these strings exactly.
 */
using UnityEngine;

public class settingsscript : MonoBehaviour {

	/// <summary>
	/// Expo defaults to 1 (on) when the key has never been written, while the other toggles differ
	/// per key; any stored value other than 1 shows the off text.
	/// </summary>
	void update_expobutton()
	{
		int expo=PlayerPrefs.GetInt("expo",1);
		if (expo==1)
		{
			// The button must have a child named "Text" carrying a UI Text component, or this
			// lookup chain fails.
			GameObject.Find("button_expo").transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text="Expo is on";
		}
		else
		{
			GameObject.Find("button_expo").transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text="Linear (experts only)";	
		}
	}

	/// <summary>
	/// Video static defaults to 0 (off) when unset, so a fresh install shows the off label.
	/// </summary>
	void update_videostaticbutton()
	{
		int videostatic=PlayerPrefs.GetInt("videostatic",0);
		if (videostatic==1)
		{
			GameObject.Find("button_videostatic").transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text="Video static is on";
		}
		else
		{
			GameObject.Find("button_videostatic").transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text="Video static is off";	
		}
	}

	/// <summary>
	/// Motion blur defaults to 0 (off); only a stored 1 shows the on label.
	/// </summary>
	void update_motionblurbutton()
	{
		int motionblur=PlayerPrefs.GetInt("motionblur",0);
		if (motionblur==1)
		{
			GameObject.Find("button_motionblur").transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text="Motion blur is on";
		}
		else
		{
			GameObject.Find("button_motionblur").transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text="Motion blur is off";	
		}
	}
	
	/// <summary>
	/// Autozoom defaults to 1 (on), matching the default used when ClickButton flips it.
	/// </summary>
	void update_autozoombutton()
	{
		int autozoom=PlayerPrefs.GetInt("autozoom",1);
		if (autozoom==1)
		{
			GameObject.Find("button_autozoom").transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text="LOS autozoom is on";
		}
		else
		{
			GameObject.Find("button_autozoom").transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text="LOS autozoom is off";	
		}
	}
	
	/// <summary>
	/// Unlike the other toggles, the non-1 state is not labelled "off": 0 (the default) selects the
	/// cockpit-sound text and 1 selects the ground-sound text.
	/// </summary>
	void update_groundsoundbutton()
	{
		int groundsound=PlayerPrefs.GetInt("groundsound",0);
		if (groundsound==1)
		{
			GameObject.Find("button_groundsound").transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text="FPV ground sound is on";
		}
		else
		{
			GameObject.Find("button_groundsound").transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text="FPV cockpit sound is on";	
		}
	}

	/// <summary>
	/// Settings are stored as integers scaled by 100, so the default throttle 6000 shows as 60 in
	/// Update. Unity's Slider clamps an assigned value to the min and max set in the scene. These
	/// fallback values must stay equal to the ones written by "resettodefault", or a fresh install
	/// and a reset would disagree.
	/// </summary>
	void Start () {
	// sliders
		GameObject.Find("Sliderthrottle").GetComponent<UnityEngine.UI.Slider>().value=PlayerPrefs.GetInt("throttlerate",6000);
		GameObject.Find("Slideryaw").GetComponent<UnityEngine.UI.Slider>().value=PlayerPrefs.GetInt("yawrate",200);
		GameObject.Find("Slidercyclic").GetComponent<UnityEngine.UI.Slider>().value=PlayerPrefs.GetInt("cyclicrate",400);
		GameObject.Find("Sliderselflevelling").GetComponent<UnityEngine.UI.Slider>().value=PlayerPrefs.GetInt("selflevelling",20);	
		// The camera angle is stored inverted: Update shows 360 minus value/100, so 33600 displays
		// as 24.
		GameObject.Find("Slidercameraangle").GetComponent<UnityEngine.UI.Slider>().value=PlayerPrefs.GetInt("cameraangle",33600);
		GameObject.Find("SlidercameraFOV").GetComponent<UnityEngine.UI.Slider>().value=PlayerPrefs.GetInt("cameraFOV",6000);
		GameObject.Find("Slidermass").GetComponent<UnityEngine.UI.Slider>().value=PlayerPrefs.GetInt("mass",80);
		GameObject.Find("Sliderdrag").GetComponent<UnityEngine.UI.Slider>().value=PlayerPrefs.GetInt("drag",70);
		GameObject.Find("Sliderangulardrag").GetComponent<UnityEngine.UI.Slider>().value=PlayerPrefs.GetInt("angulardrag",600);
		GameObject.Find("Slidergravity").GetComponent<UnityEngine.UI.Slider>().value=PlayerPrefs.GetInt("gravity",3000);

	// buttons
		update_expobutton();
		update_videostaticbutton();
		update_motionblurbutton();
		update_autozoombutton();
		update_groundsoundbutton();
	}

	/// <summary>
	/// Receives the ID string a UI button passes in; each ID is checked by a separate if, so an ID
	/// that matches none of them does nothing. The branches that reload the scene rely on Start
	/// running again to push the new PlayerPrefs values into the sliders.
	/// </summary>
	public void ClickButton(string buttonID)
	{
		if(buttonID=="back")
		{
			// save prefereneces
			PlayerPrefs.SetInt("throttlerate",(int)GameObject.Find("Sliderthrottle").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("yawrate",(int)GameObject.Find("Slideryaw").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("cyclicrate",(int)GameObject.Find("Slidercyclic").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("selflevelling",(int)GameObject.Find("Sliderselflevelling").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("cameraangle",(int)GameObject.Find("Slidercameraangle").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("cameraFOV",(int)GameObject.Find("SlidercameraFOV").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("mass",(int)GameObject.Find("Slidermass").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("drag",(int)GameObject.Find("Sliderdrag").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("angulardrag",(int)GameObject.Find("Sliderangulardrag").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("gravity",(int)GameObject.Find("Slidergravity").GetComponent<UnityEngine.UI.Slider>().value);

			// Loads the scene at build index 0 after all ten keys are written.
			UnityEngine.SceneManagement.SceneManager.LoadScene(0);
		}
		
		// Overwrites the live keys with the same defaults Start falls back to. Any slider moves
		// not yet saved with "back" are discarded when the scene reloads.
		if(buttonID=="resettodefault")
		{
			// save prefereneces
			PlayerPrefs.SetInt("throttlerate",6000);
			PlayerPrefs.SetInt("yawrate",200);
			PlayerPrefs.SetInt("cyclicrate",400);
			PlayerPrefs.SetInt("selflevelling",20);
			PlayerPrefs.SetInt("cameraangle",33600);
			PlayerPrefs.SetInt("cameraFOV",6000);
			PlayerPrefs.SetInt("mass",80);
			PlayerPrefs.SetInt("drag",70);
			PlayerPrefs.SetInt("angulardrag",600);
			PlayerPrefs.SetInt("gravity",3000);

			//reload
			UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
		}	

		// Writes a fixed preset straight to the live keys. Its camera angle of 33000 displays as
		// 30, and its mass of 50 displays as 0.50.
		if(buttonID=="preset_snappy")
		{
			// save prefereneces
			PlayerPrefs.SetInt("throttlerate",5000);
			PlayerPrefs.SetInt("yawrate",300);
			PlayerPrefs.SetInt("cyclicrate",700);
			PlayerPrefs.SetInt("selflevelling",20);
			PlayerPrefs.SetInt("cameraangle",33000);
			PlayerPrefs.SetInt("cameraFOV",7000);
			PlayerPrefs.SetInt("mass",50);
			PlayerPrefs.SetInt("drag",100);
			PlayerPrefs.SetInt("angulardrag",1400);
			PlayerPrefs.SetInt("gravity",4200);

			//reload
			UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
		}	
		// A second fixed preset with higher throttle, cyclic, angular drag and gravity than
		// preset_snappy, and lower drag. It uses the same reload path.
		if(buttonID=="preset_snappy2")
		{
			// save prefereneces
			PlayerPrefs.SetInt("throttlerate",8000);
			PlayerPrefs.SetInt("yawrate",300);
			PlayerPrefs.SetInt("cyclicrate",1000);
			PlayerPrefs.SetInt("selflevelling",20);
			PlayerPrefs.SetInt("cameraangle",33000);
			PlayerPrefs.SetInt("cameraFOV",7000);
			PlayerPrefs.SetInt("mass",50);
			PlayerPrefs.SetInt("drag",80);
			PlayerPrefs.SetInt("angulardrag",1600);
			PlayerPrefs.SetInt("gravity",5000);

			//reload
			UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
		}	
		

		// Copies user slot A into the live keys. The fallbacks equal preset_snappy, so loading a
		// slot that was never saved applies that preset.
		if(buttonID=="user_a_load")
		{
			// save prefereneces
			PlayerPrefs.SetInt("throttlerate",PlayerPrefs.GetInt("user_a_throttlerate",5000));
			PlayerPrefs.SetInt("yawrate",PlayerPrefs.GetInt("user_a_yawrate",300));
			PlayerPrefs.SetInt("cyclicrate",PlayerPrefs.GetInt("user_a_cyclicrate",700));
			PlayerPrefs.SetInt("selflevelling",PlayerPrefs.GetInt("user_a_selflevelling",20));
			PlayerPrefs.SetInt("cameraangle",PlayerPrefs.GetInt("user_a_cameraangle",33000));
			PlayerPrefs.SetInt("cameraFOV",PlayerPrefs.GetInt("user_a_cameraFOV",7000));
			PlayerPrefs.SetInt("mass",PlayerPrefs.GetInt("user_a_mass",50));
			PlayerPrefs.SetInt("drag",PlayerPrefs.GetInt("user_a_drag",100));
			PlayerPrefs.SetInt("angulardrag",PlayerPrefs.GetInt("user_a_angulardrag",1400));
			PlayerPrefs.SetInt("gravity",PlayerPrefs.GetInt("user_a_gravity",4200));

			//reload
			UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
		}
		// Stores the current slider positions in slot A only. The live keys are left untouched and
		// the scene is not reloaded, so saving a slot does not apply it.
		if(buttonID=="user_a_save")
		{
			// save prefereneces
			PlayerPrefs.SetInt("user_a_throttlerate",(int)GameObject.Find("Sliderthrottle").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("user_a_yawrate",(int)GameObject.Find("Slideryaw").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("user_a_cyclicrate",(int)GameObject.Find("Slidercyclic").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("user_a_selflevelling",(int)GameObject.Find("Sliderselflevelling").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("user_a_cameraangle",(int)GameObject.Find("Slidercameraangle").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("user_a_cameraFOV",(int)GameObject.Find("SlidercameraFOV").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("user_a_mass",(int)GameObject.Find("Slidermass").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("user_a_drag",(int)GameObject.Find("Sliderdrag").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("user_a_angulardrag",(int)GameObject.Find("Sliderangulardrag").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("user_a_gravity",(int)GameObject.Find("Slidergravity").GetComponent<UnityEngine.UI.Slider>().value);
		}

		// Same as the slot A load, but reads the user_b_ keys; its unsaved fallback is also
		// preset_snappy.
		if(buttonID=="user_b_load")
		{
			// save prefereneces
			PlayerPrefs.SetInt("throttlerate",PlayerPrefs.GetInt("user_b_throttlerate",5000));
			PlayerPrefs.SetInt("yawrate",PlayerPrefs.GetInt("user_b_yawrate",300));
			PlayerPrefs.SetInt("cyclicrate",PlayerPrefs.GetInt("user_b_cyclicrate",700));
			PlayerPrefs.SetInt("selflevelling",PlayerPrefs.GetInt("user_b_selflevelling",20));
			PlayerPrefs.SetInt("cameraangle",PlayerPrefs.GetInt("user_b_cameraangle",33000));
			PlayerPrefs.SetInt("cameraFOV",PlayerPrefs.GetInt("user_b_cameraFOV",7000));
			PlayerPrefs.SetInt("mass",PlayerPrefs.GetInt("user_b_mass",50));
			PlayerPrefs.SetInt("drag",PlayerPrefs.GetInt("user_b_drag",100));
			PlayerPrefs.SetInt("angulardrag",PlayerPrefs.GetInt("user_b_angulardrag",1400));
			PlayerPrefs.SetInt("gravity",PlayerPrefs.GetInt("user_b_gravity",4200));

			//reload
			UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
		}
		// Same as the slot A save, but writes the user_b_ keys; the live settings are unchanged.
		if(buttonID=="user_b_save")
		{
			// save prefereneces
			PlayerPrefs.SetInt("user_b_throttlerate",(int)GameObject.Find("Sliderthrottle").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("user_b_yawrate",(int)GameObject.Find("Slideryaw").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("user_b_cyclicrate",(int)GameObject.Find("Slidercyclic").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("user_b_selflevelling",(int)GameObject.Find("Sliderselflevelling").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("user_b_cameraangle",(int)GameObject.Find("Slidercameraangle").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("user_b_cameraFOV",(int)GameObject.Find("SlidercameraFOV").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("user_b_mass",(int)GameObject.Find("Slidermass").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("user_b_drag",(int)GameObject.Find("Sliderdrag").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("user_b_angulardrag",(int)GameObject.Find("Sliderangulardrag").GetComponent<UnityEngine.UI.Slider>().value);
			PlayerPrefs.SetInt("user_b_gravity",(int)GameObject.Find("Slidergravity").GetComponent<UnityEngine.UI.Slider>().value);
		}
		
		
		
		// Flips the flag: a stored 1 becomes 0, and anything else becomes 1. The default of 1 here
		// must match update_expobutton so the first click turns it off.
		if(buttonID=="expo")
		{
			int expo=PlayerPrefs.GetInt("expo",1);
			if (expo==1)
				{
					expo=0;
				}
				else
				{
					expo=1;	
				}
			PlayerPrefs.SetInt("expo",expo);		
			// Relabels the button from the value just stored, with no scene reload.
			update_expobutton();
			
		}
		
		// Flips video static, defaulting to 0 when unset, so the first click turns it on.
		if(buttonID=="videostatic")
		{
			int videostatic=PlayerPrefs.GetInt("videostatic",0);
			if (videostatic==1)
				{
					videostatic=0;
				}
				else
				{
					videostatic=1;	
				}
			PlayerPrefs.SetInt("videostatic",videostatic);		
			update_videostaticbutton();
		}	
		
		// Flips motion blur, defaulting to 0, so the first click turns it on.
		if(buttonID=="motionblur")
		{
			int motionblur=PlayerPrefs.GetInt("motionblur",0);
			if (motionblur==1)
				{
					motionblur=0;
				}
				else
				{
					motionblur=1;	
				}
			PlayerPrefs.SetInt("motionblur",motionblur);		
			update_motionblurbutton();
		}	
		
		// Flips autozoom, defaulting to 1, so the first click turns it off.
		if(buttonID=="autozoom")
		{
			int autozoom=PlayerPrefs.GetInt("autozoom",1);
			if (autozoom==1)
				{
					autozoom=0;
				}
				else
				{
					autozoom=1;	
				}
			PlayerPrefs.SetInt("autozoom",autozoom);		
			update_autozoombutton();
		}	
		
		// Flips between the cockpit sound (0, the default) and the ground sound (1).
		if(buttonID=="groundsound")
		{
			int groundsound=PlayerPrefs.GetInt("groundsound",0);
			if (groundsound==1)
				{
					groundsound=0;
				}
				else
				{
					groundsound=1;	
				}
			PlayerPrefs.SetInt("groundsound",groundsound);		
			update_groundsoundbutton();
		}
	}

	/// <summary>
	/// Runs every frame and finds each slider by name twice, once for its caption child and once
	/// for its value. Each value is divided by 100 and formatted: "n0" rounds to a whole number,
	/// while "n1" and "n2" keep one or two decimals.
	/// </summary>
	void Update () {
// update slider values
		GameObject.Find("Sliderthrottle").transform.FindChild("Slidertext").GetComponent<UnityEngine.UI.Text>().text="Throttle    "+(GameObject.Find("Sliderthrottle").GetComponent<UnityEngine.UI.Slider>().value/100).ToString("n0");
		// Yaw 200 shows as "Yaw    2.0", and cyclic 400 as "Pitch/Roll    4.0".
		GameObject.Find("Slideryaw").transform.FindChild("Slidertext").GetComponent<UnityEngine.UI.Text>().text="Yaw    "+(GameObject.Find("Slideryaw").GetComponent<UnityEngine.UI.Slider>().value/100).ToString("n1");
		GameObject.Find("Slidercyclic").transform.FindChild("Slidertext").GetComponent<UnityEngine.UI.Text>().text="Pitch/Roll    "+(GameObject.Find("Slidercyclic").GetComponent<UnityEngine.UI.Slider>().value/100).ToString("n1");
		// Small values need two decimals: self-levelling 20 shows as "0.20".
		GameObject.Find("Sliderselflevelling").transform.FindChild("Slidertext").GetComponent<UnityEngine.UI.Text>().text="Self-Levelling    "+(GameObject.Find("Sliderselflevelling").GetComponent<UnityEngine.UI.Slider>().value/100).ToString("n2");
		// The subtraction happens before formatting: 33600/100 = 336, and 360-336 = 24, shown as
		// "Angle    24".
		GameObject.Find("Slidercameraangle").transform.FindChild("Slidertext").GetComponent<UnityEngine.UI.Text>().text="Angle    "+(360-GameObject.Find("Slidercameraangle").GetComponent<UnityEngine.UI.Slider>().value/100).ToString("n0");
		GameObject.Find("SlidercameraFOV").transform.FindChild("Slidertext").GetComponent<UnityEngine.UI.Text>().text="FOV    "+(GameObject.Find("SlidercameraFOV").GetComponent<UnityEngine.UI.Slider>().value/100).ToString("n0");
		// Mass 80 shows as "Mass    0.80".
		GameObject.Find("Slidermass").transform.FindChild("Slidertext").GetComponent<UnityEngine.UI.Text>().text="Mass    "+(GameObject.Find("Slidermass").GetComponent<UnityEngine.UI.Slider>().value/100).ToString("n2");
		GameObject.Find("Sliderdrag").transform.FindChild("Slidertext").GetComponent<UnityEngine.UI.Text>().text="Drag    "+(GameObject.Find("Sliderdrag").GetComponent<UnityEngine.UI.Slider>().value/100).ToString("n1");
		GameObject.Find("Sliderangulardrag").transform.FindChild("Slidertext").GetComponent<UnityEngine.UI.Text>().text="Angular Drag    "+(GameObject.Find("Sliderangulardrag").GetComponent<UnityEngine.UI.Slider>().value/100).ToString("n1");
		// Gravity 3000 shows as "Gravity    30"; angular drag 600 on the line above shows as
		// "6.0".
		GameObject.Find("Slidergravity").transform.FindChild("Slidertext").GetComponent<UnityEngine.UI.Text>().text="Gravity    "+(GameObject.Find("Slidergravity").GetComponent<UnityEngine.UI.Slider>().value/100).ToString("n0");
	}
}
