/*
 * Sets the skip_animation trigger on this animator whenever the left mouse button is pressed.
 */
using UnityEngine;

[RequireComponent (typeof (Animator))]
public class ResultScreenSkipAnimation : MonoBehaviour
{
	Animator anim;

	void Start () 
	{
		anim = GetComponent<Animator> ();
	}

	void Update () 
	{
		if (Input.GetMouseButtonDown (0)) {
			anim.SetTrigger ("skip_animation");
			Debug.Log ("Result screen animation skipped");
		}
	}
}
