/*
 * Moves this object each frame to the midpoint between the left and right anchors, which are found
 * by tag at start.
 */
using UnityEngine;

public class CameraTarget : MonoBehaviour
{
	Transform leftAnchor;
	Transform rightAnchor;

	Transform _transform;

	void Start ()
	{
		_transform = GetComponent<Transform> ();

		// A missing tag only logs a warning, and the lookup runs once, so Update then does nothing
		// for the rest of this object's life.
		if (!leftAnchor) {
			GameObject leftAnchorObject = GameObject.FindGameObjectWithTag ("leftAnchor");
			leftAnchor = leftAnchorObject ? leftAnchorObject.transform : null;
			if (!leftAnchor){
				Debug.LogWarning ("There is no anchor for left foot assigned!");
			}
		}
		if (!rightAnchor) {
			GameObject rightAnchorObject = GameObject.FindGameObjectWithTag ("rightAnchor");
			rightAnchor = rightAnchorObject ? rightAnchorObject.transform : null;
			if(!rightAnchor){
				Debug.LogWarning("There is no anchor for right foot assigned!");
			}
		}
	}

	void Update () 
	{
		if (!leftAnchor || !rightAnchor) {
			return;
		}

		Vector3 anchorOffset = leftAnchor.position - rightAnchor.position;

		_transform.position = rightAnchor.position + anchorOffset/2;
	}
}
