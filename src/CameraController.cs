/*
 * Places the camera currentDistance behind its tagged target's facing direction at a fixed height,
 * each LateUpdate. StartCameraTransition runs a coroutine that raises currentDistance toward a
 * speed-based game-over distance, which the follow step reads every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{	
	public float distance = 10.0f;
	public float currentDistance;
	private float gameOverDistance = 20.0f;
	public float distanceTransitionTime = 6.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public bool followVelocity = true;
	public float velocityDamping = 5.0f;
	public float viewHeightRatio;

	public Transform target;
	private Transform m_transform;

	Vector3 m_smoothLastPos = Vector3.zero;
	Vector3 m_smoothVelocity = Vector3.zero;

	void OnEnable() 
	{
		m_transform = GetComponent<Transform>();
		target = GameObject.FindGameObjectWithTag ("cameraTarget").transform;
		currentDistance = distance;
	}
	
	void LateUpdate () 
	{
		DoSmoothFollow();
	}
	
	void DoSmoothFollow()
	{
		if(target == null)
			return;
		
		Vector3 currentVelocity = (target.position - m_smoothLastPos) / Time.deltaTime;
		m_smoothLastPos = target.position;
		currentVelocity.y = 0f;
		if(currentVelocity.magnitude > 0.1f)
			m_smoothVelocity = Vector3.Lerp(m_smoothVelocity, currentVelocity, velocityDamping * Time.deltaTime);

		m_transform.position = target.position;
		m_transform.position -= target.forward * currentDistance;
		
		Vector3 newCamPosition = m_transform.position;
		// Height replaces y outright, so the camera ignores the target's vertical motion.
		newCamPosition.y = height;

		m_transform.position = newCamPosition;		
	}

	public void StartCameraTransition ()
	{
		StartCoroutine ("CameraDistanceTransition");
	}

	IEnumerator CameraDistanceTransition ()
	{
		// Speed times 3.6 gives km/h, then divided by 3: at 30 m/s and distance 10, the target is
		// 10 + 36 = 46.
		gameOverDistance = distance + LevelManager.instance.playerTruckRb.velocity.magnitude*3.6f/3.0f;
		while (currentDistance < gameOverDistance) {
			// Dividing by timeScale keeps the transition length in real seconds even when time is
			// slowed.
			currentDistance += (gameOverDistance - distance) * Time.deltaTime / distanceTransitionTime / Time.timeScale;
			yield return new WaitForEndOfFrame ();
		}
	}
}
