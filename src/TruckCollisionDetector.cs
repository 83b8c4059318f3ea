/*
 * When this truck hits an object tagged truckAi during ACTION, it reports the trucks-collision
 * achievement, ends the level with the TRUCKS_COLLIDED reason and spawns the sparks prefab at the
 * first contact point.
 */
using UnityEngine;

public class TruckCollisionDetector : MonoBehaviour {

	public GameObject sparcles;

	void OnCollisionEnter (Collision col) {

		// Setting the state to GAME_OVER makes later contacts fail the ACTION check, so the
		// collision is handled once.
		if (col.transform.tag == "truckAi" && LevelManager.instance.state == LevelManager.LevelState.ACTION) {	
			PlayServicesManager.instance.ReportAchievement (PlayServicesManager.instance.achievementFailTrucksCollision);
			LevelManager.instance.gameOverReason = LevelManager.GameOverReason.TRUCKS_COLLIDED;
			LevelManager.instance.state = LevelManager.LevelState.GAME_OVER;
			if (sparcles) {
				Instantiate (sparcles, col.contacts [0].point, Quaternion.Euler(0, -180, -180));
			}
		}
	
	}

}
