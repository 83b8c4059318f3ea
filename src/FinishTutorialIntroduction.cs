/*
 * Advances the level from tutorial introduction to throttle; other states are left unchanged.
 */
using UnityEngine;

public class FinishTutorialIntroduction : MonoBehaviour
{
	public void FinishIntroduction()
	{
		if (LevelManager.instance.state == LevelManager.LevelState.TUTORIAL_INTRODUCTION) {
			LevelManager.instance.state = LevelManager.LevelState.TUTORIAL_THROTTLE;
		}
	}
}
