/*
 * Pauses or resumes globally: true zeroes the time scale and volume, while false restores normal
 * time and turns the soundvolume percentage into a volume from 0 to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public static class Windows8Handler {
 public static void PauseGame(bool p)
  {
  if (p) {Time.timeScale=0.0f; AudioListener.volume=0;}
  else {Time.timeScale=1;
  
  AudioListener.volume=(PlayerPrefs.GetInt("soundvolume",100))/100f;}
  }
}
