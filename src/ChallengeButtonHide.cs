/*
 * Hides this button before the tutorial is completed, and on scene 3 when entered from scene 5.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



public class ChallengeButtonHide : MonoBehaviour
{
	void Start () 
	{
		if (GameManager.instance.tutorialCompleted == 0) {
			gameObject.SetActive (false);
		}

		if (SceneManager.GetActiveScene ().buildIndex == 3 && GameManager.instance.lastLoadedScene == 5) {
			gameObject.SetActive (false);
		}
	}
}
