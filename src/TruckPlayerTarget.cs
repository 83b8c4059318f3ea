/*
 * Moves the player truck's steering target. This object follows the truck in z, while the object
 * tagged truckPlayerTarget slides in local x: by the combined horizontal input when there is any,
 * and otherwise back toward the truck. The result is then clamped near the truck and within
 * minX..maxX.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class TruckPlayerTarget : MonoBehaviour {

	Transform _transform;
	public Transform truckPlayer;
	public Transform target;
	public float targetSpeed;
	public float minX;
	public float maxX;

	Chronos.Timeline timeline;

	float steerInput;

	// Use this for initialization
	void Start () {
		_transform = GetComponent<Transform> ();
		truckPlayer = GameObject.FindGameObjectWithTag ("truckPlayer").transform;
		target = GameObject.FindGameObjectWithTag ("truckPlayerTarget").transform;
		timeline = GetComponent<Chronos.Timeline> ();
		Vector3 myNewPosition = target.localPosition;
		// Copies the truck's world x into the target's local x, so steering starts neutral.
		myNewPosition.x = truckPlayer.position.x;
		target.localPosition = myNewPosition;
	}
	
	// Update is called once per frame
	void Update () {

		if (!truckPlayer)
			return;
		
		// Update position
		Vector3 myNewPosition = _transform.position;
		myNewPosition.z = truckPlayer.position.z;
		_transform.position = myNewPosition;

		// Touch and keyboard axes are summed, so the value can reach ±2.
		steerInput = CrossPlatformInputManager.GetAxis ("Horizontal") + Input.GetAxis ("Horizontal");

		myNewPosition = target.localPosition;
		float newX = myNewPosition.x;

		if (Mathf.Abs (steerInput) > 0) {
			
			newX = myNewPosition.x + steerInput * targetSpeed * timeline.deltaTime;
		
		} else if (Mathf.Abs(target.position.x - truckPlayer.position.x) > 0.1f) {
		
			// The return moves at targetSpeed and stops within 0.1 of the truck; with targetSpeed
			// 2 and 0.02 s steps, each step is 0.04.
			newX = myNewPosition.x + Mathf.Sign(truckPlayer.position.x - target.position.x) * targetSpeed * timeline.deltaTime;
		
		}

		// Keeps the target within half a unit of the truck's x. The minX..maxX clamp comes second,
		// so it wins if the two ranges conflict.
		myNewPosition.x = Mathf.Clamp(newX, truckPlayer.position.x - 0.5f, truckPlayer.position.x + 0.5f);
		myNewPosition.x = Mathf.Clamp (myNewPosition.x, minX, maxX);
		target.localPosition = myNewPosition;
	}
}
