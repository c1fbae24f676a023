/*
 * Runs the same axis detection as the label-based calibration, but each of axes 1 to 20 has its
 * own button that moves with the axis. The first press only shows the first stick image. Each
 * later press assigns the current stick name, either to the most deflected moved axis on "ok" or
 * to the axis whose button was pressed. Picked axes are marked in already_used and left out of
 * later searches and shading. After four picks scene 3 loads, and "cancel" returns to scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class kontrollscript_buttons : MonoBehaviour {

	/// <summary>
	/// It starts at -1, so the first press is an intro step that picks nothing.
	/// </summary>
	int spaknummer=-1;
	int paus=0;	
	float xpos=0.0f;
	float xpos_max=0.0f;	
	float objekt_xpos_max=0.0f;
	int objekt_max_axisnummer;
	bool inverterat;
	int objekt_xpos_invertera;
	int wait_a_while=0;
	public Sprite[] bild = new Sprite[5];
	public string[] joystick_spak_namn = {"lefthoriz","leftvert","righthoriz","rightvert"};
	string[] buttontext = {"yaw","thr","roll","pit"};
	int [] already_used = new int[21];
	float [] oldxpos = new float[21];
	float [] dx = new float[21];

	void Start () {
		GameObject.Find("Textlinje 1").transform.localPosition = new Vector3(-270, -162, 0);
		GameObject.Find("Textlinje 2").transform.localPosition = new Vector3(-270, -250, 0);
		GameObject.Find("Textlinje 3").transform.localPosition = new Vector3(-270, -206, 0);
	}
	
	void Update () {
	
		wait_a_while = wait_a_while + 1;
		// Positions are snapshotted on frame 19, so later deltas start from a real reading.
		if (wait_a_while == 19) {
			for (int i=20;i>=1;i--) {
				string axisname = "joyaxis0"+i;
				xpos = Input.GetAxis(axisname);
				oldxpos[i] = xpos;
			}
		}
				
		if (wait_a_while > 19) {				
			for (int i=20;i>=1;i--) {
				string axisname = "joyaxis0"+i;				
				xpos = Input.GetAxis(axisname);

				float dx2 = oldxpos[i]-xpos;
				if (dx2 < 0.0f) {
					dx2 = -dx2;
				}				

				if (dx2 > 0.01 && dx2 < 0.95) { //0.95 == används t.ex om spakarna slits av och slår till med full fart, ger konstigt utslag
					dx[i] = dx[i] + dx2;
				}
				
				oldxpos[i] = xpos;
				
				string knappen = "Button "+i;
				GameObject.Find(knappen).transform.localPosition = new Vector3(-280 + (i*26), -200+(xpos*40), 0);
				
				if (already_used[i] != 1) {
					if ( (xpos > 0.9 || xpos < -0.9) && dx[i] > 0.2) {
						GameObject.Find(knappen).transform.FindChild("Text").GetComponent<Text>().color=new Color32(222,222,222,255);	
					}
					else {
						GameObject.Find(knappen).transform.FindChild("Text").GetComponent<Text>().color=new Color32(111,111,111,255);	
					}					
					
				}					
			}
		}		

		
		if (paus > 0) {
			paus = paus-1;
			if (paus == 1){
				SceneManager.LoadScene(3);
			}
			return;
		}
	}

	public void ClickButton(string buttonID) {

		// Clicks are ignored during the countdown before the scene change.
		if (paus > 0) {
			return;
		}
	
		if (buttonID == "cancel") {
			SceneManager.LoadScene(0);
			return;
		}
		
		// The cancel button disappears on the press that makes the first pick.
		if ((spaknummer == 0) && (GameObject.Find("Button_cancel") != null)) {
			GameObject.Find("Button_cancel").SetActive(false);
		}
		
		GameObject.Find("Image").GetComponent<Image>().sprite = bild[spaknummer+1];	

		objekt_max_axisnummer = 0;
		
		if (spaknummer == -1){
			spaknummer = 0;
			return;
		}
		
		if (buttonID == "ok") {
			xpos_max = 0.0f;
			// Only unused axes are searched and only their dx is cleared, and a tie goes to the
			// lower axis number.
			for (int i=20;i>=1;i--) {
				if (already_used[i] != 1) {
					string axisname = "joyaxis0"+i;
		
					xpos = Input.GetAxis(axisname);
					
					inverterat = false;
					if (xpos<0.0f) {
						xpos=-xpos;
						inverterat=true;
					}
					
					if (xpos >= xpos_max && dx[i] > 0.2) {
						xpos_max = xpos;
						objekt_xpos_max = xpos;		
						objekt_max_axisnummer = i;
						if (inverterat) {
							objekt_xpos_invertera = 1;
						}
						else {
							objekt_xpos_invertera = 0;
						}					
					}
					dx[i] = 0.0f;
				}
			}	
			if (objekt_max_axisnummer == 0) {
				GameObject.Find("Image").GetComponent<Image>().sprite = bild[spaknummer];
				return;
			}
		}
		
		// A pressed axis button passes its number as the ID. This path skips the movement and
		// already-used checks and takes the axis's present deflection as it is, so an axis at rest
		// stores scale 50 and flag 0.
		if (buttonID != "ok") {
			int.TryParse(buttonID, out objekt_max_axisnummer);
			
			string axisname = "joyaxis0"+objekt_max_axisnummer;
			xpos = Input.GetAxis(axisname);
			
			inverterat = false;		
			if (xpos<0.0f) {
				xpos=-xpos;
				inverterat=true;
			}							
			
			if (inverterat) {
				objekt_xpos_invertera = 1;
			}
			else {
				objekt_xpos_invertera = 0;
			}
			objekt_xpos_max = xpos;
		}
		
		// Once marked, Update stops recoloring this axis's button, so it keeps the green set
		// below.
		already_used[objekt_max_axisnummer] = 1;	
		
		PlayerPrefs.SetInt (joystick_spak_namn[spaknummer], objekt_max_axisnummer);
		PlayerPrefs.SetInt (joystick_spak_namn[spaknummer]+"_invertera", objekt_xpos_invertera);				

		int mul;
		mul = (int) (objekt_xpos_max * 100.0f);
		if (mul <= 50) { //när man skakar en spak hela tiden, kan den "toka ihop sig" så att den ger ett litet tal, då används minsta möjliga värde, vilket är 50.
			mul = 50;
		}

		PlayerPrefs.SetInt (joystick_spak_namn[spaknummer]+"_multiplicera", mul);
		
		string knappen = "Button "+objekt_max_axisnummer;
		GameObject.Find(knappen).transform.FindChild("Text").GetComponent<Text>().color=new Color32(55,155,55,255);	
		// The short label is chosen by the same spaknummer index that chose the key name in
		// joystick_spak_namn.
		GameObject.Find(knappen).transform.FindChild("Text").GetComponent<Text>().text = buttontext[spaknummer];	
	
		spaknummer++;

		if (spaknummer >= 4) {
			GameObject.Find("Button_ok").SetActive(false);
			// Update loads scene 3 when this countdown reaches 1.
			paus = 60;
		}
	}
}
