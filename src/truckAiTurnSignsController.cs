/*
 * Sets the turnedOn bool on every left or every right sign animator, so each side's turn signals
 * switch on and off as a group.
 */
using UnityEngine;

public class truckAiTurnSignsController : MonoBehaviour {

	public Animator[] leftSigns;
	public Animator[] rightSigns;

	public void SwitchAllLeft (bool turnedOn) {
		for (int i = 0; i < leftSigns.Length; i++) {
			leftSigns[i].SetBool ("turnedOn", turnedOn);
		}
	}

	public void SwitchAllRight (bool turnedOn) {
		for (int i = 0; i < rightSigns.Length; i++) {
			rightSigns[i].SetBool ("turnedOn", turnedOn);
		}
	}

}
