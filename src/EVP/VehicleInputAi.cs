/*
 * Drives an AI vehicle. Each physics step steers it toward the object tagged truckAiTarget.
 * Throttle is either copied from outside through SetThrottle or eased toward a random value by a
 * coroutine. OnEnable zeroes all vehicle inputs and finds the target. SetRandomThrottle should run
 * before StartThrottleTransition so the coroutine has a goal. Tuning values are kept in anti-cheat
 * obscured types.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using EVP;

namespace EVP
{

	public class VehicleInputAi : MonoBehaviour
	{
		public VehicleController vehicle; 
		public Transform target;
		ObscuredBool doSteering = true;
		ObscuredFloat targetThrottle;
		ObscuredFloat minThrottle = 0.3f;
		ObscuredFloat maxThrottle = 0.4f;
		ObscuredFloat minSteeringAngle = 0f;
		ObscuredFloat throttleTransitionTime = 5.0f;

		void OnEnable ()
		{
			if (vehicle == null) {
				vehicle = GetComponent<VehicleController> ();
			}
			vehicle.steerInput = 0; 
			vehicle.brakeInput = 0;
			vehicle.handbrakeInput = 0;
			vehicle.throttleInput = 0;

			// The target is looked up by tag on each enable.
			target = GameObject.FindGameObjectWithTag ("truckAiTarget").transform;
		}

		public void SetRandomThrottle () {
			// A float Random.Range, so the new throttle lies between 0.3 and 0.4.
			targetThrottle = Random.Range (minThrottle, maxThrottle);

			Debug.Log ("AI truck new throttle is " + targetThrottle.ToString ("f4"));
		}

		public void SetThrottle (float throttle, float brake) {
			vehicle.throttleInput = throttle;
			vehicle.brakeInput = brake;
		}

		void FixedUpdate ()
		{
			if (vehicle == null) {
				return;
			}

			if (target == null) {
				return;
			}

			if (!doSteering)
				return;

			Vector3 carDir = target.position - transform.position;
			Vector3 transformForwardNoY = transform.forward;
			// Flattening the forward vector ignores the vehicle's pitch when the angle is
			// measured.
			transformForwardNoY.y = 0;
			float angle = Vector3.Angle (carDir.normalized, transformForwardNoY.normalized);
			float AiSteering = 0;
			if (angle > minSteeringAngle) {
				// The unsigned angle in degrees is turned into a fraction of maxSteerAngle and
				// signed by the cross product's y, which is positive when the target lies to the
				// right. For example, 15 degrees with maxSteerAngle 30 gives ±0.5.
				AiSteering = (angle - minSteeringAngle) / vehicle.maxSteerAngle * Mathf.Sign (Vector3.Cross (transform.forward, carDir).y);
			} else {
				AiSteering = 0;
			}
			vehicle.steerInput = Mathf.Clamp (AiSteering, -1f, 1f);
		}

		public void StartThrottleTransition () {
		
			StartCoroutine (ThrottleTransition ());

		}

		IEnumerator ThrottleTransition () {
		
			float startThrottle = vehicle.throttleInput;
			float startTime = Time.time;
		
			// The loop ends only when throttle exactly equals the target. The Lerp reaches it once
			// its t clamps to 1, after throttleTransitionTime, 5 s by default.
			while (vehicle.throttleInput != targetThrottle) {
			
				vehicle.throttleInput = Mathf.Lerp(startThrottle, targetThrottle, Mathf.Min((Time.time - startTime) / throttleTransitionTime, 1));
				yield return new WaitForEndOfFrame ();
			}
		}
	}

}
