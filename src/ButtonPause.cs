/*
 * Pauses and resumes the Chronos clock named Gameplay. Each toggle plays an in or out sound, fires
 * appear or disappear triggers on the pause-menu button animators and a pressed trigger on this
 * object's own Animator. The clock, Animator and AudioSource are looked up once in Start, so Start
 * must run before any toggle.
 */
using UnityEngine;

public class ButtonPause : MonoBehaviour {

	Animator anim;
	/// <summary>
	/// Slots may be left empty; TogglePause skips null entries.
	/// </summary>
	public Animator[] pauseMenuButtons = new Animator[4];

	Chronos.GlobalClock gameplayClocks;

	public AudioClip pauseIn;
	public AudioClip pauseOut;

	AudioSource sound;

	public string appearTrigger = "Appear";
	public string disappearTrigger = "Disappear";
	public string pressedTrigger = "Pressed";
	
	void Start () {
		if (Chronos.Singleton<Chronos.Timekeeper>.instance.HasClock ("Gameplay")) {
			gameplayClocks = Chronos.Singleton<Chronos.Timekeeper>.instance.Clock ("Gameplay");
		}
		anim = GetComponent<Animator> ();
		sound = GetComponent<AudioSource> ();
	}

	/// <summary>
	/// Nothing happens in slow motion, game over, fade-out and scene wait; otherwise the clock
	/// flips with the menu's animations and sound.
	/// </summary>
	public void TogglePause () {

		if (LevelManager.instance.state == LevelManager.LevelState.SLOMO || 
		    LevelManager.instance.state == LevelManager.LevelState.GAME_OVER || 
		    LevelManager.instance.state == LevelManager.LevelState.FADE_OUT ||
			LevelManager.instance.state == LevelManager.LevelState.WAIT_FOR_NEXT_SCENE) {
		
			return;
		
		}

		// The trigger and the sound are both chosen from the clock state before it flips: a paused
		// clock hides the menu and plays pauseOut, a running one shows it and plays pauseIn.
		string animTrigger = gameplayClocks.paused ? disappearTrigger : appearTrigger;
		AudioClip animSound = gameplayClocks.paused ? pauseOut : pauseIn;
		sound.PlayOneShot (animSound);

		for (int i = 0; i < pauseMenuButtons.Length; i++) {
			if (pauseMenuButtons[i]) {
				pauseMenuButtons[i].SetTrigger (animTrigger);
			}
		}
		
		anim.SetTrigger (pressedTrigger);

		// The clock is flipped last, so every choice above saw the old pause state.
		gameplayClocks.paused = !gameplayClocks.paused;
	}

}
