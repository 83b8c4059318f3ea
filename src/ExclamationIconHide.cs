/*
 * Hides this icon at start once any challenge has been completed.
 */
using UnityEngine;

public class ExclamationIconHide : MonoBehaviour
{
	void Start ()
	{
		if (GameManager.instance.CompletedChallenges > 0) 
		{
			gameObject.SetActive (false);
		}
	}
}
