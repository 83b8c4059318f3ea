/*
 * Opens the Play Services achievements screen and records the opening in analytics.
 */
using UnityEngine;

public class ButtonAchievements : MonoBehaviour {
	
	public void ShowAchievements () {
		PlayServicesManager.instance.ShowAchievementsUI ();
		AnalyticsManager.instance.AchievementsOpened ();
	}
	
}
