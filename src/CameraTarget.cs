using UnityEngine;

public class CameraTarget : MonoBehaviour
{
	Transform leftAnchor;
	Transform rightAnchor;

	Transform _transform;

	void Start ()
	{
		_transform = GetComponent<Transform> ();

		if (!leftAnchor) {
			leftAnchor = GameObject.FindGameObjectWithTag ("leftAnchor").transform;
			if (!leftAnchor){
				Debug.LogWarning ("There is no anchor for left foot assigned!");
			}
		}
		if (!rightAnchor) {
			rightAnchor = GameObject.FindGameObjectWithTag ("rightAnchor").transform;
			if(!rightAnchor){
				Debug.LogWarning("There is no anchor for right foot assigned!");
			}
		}
	}

	void Update () 
	{
		// Without both anchors the target stays where it is.
		if (!leftAnchor || !rightAnchor) {
			return;
		}

		Vector3 applied = leftAnchor.position - rightAnchor.position;

		// This is the midpoint of the anchors. With left at (2,0,0) and right at (0,0,0), the
		// target goes to (1,0,0).
		_transform.position = rightAnchor.position + applied/2;
	}
}
