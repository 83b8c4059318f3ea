/*
 * Sends named custom events to Unity Analytics, one per method, for other scripts to call through
 * the static instance. Awake keeps the first copy across scene loads and destroys any later copy
 * at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Singleton that survives scene loads. Each call sends one named analytics event.
/// </summary>
public class AnalyticsManager : MonoBehaviour {

	public static AnalyticsManager instance;

	private void Awake() {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			// A copy from a reloaded scene goes at once, so instance keeps pointing at the first.
			DestroyImmediate (gameObject);
		}
	}

	public void AchievementsOpened () {
		Analytics.CustomEvent ("AchievementsOpened");
	}

	public void LeaderboardOpened () {
		Analytics.CustomEvent ("LeaderboardOpened");
	}

	public void CheaterDetected () {
		Analytics.CustomEvent ("CheaterDetected");
	}

	public void TutorialFinished () {
		Analytics.CustomEvent ("TutorialFinished");
	}

	public void CharacterTapped () {
		Analytics.CustomEvent ("CharacterTapped");
	}

	public void RateUsDialogShow () {
		Analytics.CustomEvent ("RateUsDialogShow");
	}

	public void RateUsDialogClose (int answer) {
		// The dialog's answer is sent as an int under the key "answer".
		Analytics.CustomEvent ("RateUsDialogClose", new Dictionary<string, object> { { "answer", answer } });
	}
}
