// Stand-in for the FinalIK package's ragdoll utility: enabling the ragdoll hands the body to physics.
using UnityEngine;

namespace RootMotion.FinalIK
{
	public class RagdollUtility : MonoBehaviour
	{
		public void EnableRagdoll ()
		{
			GetComponent<Rigidbody> ().isKinematic = false;
			Debug.Log ("Ragdoll enabled on " + gameObject.name);
		}
	}
}
