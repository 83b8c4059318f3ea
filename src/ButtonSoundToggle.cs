/*
 * Flips sound effects through the AudioManager and shows a matching on or off icon on the button,
 * set from the current sounds flag at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSoundToggle : MonoBehaviour {

	public Image img;
	public Sprite iconOn;
	public Sprite iconOff;

	Sprite currentIcon;

	// Use this for initialization
	void Start () {
		SelectIcon (false);
	}

	public void ToggleSound () {

		SelectIcon (true);	
		AudioManager.instance.ToggleSounds ();
	}

	void SelectIcon (bool toggle) {
		if (toggle) {
			// The icon is chosen before ToggleSounds runs, so it is inverted from the current flag
			// to show the state after the toggle.
			currentIcon = AudioManager.instance.sounds ? iconOff : iconOn;
		} else {
			currentIcon = AudioManager.instance.sounds ? iconOn : iconOff;
		}
		img.sprite = currentIcon;
	}
}
