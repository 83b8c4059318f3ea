/*
 * Acts only from the tutorial-conclusion state: marks the tutorial complete, saves prefs, reports
 * analytics and the tutorial achievement, then switches the level into action.
 */
using UnityEngine;

public class FinishTutorialConclusion : MonoBehaviour
{
	public void FinishConclusion()
	{
		if (LevelManager.instance.state == LevelManager.LevelState.TUTORIAL_CONCLUSION) {
			GameManager.instance.tutorialCompleted = 1;
			GameManager.instance.SetAllPrefs ();

			AnalyticsManager.instance.TutorialFinished ();
            PlayServicesManager.instance.ReportAchievement(PlayServicesManager.instance.achievementTutorialCompleted);
			LevelManager.instance.state = LevelManager.LevelState.ACTION;
		}
	}
}
