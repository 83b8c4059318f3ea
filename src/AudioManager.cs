using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Singleton that survives scene loads. Mixer snapshots hold both the on/off choices and the music
/// chosen for each screen.
/// </summary>
public class AudioManager : MonoBehaviour {

	public static AudioManager instance;
	
	public AudioMixerSnapshot musicOn;
	public AudioMixerSnapshot musicOff;
	public AudioMixerSnapshot soundsOn;
	public AudioMixerSnapshot soundsOff;
	
	public AudioMixerSnapshot mainMenuMusic;
	public AudioMixerSnapshot resultScreenMusic;
	public AudioMixerSnapshot settingsMusic;
	public AudioMixerSnapshot gameplaySosoMusic;
	public AudioMixerSnapshot gameplayGoodMusic;
	public AudioMixerSnapshot gameplayGreatMusic;
	public AudioMixerSnapshot gameplayAmazingMusic;
	public AudioMixerSnapshot gameplayEpicMusic;

	public AudioSource scratch;

	public bool music = true;
	public bool sounds = true;

	public float soundsTransitionTime = 1f;
	public float musicTransitionTime = 1f;

	public void GameOver() {
		scratch.PlayOneShot (scratch.clip);
	}

	private void Awake() {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			// A second copy from a reloaded scene is removed so only the first instance drives the
			// mixer.
			DestroyImmediate (gameObject);
			return;
		}

		// A missing key keeps the inspector default. Any nonzero stored value counts as on.
		if (PlayerPrefs.HasKey ("MusicToggle")) {
			music = PlayerPrefs.GetInt ("MusicToggle") != 0;
		}
		if (PlayerPrefs.HasKey ("SoundsToggle")) {
			sounds = PlayerPrefs.GetInt ("SoundsToggle") != 0;
		}

		// Zero-time transitions apply the saved choice instantly at startup, with no fade.
		SelectMusicSnapshot (false);
		SelectSoundSnapshot (false);
	}

	public void ToggleSounds() {
		// The snapshot is chosen before the flag flips, so the old state picks the target: sounds
		// on fades to soundsOff. The new state is then saved as 1 or 0.
		SelectSoundSnapshot (true);
		sounds = !sounds;
		PlayerPrefs.SetInt ("SoundsToggle", sounds ? 1 : 0);
	}

	public void ToggleMusic() {
		// Same order as ToggleSounds: pick the snapshot from the old flag, then flip and save.
		SelectMusicSnapshot (true);
		music = !music;
		PlayerPrefs.SetInt ("MusicToggle", music ? 1 : 0);
	}

	/// <summary>
	/// Cases are scene build indices 1 to 4. Any other index keeps whatever music is playing.
	/// </summary>
	void OnLevelWasLoaded(int level) {//this function runs every time we load a level
		switch (level) {
		case 1: //if we are loading the scene of our index number 1, play this music
			mainMenuMusic.TransitionTo (musicTransitionTime);
			Debug.Log ("AudioManager: transition to main menu music");
			break;
		case 2: //if we are loading the scene of our index number 2, play this music
			gameplaySosoMusic.TransitionTo (musicTransitionTime);
			Debug.Log ("AudioManager: transition to gameplay music");
			break;
		case 3: //if we are loading the scene of our index number 3, play this music
			resultScreenMusic.TransitionTo (musicTransitionTime);
			Debug.Log ("AudioManager: transition to result screen music");
			break;
		case 4: //if we are loading the scene of our index number 4, play this music
			settingsMusic.TransitionTo (musicTransitionTime);
			Debug.Log ("AudioManager: transition to statistics music");
			break;
		}
	}

	/// <summary>
	/// toggle true means the flag is about to flip, so the opposite snapshot is faded in. false
	/// applies the current state immediately.
	/// </summary>
	void SelectSoundSnapshot(bool toggle) {
		if (toggle) {
			if (sounds) 
				soundsOff.TransitionTo (soundsTransitionTime);
			else
				soundsOn.TransitionTo (soundsTransitionTime);
		} else {
			if (sounds) 
				soundsOn.TransitionTo (0f);
			else
				soundsOff.TransitionTo (0f);
		}
	}

	void SelectMusicSnapshot(bool toggle) {
		if (toggle) {
			if (music) 
				musicOff.TransitionTo (musicTransitionTime);
			else
				musicOn.TransitionTo (musicTransitionTime);
		} else {
			if (music) 
				musicOn.TransitionTo (0f);
			else
				musicOff.TransitionTo (0f);
		}
	}

	/// <summary>
	/// Gameplay intensity steps 1 to 4 use long crossfades, 12s for the first step and 16s after.
	/// Any other value leaves the mix unchanged.
	/// </summary>
	public void TransitionToSnapshot(int i) {
		switch (i) {
		case 1:
			gameplayGoodMusic.TransitionTo (12f);
			break;
		case 2:
			gameplayGreatMusic.TransitionTo (16f);
			break;
		case 3:
			gameplayAmazingMusic.TransitionTo (16f);
			break;
		case 4:
			gameplayEpicMusic.TransitionTo (16f);
			break;
		default:
			break;
		}
	}


}
