/*
 * Flips music through the AudioManager and shows a matching on or off icon on the button, set from
 * the current music flag at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonMusicToggle : MonoBehaviour {

	public Image img;
	public Sprite iconOn;
	public Sprite iconOff;

	Sprite currentIcon;
	
	// Use this for initialization
	void Start () {
		SelectIcon (false);
	}

	public void ToggleMusic () {
	
		SelectIcon (true);	
		AudioManager.instance.ToggleMusic ();
	}

	void SelectIcon (bool toggle) {
		if (toggle) {
			// The icon is picked before ToggleMusic runs, so it is inverted from the current flag
			// to show the state after the toggle.
			currentIcon = AudioManager.instance.music ? iconOff : iconOn;
		} else {
			currentIcon = AudioManager.instance.music ? iconOn : iconOff;
		}
		img.sprite = currentIcon;
	}
}
