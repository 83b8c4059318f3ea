/*
 * Turns player input into controls for an EVP VehicleController each physics step. Forward on the
 * vertical axis becomes throttle, backward becomes brake, and steering aims at the object tagged
 * truckPlayerTarget. The handbrake is held from enable until ReleaseHandBreak is called. After the
 * countdown and fade-in, the AI truck copies the player's throttle and brake until the session
 * distance passes catchUpDistance; then it is given a random throttle and eases into it, a single
 * time.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class VehicleInputSlider : MonoBehaviour {

	public EVP.VehicleController vehicle;
	public Transform target;
	public float throttleInput;
	public float steerInput;
	public float brakeInput;
	public float neutralTreshold = 0.1f;
	public EVP.VehicleInputAi truckAi;

	/// <summary>
	/// Cleared after the first random throttle, so the AI transition starts once for this
	/// component.
	/// </summary>
	bool catchUp = true;
	
	void OnEnable ()
	{
		if (vehicle == null) {
			vehicle = GetComponent<EVP.VehicleController> ();
		}

		vehicle.handbrakeInput = 1;
		target = GameObject.FindGameObjectWithTag ("truckPlayerTarget").transform;

		Debug.Log ("Current catch up dstance is " + GameManager.instance.catchUpDistance);
	}

	public void ReleaseHandBreak () {
		vehicle.handbrakeInput = 0;
	}

	void FixedUpdate ()
	{
		if (vehicle == null) {
			return;
		}

		// Vertical 1 on both sources sums to 2, giving throttle 1.32; a sum of -0.5 gives throttle
		// 0 and brake 0.5.
		throttleInput = Mathf.Max(0, CrossPlatformInputManager.GetAxis ("Vertical") + Input.GetAxis ("Vertical")) * 0.66f;
		brakeInput =  - Mathf.Min(CrossPlatformInputManager.GetAxis ("Vertical") + Input.GetAxis ("Vertical"), 0);

		Vector3 carDir = target.position - transform.position;
		Vector3 transformForwardNoY = transform.forward;
		transformForwardNoY.y = 0;
		float angle = Vector3.Angle (carDir.normalized, transformForwardNoY.normalized);
		// The steer is a fraction of maxSteerAngle, signed by the cross product's y, so a target
		// to the right gives a positive value.
		steerInput = angle / vehicle.maxSteerAngle * Mathf.Sign (Vector3.Cross (transform.forward, carDir).y);
		vehicle.steerInput = Mathf.Clamp (steerInput, -1f, 1f);
	
		vehicle.steerInput = steerInput;
		vehicle.throttleInput = throttleInput;
		vehicle.brakeInput = brakeInput;

		if (LevelManager.instance.state == LevelManager.LevelState.COUNTDOWN || LevelManager.instance.state == LevelManager.LevelState.FADE_IN) {
		
			return;
		
		} else {
		
			// The 0.1 margin keeps the AI mirroring the player slightly past catchUpDistance.
			if (GameManager.instance.DistanceTraveledSessionCurrent <= GameManager.instance.catchUpDistance + 0.1f) {

				truckAi.SetThrottle (throttleInput, brakeInput);

			} else if (catchUp) {

				// The throttle must be set before the transition starts, because the coroutine
				// eases toward it.
				truckAi.SetRandomThrottle ();
				truckAi.StartThrottleTransition ();
				catchUp = false;

				Debug.Log ("Rubber band broken");
			}
		
		}
	
		
	}
}
