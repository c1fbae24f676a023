/*
 * Drives the in-flight menu and hotkeys, keeping every setting in PlayerPrefs so choices survive
 * the scene reloads it triggers. Start applies the volume, camera, flight-mode, rates and laps
 * labels from the stored prefs. ClickButton and Update route button IDs and keys to the same
 * toggle methods; each toggle writes a pref and then calls the matching Set method to refresh the
 * scene. The Set methods find UI objects by name, so those objects must exist and be active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GUImanager : MonoBehaviour {
public Camera cam1;
public Camera cam2;
public GameObject menu;
bool paus;
float prefs_reset;
/// <summary>
/// Camera index last read by Setcamera; change_camera flips this cached value rather than rereading
/// the pref.
/// </summary>
int kamera;
private bool ui_isshowing = true;

private void Setcamera()
{
 kamera = PlayerPrefs.GetInt("aktivkamera",0);
 // Any nonzero aktivkamera selects cam2, but when groundsound is 1 the audio listener stays on
 // cam1 even though cam2 renders.
 if (kamera!=0) {cam1.enabled=false;cam2.enabled=true;cam1.GetComponent<AudioListener>().enabled=false;cam2.GetComponent<AudioListener>().enabled=true;
 if (PlayerPrefs.GetInt("groundsound",0)==1) {cam1.GetComponent<AudioListener>().enabled=true;cam2.GetComponent<AudioListener>().enabled=false;}
 }
 else {cam1.enabled=true;cam2.enabled=false;cam1.GetComponent<AudioListener>().enabled=true;cam2.GetComponent<AudioListener>().enabled=false;}
}
private void Setbutton()
{
 int stabi_is = PlayerPrefs.GetInt("stabilizer",0);

 // 3D mode (2) is forced back to Self-Leveling and saved as 0 when keyboardinput is 2 or
 // demoversion is 1.
 if (stabi_is==2) {if ((PlayerPrefs.GetInt("keyboardinput",0)==2) || (PlayerPrefs.GetInt("demoversion",0)==1)) {stabi_is=0;PlayerPrefs.SetInt("stabilizer",0);}}
 
 if (stabi_is==0)
 {GameObject.Find("stabilizertoggle").transform.FindChild("Text").GetComponent<Text>().text="Self-Leveling is on";GameObject.Find("stabilizertoggle").GetComponent<Image>().color = new Color(0.11f, 0.66f, 0.0f, 1.0f);
 GameObject.Find("qav250").GetComponent<addforce>().armed3d =1;}
 if (stabi_is==1)
 {GameObject.Find("stabilizertoggle").transform.FindChild("Text").GetComponent<Text>().text="Acro Mode is on";GameObject.Find("stabilizertoggle").GetComponent<Image>().color = new Color(55f/256f, 77f/256f, 99f/256f, 1.0f);
 GameObject.Find("qav250").GetComponent<addforce>().armed3d =1;}
 if (stabi_is==2)
 {GameObject.Find("stabilizertoggle").transform.FindChild("Text").GetComponent<Text>().text="3D Mode is on";GameObject.Find("stabilizertoggle").GetComponent<Image>().color = new Color(0.66f,0.11f,0.0f, 1.0f);
 GameObject.Find("qav250").GetComponent<addforce>().armed3d =0;}
}
private void Setbuttonrates()
{
 // A missing rates pref defaults to 1, so the label reads high rates; any value other than 0
 // counts as high.
 int ratet_is = PlayerPrefs.GetInt("rates",1);
 
 if (ratet_is==0)
 {GameObject.Find("ratestoggle").transform.FindChild("Text").GetComponent<Text>().text="Low rates are on";
 }
 else {GameObject.Find("ratestoggle").transform.FindChild("Text").GetComponent<Text>().text="High rates are on";}
}
private void Setbuttonlaps()
{
 int race_lapsis = PlayerPrefs.GetInt("laps",1);
 if (race_lapsis==1) {GameObject.Find("lapsbutton").transform.FindChild("Text").GetComponent<Text>().text="1 lap";}
 else {GameObject.Find("lapsbutton").transform.FindChild("Text").GetComponent<Text>().text=race_lapsis+" laps";}
 
}
private void change_camera()
{
 if (kamera==0){PlayerPrefs.SetInt("aktivkamera",1);}
 else {PlayerPrefs.SetInt("aktivkamera",0);}
 Setcamera();
}
private void togglestabilizer()
{
 int stabi_is = PlayerPrefs.GetInt("stabilizer",0);
 
 // The checks test the local copy, not the pref just written, so each call takes exactly one step:
 // 0 to 1, 1 to 2, 2 to 0. Values outside 0 to 2 are left unchanged.
 if (stabi_is==0) {PlayerPrefs.SetInt("stabilizer",1);}
 if (stabi_is==1) {PlayerPrefs.SetInt("stabilizer",2);}
 if (stabi_is==2) {PlayerPrefs.SetInt("stabilizer",0);}
 
 Setbutton();
}
private void togglerates()
{
 int ratet_is = PlayerPrefs.GetInt("rates",1);
 
 if (ratet_is==0) {PlayerPrefs.SetInt("rates",1);}
 else {PlayerPrefs.SetInt("rates",0);}
 
 Setbuttonrates();
}
private void togglerace()
{
 // Starting a race sets race to 1, forces the second camera and reloads the scene. Any nonzero
 // race value instead cancels the race by setting 3 and blanking the timer and the five lamps.
 if (PlayerPrefs.GetInt("race",0)==0) {PlayerPrefs.SetInt("race",1);PlayerPrefs.SetInt("aktivkamera",1);Setcamera();SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);}
 else {PlayerPrefs.SetInt("race",3);GameObject.Find("Timer").GetComponent<Text>().text=string.Empty;GameObject.Find("Lampa 1").GetComponent<CanvasGroup>().alpha=0;GameObject.Find("Lampa 2").GetComponent<CanvasGroup>().alpha=0;
 GameObject.Find("Lampa 3").GetComponent<CanvasGroup>().alpha=0;GameObject.Find("Lampa 4").GetComponent<CanvasGroup>().alpha=0;GameObject.Find("Lampa 5").GetComponent<CanvasGroup>().alpha=0;}
}
private void togglelaps()
{
 int loopit = PlayerPrefs.GetInt("laps",1);
 // Uses the value read before any write, giving 1 to 2, 2 to 3, 3 or more back to 1, and 0 or
 // below to 2.
 if (loopit <=1) {PlayerPrefs.SetInt("laps",2);}
 if (loopit==2) {PlayerPrefs.SetInt("laps",3);}
 if (loopit >=3) {PlayerPrefs.SetInt("laps",1);}
 Setbuttonlaps();
}
private void pausa()
{
 paus = !paus;
 // Pausing freezes time, mutes audio and shows the cursor. Resuming restores time and the volume
 // from soundvolume, so 80 becomes 0.8.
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
 // Time scale is global and outlives a scene load, so a reload made while paused would otherwise
 // keep running at zero.
 Time.timeScale=1;
 AudioListener.volume=(PlayerPrefs.GetInt("soundvolume",100))/100f;
 Setcamera();
 Setbutton();
 Setbuttonrates();
 Setbuttonlaps(); 

 Time.timeScale=1;
 paus=false;
}public void ClickButton(string buttonID) {

 // Every check runs, but the IDs are distinct, so at most one action fires; laps can change only
 // while race is 0.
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
 // prefs_reset counts F12 presses for this object's lifetime, and all prefs are wiped only on
 // exactly the tenth press.
 if (Input.GetKeyDown(KeyCode.F12))
  {
   prefs_reset++;
   if (prefs_reset==10) {PlayerPrefs.DeleteAll();}
  }
}}
