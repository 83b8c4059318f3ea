using UnityEngine;

public class truckAiTurnSignsController : MonoBehaviour {

	public Animator[] leftSigns;
	public Animator[] rightSigns;

	/// <summary>
	/// Sets every left-side sign animator to the given state.
	/// </summary>
	public void SwitchAllLeft (bool o) {
		for (int i = 0; i < leftSigns.Length; i++) {
			leftSigns[i].SetBool ("turnedOn", o);
		}
	}

	public void SwitchAllRight (bool o) {
		for (int i = 0; i < rightSigns.Length; i++) {
			rightSigns[i].SetBool ("turnedOn", o);
		}
	}

}
