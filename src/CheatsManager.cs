/*
 * On a detected cheat, reports it, wipes session and best records, then quits the application.
 */
using UnityEngine;

public class CheatsManager : MonoBehaviour {

	public void CheaterDetected() {
		Debug.Log("Cheater detected!");
		AnalyticsManager.instance.CheaterDetected();
		GameManager.instance.ResetSession();
		GameManager.instance.ResetBest();
		Application.Quit();
	}
}
