/*
 * A hold-to-confirm button: while pressed, an image fill grows over fillTime seconds, and once it
 * is full the chosen level is loaded a single time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonExit : MonoBehaviour {

	public Image fill;
	public bool pressed;
	public float fillTime = 2.0f;
	float startTime;
	public SimpleLevelLoader levelLoader;
	public int levelToLoad;

	bool isTriggered;

	void Update () {
	
		if (!pressed) {
			// Pinning startTime to the current time while released resets progress to zero as soon
			// as the press ends.
			startTime = Time.time;
		}

		// Elapsed game time is divided by timeScale to approximate real time: at timeScale 0.5,
		// holding for 2 real seconds advances Time.time by 1, and 1 / 0.5 = 2 fills the bar when
		// fillTime is 2.
		fill.fillAmount = Mathf.Clamp01 (((Time.time - startTime)/Time.timeScale) / fillTime);

		if (((Time.time - startTime) / Time.timeScale) >= fillTime && !isTriggered) {
			levelLoader.LoadLevel (levelToLoad);
			// This flag stops later frames from calling LoadLevel again while the fill stays full.
			isTriggered = true;
		}
	
	}

	public void SetPressed (bool p) {
		pressed = p;
	}
	
}
