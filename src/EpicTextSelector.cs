/*
 * Picks a results caption from the session score. It starts with the so-so text, and each higher
 * threshold the score beats overrides it, so the last threshold beaten decides.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

[RequireComponent(typeof(Text))]
public class EpicTextSelector : MonoBehaviour {

	Text t;

	// Use this for initialization
	void Start () {
		t = GetComponent<Text> ();
		t.text = Language.Get("RESULTS_SOSO");
		// Comparisons are strict, so a score exactly equal to goodScore keeps the so-so text.
		if (GameManager.instance.ScoreSessionCurrent > GameManager.instance.goodScore) {
			t.text = Language.Get("RESULTS_GOOD");
		}
		if (GameManager.instance.ScoreSessionCurrent > GameManager.instance.greatScore) {
			t.text = Language.Get("RESULTS_GREAT");
		}
		if (GameManager.instance.ScoreSessionCurrent > GameManager.instance.amazingScore) {
			t.text = Language.Get("RESULTS_AMAZING");
		}
		if (GameManager.instance.ScoreSessionCurrent > GameManager.instance.epicScore) {
			t.text = Language.Get("RESULTS_EPIC");
		}
	}
	
}
