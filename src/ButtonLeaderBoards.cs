/*
 * Opens the Play Services leaderboards screen and records the opening in analytics.
 */
using UnityEngine;

public class ButtonLeaderBoards : MonoBehaviour {
	
	public void ShowLeaderBoards () {
		PlayServicesManager.instance.ShowLeaderBoardsUI ();
		AnalyticsManager.instance.LeaderboardOpened ();
	}
	
}
