using UnityEngine;

public class camera_lookat : MonoBehaviour {
	
	public Transform target;
	
	void Update(){
		transform.LookAt(target);
		
		
		//automatisk zoomning i och ut med kameran (fovy-vinkeln) när planet kommer närmare och längre bort, om man vill
		
		if (PlayerPrefs.GetInt("autozoom", 1) == 1) {
			float dist = Vector3.Distance(transform.position, target.transform.position);
			if (dist <= 90f && dist >= 1f) {
				GetComponent<Camera>().fieldOfView = (60f - dist / 2f);
			}
		} else {
			GetComponent<Camera>().fieldOfView = 40f;
		}
	}
}
