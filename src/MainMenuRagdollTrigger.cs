/*
 * On each left click, raycasts from the camera and, when a character-tagged object is hit within
 * 300 units, switches the ragdoll on and pushes the hit body away from the camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RootMotion.FinalIK;

public class MainMenuRagdollTrigger : MonoBehaviour
{
	RagdollUtility rdu;
	public float force = 100.0f;

	void Start () 
	{
		rdu = GetComponent<RagdollUtility> ();
	}

	void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			StartCoroutine ("CastRay");
		}
	}

	IEnumerator CastRay ()
	{
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

		RaycastHit hit;

		if (Physics.Raycast (ray, out hit, 300.0f)) {

			if (hit.transform.tag == "character") {
				Debug.Log ("Clicked to " + hit.transform.name);
				rdu.EnableRagdoll ();

				// The push waits until the end of the frame in which the ragdoll was enabled.
				yield return new WaitForEndOfFrame ();

				Vector3 dir = (hit.point - Camera.main.transform.position).normalized;
				hit.rigidbody.AddForceAtPosition (dir * force, hit.point);

				AnalyticsManager.instance.CharacterTapped ();
			}
		}

		yield return new WaitForEndOfFrame ();
	}
}
