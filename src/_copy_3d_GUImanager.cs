/*
 * Runs the in-flight menu and hotkeys, storing every choice in PlayerPrefs so it survives the
 * scene reloads this class triggers. Start applies the stored volume, camera, flight mode, rates
 * and laps to the scene and labels. Buttons reach the toggles through ClickButton and keys through
 * Update; each toggle writes its pref and then calls a Set method, which finds UI objects by name
 * to update text and colors. Here the rates button is also tinted, and races cycle through 1, 3
 * and 5 laps.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class _copy_3d_GUImanager : MonoBehaviour {
public Camera cam1;
public Camera cam2;
public Button stab_button;
public Button camera_button;
public Button reset_button;
public GameObject menu;
bool paus;
float prefs_reset;
int kamera;
private bool ui_isshowing = true;

private void Setcamera()
{
 kamera = PlayerPrefs.GetInt("aktivkamera",0);
 // Nonzero aktivkamera renders through cam2; groundsound 1 keeps listening on cam1 anyway.
 if (kamera!=0) {cam1.enabled=false;cam2.enabled=true;cam1.GetComponent<AudioListener>().enabled=false;cam2.GetComponent<AudioListener>().enabled=true;
 if (PlayerPrefs.GetInt("groundsound",0)==1) {cam1.GetComponent<AudioListener>().enabled=true;cam2.GetComponent<AudioListener>().enabled=false;}
 }
 else {cam1.enabled=true;cam2.enabled=false;cam1.GetComponent<AudioListener>().enabled=true;cam2.GetComponent<AudioListener>().enabled=false;}
}
private void Setbutton()
{
 int stabi_is = PlayerPrefs.GetInt("stabilizer",0);

 // Stabilizer value 2 is reset to 0 and saved when keyboardinput is 2 or demoversion is 1.
 if (stabi_is==2) {if ((PlayerPrefs.GetInt("keyboardinput",0)==2) || (PlayerPrefs.GetInt("demoversion",0)==1)) {stabi_is=0;PlayerPrefs.SetInt("stabilizer",0);}}
 
 if (stabi_is==0)
 {GameObject.Find("stabilizertoggle").transform.FindChild("Text").GetComponent<Text>().text="Self-Leveling is on";GameObject.Find("stabilizertoggle").GetComponent<Image>().color = new Color(0.11f, 0.66f, 0.0f, 1.0f);
 GameObject.Find("qav250").GetComponent<_copy_3d_addforce>().armed3d =1;}
 if (stabi_is==1)
 {GameObject.Find("stabilizertoggle").transform.FindChild("Text").GetComponent<Text>().text="Acro Mode is on";GameObject.Find("stabilizertoggle").GetComponent<Image>().color = new Color(55f/256f, 77f/256f, 99f/256f, 1.0f);
 GameObject.Find("qav250").GetComponent<_copy_3d_addforce>().armed3d =1;}
 if (stabi_is==2)
 {GameObject.Find("stabilizertoggle").transform.FindChild("Text").GetComponent<Text>().text="3D Mode is on";GameObject.Find("stabilizertoggle").GetComponent<Image>().color = new Color(99f/256f,11f/256f,0.0f, 1.0f);
 GameObject.Find("qav250").GetComponent<_copy_3d_addforce>().armed3d =0;}
}
private void Setbuttonrates()
{
 // A missing rates pref defaults to 0 here, so the label shows low rates with the green tint, and
 // any other value shows high rates with the slate tint.
 int ratet_is = PlayerPrefs.GetInt("rates",0);
 
 if (ratet_is==0)
 {GameObject.Find("ratestoggle").transform.FindChild("Text").GetComponent<Text>().text="Low rates are on";GameObject.Find("ratestoggle").GetComponent<Image>().color = new Color(0.11f, 0.66f, 0.0f, 1.0f);
 }
 else {GameObject.Find("ratestoggle").transform.FindChild("Text").GetComponent<Text>().text="High rates are on";GameObject.Find("ratestoggle").GetComponent<Image>().color = new Color(55f/256f, 77f/256f, 99f/256f, 1.0f);}
}
private void Setbuttonlaps()
{
 int race_lapsis = PlayerPrefs.GetInt("laps",1);
 if (race_lapsis==1) {GameObject.Find("lapsbutton").transform.FindChild("Text").GetComponent<Text>().text="1 lap";}
 else {GameObject.Find("lapsbutton").transform.FindChild("Text").GetComponent<Text>().text=race_lapsis+" laps";}
 
}
private void change_camera()
{
 // Flips the kamera value cached by the last Setcamera call, not a fresh read of the pref.
 if (kamera==0){PlayerPrefs.SetInt("aktivkamera",1);}
 else {PlayerPrefs.SetInt("aktivkamera",0);}
 Setcamera();
}
private void togglestabilizer()
{
 int stabi_is = PlayerPrefs.GetInt("stabilizer",0);
 
 // All three checks compare the value read at the start, so each call takes exactly one step: 0 to
 // 1, 1 to 2, 2 to 0.
 if (stabi_is==0) {PlayerPrefs.SetInt("stabilizer",1);}
 if (stabi_is==1) {PlayerPrefs.SetInt("stabilizer",2);}
 if (stabi_is==2) {PlayerPrefs.SetInt("stabilizer",0);}
 
 Setbutton();
}
private void togglerates()
{
 int ratet_is = PlayerPrefs.GetInt("rates",0);
 
 if (ratet_is==0) {PlayerPrefs.SetInt("rates",1);}
 else {PlayerPrefs.SetInt("rates",0);}
 
 Setbuttonrates();
}
private void togglerace()
{
 // When race is 0 this sets 1, switches to the second camera and reloads the scene. Otherwise it
 // stores 3, clears the timer text and hides all five lamps.
 if (PlayerPrefs.GetInt("race",0)==0) {PlayerPrefs.SetInt("race",1);PlayerPrefs.SetInt("aktivkamera",1);Setcamera();SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);}
 else {PlayerPrefs.SetInt("race",3);GameObject.Find("Timer").GetComponent<Text>().text=string.Empty;GameObject.Find("Lampa 1").GetComponent<CanvasGroup>().alpha=0;GameObject.Find("Lampa 2").GetComponent<CanvasGroup>().alpha=0;
 GameObject.Find("Lampa 3").GetComponent<CanvasGroup>().alpha=0;GameObject.Find("Lampa 4").GetComponent<CanvasGroup>().alpha=0;GameObject.Find("Lampa 5").GetComponent<CanvasGroup>().alpha=0;}
}
private void togglelaps()
{
 int loopit = PlayerPrefs.GetInt("laps",1);
 // Reads the value once: 1 or 2 becomes 3, 3 becomes 5, and 5 or more becomes 1. A stored 4 or a
 // value below 1 matches no branch and stays as is.
 if (loopit ==1 || loopit==2)  {PlayerPrefs.SetInt("laps",3);}
 if (loopit==3) {PlayerPrefs.SetInt("laps",5);}
 if (loopit >=5) {PlayerPrefs.SetInt("laps",1);}
 Setbuttonlaps();
}
private void pausa()
{
 paus = !paus;
 // Pausing zeroes the time scale and volume and shows the cursor. Resuming scales soundvolume by
 // 1/100, so 100 gives full volume.
 if (paus) {Cursor.visible=true;GameObject.Find("Pausbutton").transform.FindChild("Text").GetComponent<Text>().text="Resume";Time.timeScale=0.0f;AudioListener.volume=0;}
 else {GameObject.Find("Pausbutton").transform.FindChild("Text").GetComponent<Text>().text="Pause";Time.timeScale=1;AudioListener.volume=(PlayerPrefs.GetInt("soundvolume",100))/100f;}
}
private void resetta()
{
 PlayerPrefs.SetInt("race",0);
 SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
}
private void quitta()
{
 PlayerPrefs.SetInt("race",0);
 SceneManager.LoadScene(0);
}
// Use this for initialization
void Start () {
 // Resets the global time scale, which a reload during pause would otherwise leave at zero.
 Time.timeScale=1;
 AudioListener.volume=(PlayerPrefs.GetInt("soundvolume",100))/100f;
 Setcamera();
 Setbutton();
 Setbuttonrates();
 Setbuttonlaps(); 

 Time.timeScale=1;
 paus=false;
}public void ClickButton(string buttonID) {

 // IDs are compared one by one and are distinct, so one action at most; laps only change when race
 // is 0.
 if (buttonID =="camera") {change_camera();}
 if (buttonID =="stabtoggle") {togglestabilizer();}
 if (buttonID =="rates") {togglerates();}
 if (buttonID =="pause") {pausa();}
 if (buttonID =="reset") {resetta();}
 if (buttonID =="quit") {quitta();}
 if (buttonID =="race") {togglerace();}
 if (buttonID =="laps") {if (PlayerPrefs.GetInt("race",0)==0){togglelaps();}}
}
private void Update()
{
 if (Input.GetKeyDown(KeyCode.C) || Input.GetKeyDown("space")) {change_camera();}
 if (Input.GetKeyDown(KeyCode.R)) {resetta();}
 if( Input.GetKeyDown( "escape" ) ) {   quitta();   }
 if (Input.GetKeyDown(KeyCode.L)) {togglestabilizer();}
 if (Input.GetKeyDown(KeyCode.P)) {pausa();}
 if (Input.GetKeyDown(KeyCode.T)) {togglerace();}
 if (Input.GetKeyDown(KeyCode.V)) {
 ui_isshowing = !ui_isshowing;
 menu.SetActive(ui_isshowing);
 }
 // The tenth F12 press within this object's lifetime deletes every PlayerPref; later presses do
 // nothing.
 if (Input.GetKeyDown(KeyCode.F12))
  {
   prefs_reset++;
   if (prefs_reset==10) {PlayerPrefs.DeleteAll();}
  }
}}
