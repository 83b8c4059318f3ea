/*
 * Submits score and achievement progress once, when this component starts.
 */
using UnityEngine;

public class AchievementsAndLeaderboardsReporter : MonoBehaviour
{
	void Start () 
	{
		PlayServicesManager.instance.SubmitScore ();
		PlayServicesManager.instance.SubmitAchievementProgress ();
	}
}
