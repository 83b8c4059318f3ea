/*
 * Shows this label only on scene 3, reached from scene 5, after a completed challenge.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChallengeCompleteLableOnResultScreen : MonoBehaviour
{
	void Start () 
	{
		if (SceneManager.GetActiveScene ().buildIndex != 3 || GameManager.instance.lastLoadedScene != 5 || !GameManager.instance.hasCompletedChallenge) {
			gameObject.SetActive (false);
		}
	}
}
