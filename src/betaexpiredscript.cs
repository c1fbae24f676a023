using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class betaexpiredscript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown (KeyCode.F12)) { //slett alla sparade variabler		
			PlayerPrefs.DeleteAll();
		}
		
		if(Input.GetKeyDown("escape")) { //avslutar programmet
			Application.Quit();
		}	
	}
}
