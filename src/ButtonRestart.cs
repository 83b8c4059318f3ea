/*
 * A hold-to-confirm restart button: holding it fills an image over fillTime seconds, and a full
 * fill loads levelToLoad through the level loader a single time.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonRestart : MonoBehaviour {
	
	public Image fill;
	public bool pressed;
	public float fillTime = 2.0f;
	float startTime;
	public SimpleLevelLoader levelLoader;
	public int levelToLoad;
	
	bool isTriggered;
	
	void Update () {
		
		if (!pressed) {
			// While released, startTime tracks the current time, so progress drops back to zero as
			// soon as the hold stops.
			startTime = Time.time;
		}
		// Dividing by timeScale measures roughly real time: with fillTime 2 at timeScale 0.25,
		// half a game second of hold equals 2 seconds and completes the fill.
		fill.fillAmount = Mathf.Clamp01 (((Time.time - startTime) / Time.timeScale) / fillTime);
		
		if (((Time.time - startTime) / Time.timeScale) >= fillTime && !isTriggered) {
			levelLoader.LoadLevel (levelToLoad);
			// The flag keeps LoadLevel from being called again on later frames.
			isTriggered = true;
		}
		
	}
	
	public void SetPressed (bool p) {
		pressed = p;
	}
	
}
