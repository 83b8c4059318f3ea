using UnityEngine;

public class TimeScaleIndependentAnimatorSpeed : MonoBehaviour
{
	float updateRate = 0.05f;

	private Animator anim;

	void Start()
	{
	anim = GetComponent<Animator>();
	}


	void Update()
	{
	// Inverse cancels game time scaling: timeScale 0.5 gives speed 2. A time scale of zero
	// keeps the last speed.
	if (Time.timeScale > 0) {
		anim.speed = 1 / Time.timeScale;
	}
	}
}
