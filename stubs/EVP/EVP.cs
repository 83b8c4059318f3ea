// Stand-in for the EVP vehicle physics package (not rebuilt): a plain motion on the truck's
// Timeline time. Throttle pulls the speed toward its share of the top speed, brake and handbrake
// slow down, steer turns; the Rigidbody's velocity carries the truck.
using UnityEngine;

namespace EVP
{
	public class VehicleController : MonoBehaviour
	{
		public float steerInput;
		public float throttleInput;
		public float brakeInput;
		public float handbrakeInput;
		public float maxSteerAngle = 30;
		public float topSpeed = 50;
		public float acceleration = 0.2f;
		public float brakeDeceleration = 10;
		public float wheelBase = 4;
		public float speed;

		Rigidbody rb;
		Chronos.Timeline timeline;

		void Awake ()
		{
			rb = GetComponent<Rigidbody> ();
			timeline = GetComponent<Chronos.Timeline> ();
		}

		void FixedUpdate ()
		{
			float dt = timeline.deltaTime;
			float slowing = (Mathf.Clamp01 (brakeInput) + Mathf.Clamp01 (handbrakeInput)) * brakeDeceleration;
			speed += (Mathf.Clamp01 (throttleInput) * topSpeed - speed) * acceleration * dt - slowing * dt;
			speed = Mathf.Max (speed, 0);
			float steer = Mathf.Clamp (steerInput, -1, 1) * maxSteerAngle * Mathf.Deg2Rad;
			Vector3 angles = transform.eulerAngles;
			angles.y += speed / wheelBase * (float)System.Math.Tan (steer) * dt * Mathf.Rad2Deg;
			transform.eulerAngles = angles;
			rb.velocity = dt > 0 ? transform.forward * speed : Vector3.zero;
		}
	}

	public class VehicleAudio : MonoBehaviour
	{
		/// <summary>0 at rest, 1 at the top speed.</summary>
		public float engineRatio {
			get {
				VehicleController vehicle = GetComponent<VehicleController> ();
				return Mathf.Clamp01 (vehicle.speed / vehicle.topSpeed);
			}
		}
	}
}
