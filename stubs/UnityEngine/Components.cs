// Stand-in for the Unity engine (not rebuilt): the components and assets the scripts use, and
// box-collider physics (velocity, touching boxes, raycasts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class Material : Object { }

	public class ScriptableObject : Object { }

	/// <summary>Remembers the triggers and bools set on it.</summary>
	public class Animator : Behaviour
	{
		public float speed = 1;
		public readonly List<string> triggers = new List<string> ();
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public void SetTrigger (string name)
		{
			triggers.Add (name);
			Debug.Log ("Animator " + gameObject.name + ": " + name);
		}

		public void SetBool (string name, bool value)
		{
			bools[name] = value;
			Debug.Log ("Animator " + gameObject.name + ": " + name + " = " + value);
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;

		public void PlayOneShot (AudioClip clip)
		{
			Debug.Log ("Sound " + gameObject.name + ": " + (clip ? clip.name : "none") + " at volume " + volume);
		}
	}

	public class Light : Behaviour
	{
		public Color color;
		public float intensity = 1;
	}

	public class Skybox : Behaviour
	{
		public Material material;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool interactable = true;
	}

	/// <summary>An orthographic view: the screen's centre (400, 300) looks along the camera's
	/// forward, 100 pixels to a unit.</summary>
	public class Camera : Behaviour
	{
		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag ("MainCamera");
				return go ? go.GetComponent<Camera> () : null;
			}
		}

		public Ray ScreenPointToRay (Vector3 position)
		{
			Vector3 origin = transform.position + transform.right * ((position.x - 400) / 100) + Vector3.up * ((position.y - 300) / 100);
			return new Ray (origin, transform.forward);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;

		/// <summary>A push over one physics step.</summary>
		public void AddForceAtPosition (Vector3 force, Vector3 position)
		{
			// Velocity changes by force times step, with no mass and no torque. Unity divides by
			// mass and adds spin from the off-centre position.
			velocity = velocity + force * Physics.step;
			Debug.Log ("Force " + force + " at " + position + " on " + gameObject.name);
		}
	}

	/// <summary>An axis-aligned box around the object's position.</summary>
	public class BoxCollider : Component
	{
		public Vector3 center;
		public Vector3 size = new Vector3 (1, 1, 1);

		/// <summary>
		/// Rotation and scale are ignored. Unity's box turns and scales with the transform.
		/// </summary>
		internal Vector3 Min { get { return transform.position + center - size / 2; } }
		internal Vector3 Max { get { return transform.position + center + size / 2; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Transform transform;
		public Rigidbody rigidbody;
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Transform transform;
		public ContactPoint[] contacts;
	}

	public static class Physics
	{
		internal const float step = 0.02f;
		internal static readonly HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)> ();

		/// <summary>Moves the bodies that physics drives, then sends OnCollisionEnter to both sides of
		/// each pair of boxes that starts to touch (one of them with a Rigidbody).</summary>
		internal static void Step (float dt)
		{
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody> ())
				if (!rb.isKinematic)
					rb.transform.position = rb.transform.position + rb.velocity * dt;
			BoxCollider[] boxes = Object.FindObjectsOfType<BoxCollider> ();
			for (int i = 0; i < boxes.Length; i++) {
				for (int j = i + 1; j < boxes.Length; j++) {
					BoxCollider a = boxes[i], b = boxes[j];
					if (a.GetComponent<Rigidbody> () == null && b.GetComponent<Rigidbody> () == null)
						continue;
					Vector3 lo = Max (a.Min, b.Min), hi = Min (a.Max, b.Max);
					bool touches = lo.x < hi.x && lo.y < hi.y && lo.z < hi.z;
					if (!touches) {
						touching.Remove ((a, b));
					} else if (touching.Add ((a, b))) {
						ContactPoint[] contact = { new ContactPoint { point = (lo + hi) / 2 } };
						Tell (a, b, contact);
						Tell (b, a, contact);
					}
				}
			}
		}

		static void Tell (BoxCollider self, BoxCollider other, ContactPoint[] contacts)
		{
			Collision col = new Collision { transform = other.transform, contacts = contacts };
			foreach (Component c in self.gameObject.components.ToArray ())
				if (c)
					Engine.Send (c, "OnCollisionEnter", col);
		}

		static Vector3 Max (Vector3 a, Vector3 b) { return new Vector3 (Math.Max (a.x, b.x), Math.Max (a.y, b.y), Math.Max (a.z, b.z)); }
		static Vector3 Min (Vector3 a, Vector3 b) { return new Vector3 (Math.Min (a.x, b.x), Math.Min (a.y, b.y), Math.Min (a.z, b.z)); }

		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance)
		{
			return Raycast (ray.origin, ray.direction, out hit, maxDistance);
		}

		/// <summary>The nearest box the ray enters; a box the ray starts inside is not hit.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit ();
			direction = direction.normalized;
			float best = maxDistance;
			bool found = false;
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider> ()) {
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				Vector3 lo = box.Min, hi = box.Max;
				if (!Slab (origin.x, direction.x, lo.x, hi.x, ref near, ref far)
				    || !Slab (origin.y, direction.y, lo.y, hi.y, ref near, ref far)
				    || !Slab (origin.z, direction.z, lo.z, hi.z, ref near, ref far))
					continue;
				if (near < 0 || near > far || near > best)
					continue;
				best = near;
				found = true;
				hit = new RaycastHit { point = origin + direction * near, transform = box.transform, rigidbody = box.GetComponent<Rigidbody> () };
			}
			return found;
		}

		static bool Slab (float o, float d, float lo, float hi, ref float near, ref float far)
		{
			if (Math.Abs (d) < 1e-8f)
				return o >= lo && o <= hi;
			float t1 = (lo - o) / d, t2 = (hi - o) / d;
			near = Math.Max (near, Math.Min (t1, t2));
			far = Math.Min (far, Math.Max (t1, t2));
			return true;
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public float fillAmount = 1;
		public Sprite sprite;
		public Color color = new Color (1, 1, 1);
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Slider : Behaviour
	{
		public float value;
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerSnapshot : Object
	{
		public void TransitionTo (float timeToReach)
		{
			Debug.Log ("Mixer: " + name + " over " + timeToReach + " s");
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene () { return new Scene { buildIndex = Engine.activeScene }; }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadScene (int sceneBuildIndex) { Engine.RequestScene (sceneBuildIndex); }
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent (string customEventName, IDictionary<string, object> eventData = null)
		{
			string data = "";
			if (eventData != null)
				foreach (KeyValuePair<string, object> kv in eventData)
					data += " " + kv.Key + "=" + kv.Value;
			Debug.Log ("Analytics: " + customEventName + data);
		}
	}
}

namespace UnityEngine.Advertisements
{
	/// <summary>Only so the using resolves: no ads are shown.</summary>
	public static class Advertisement { }
}
