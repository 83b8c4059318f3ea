using UnityEngine;

public class TruckShadow : MonoBehaviour {

	public Transform truck;
	Transform _transform;

	// Use this for initialization
	void Start () {
		_transform = GetComponent<Transform> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!truck)
			return;
		RaycastHit hit;
		// Start 0.1 up so ground touching the truck still registers.
		if (Physics.Raycast (truck.position + new Vector3 (0, .1f, 0), -Vector3.up, out hit, 10)) {
			_transform.position = hit.point;
		}

		// Copy yaw only so the shadow stays flat.
		_transform.eulerAngles = new Vector3 (0, truck.eulerAngles.y, 0);
	}
}
