/*
 * Moves the AI truck's steering target between three lanes. While LevelManager is in ACTION, this
 * object follows the truck along z and counts down a random interval in Chronos timeline time.
 * When under timeToTurnOnSigns remains, it picks the next lane and starts the turn signals; at
 * zero it moves the goal x to that lane and draws a new interval. The object tagged truckAiTarget
 * eases toward the goal every frame, and the interval bounds and the easing divisor shrink over
 * time toward their extreme values.
 */
using UnityEngine;
using System.Collections;

public class TruckAiTarget : MonoBehaviour {

	/// <summary>
	/// Seconds left before the next lane switch, counted down in timeline time.
	/// </summary>
	public float currentTimeBetweenChangingLines;
	public float maxTimeBetweenChangingLines = 30.0f;
	public float minTimeBetweenChangingLines = 25.0f;
	public float maxExtremeTime = 10.0f;
	public float minExtremeTime = 5.0f;
	/// <summary>
	/// Divisor for shrinking the interval bounds: at 6, each bound drops by one second per six
	/// seconds, so the max goes from 30 to 10 in 120 s.
	/// </summary>
	public float timeDecreaseModifier = 6.0f;
	/// <summary>
	/// Set while the signs coroutine runs, so a lane is not picked again while the signs are still
	/// on.
	/// </summary>
	public bool signsTurnedOn;
	public float timeToTurnOnSigns = 3.0f;
	public float timeSignsWorkAfterTurnStarted = 2.0f;
	public int currentLine;
	public int numberOfLines = 3;
	public int defaultLine = 2;
	/// <summary>
	/// Used as a divisor in the per-frame Lerp: 5 moves the target 20% of the remaining gap each
	/// frame.
	/// </summary>
	public float transitionSpeed = 5.0f;
	public float transitionExtemeSpeed = 1.0f;
	public float line1X;
	public float line2X = 1.0f;
	public float line3X = 2.0f;
	/// <summary>
	/// At 45, transitionSpeed drops by one per 45 s, so it goes from 5 to 1 in about 180 s.
	/// </summary>
	public float transitionSpeedIncreaseModifier = 45.0f;

	Transform _transform;

	public Transform truckAi;
	public Transform target;
	public truckAiTurnSignsController signsController;

	public bool turnLeft;

	Vector3 targetFocusPosition;

	Chronos.Timeline timeline;

	// Use this for initialization
	void Start () {

		_transform = GetComponent<Transform> ();
		truckAi = GameObject.FindGameObjectWithTag ("truckAi").transform;
		target = GameObject.FindGameObjectWithTag ("truckAiTarget").transform;
		signsController = truckAi.GetComponent<truckAiTurnSignsController> ();

		timeline = GetComponent<Chronos.Timeline> ();

		currentLine = defaultLine;

		// The goal keeps the target's starting y and z; only its x is changed later.
		targetFocusPosition = target.localPosition;
		SetNewTimeBetweenChangingLines ();
		SetNewTargetPosition ();
	}
	
	// Update is called once per frame
	void Update () {

		if (!truckAi)
			return;

		if (LevelManager.instance.state != LevelManager.LevelState.ACTION)
			return;
		
		// Update position
		Vector3 myNewPosition = _transform.position;
		// This object copies only the truck's z and keeps its own x and y.
		myNewPosition.z = truckAi.position.z;
		_transform.position = myNewPosition;

		// Check if it is time to change the terget lane
		currentTimeBetweenChangingLines -= timeline.deltaTime;
		// We subtruct some time for the animation of turn signs
		if (currentTimeBetweenChangingLines < timeToTurnOnSigns && !signsTurnedOn) {
			// With the default 3 s lead, the lane is picked when under 3 s remain. signsTurnedOn
			// stays set for 5 s, which is 2 s past the switch, blocking another pick meanwhile.
			SelectNewLine ();
			StartCoroutine ("TurnOnSigns");
		}

		if (currentTimeBetweenChangingLines <= 0) {
			// The lane picked earlier takes effect here, after the signs have been on for about
			// timeToTurnOnSigns.
			SetNewTargetPosition ();
			SetNewTimeBetweenChangingLines ();
		}

		//Speed up the transition every time
		if (transitionSpeed > transitionExtemeSpeed) {
			// A lower transitionSpeed means a larger Lerp step below, so lane changes get sharper.
			transitionSpeed -= timeline.deltaTime / transitionSpeedIncreaseModifier;
		}

		// We increase the ai agression over time
		if (maxTimeBetweenChangingLines > maxExtremeTime) {
			maxTimeBetweenChangingLines -= timeline.deltaTime/timeDecreaseModifier;
		}
		if (minTimeBetweenChangingLines > minExtremeTime) {
			minTimeBetweenChangingLines -= timeline.deltaTime/timeDecreaseModifier;
		}

		// With transitionSpeed 5, the target covers 20% of the remaining gap each frame; as the
		// value falls toward 1, the step becomes a full jump to the goal.
		target.localPosition = Vector3.Lerp(target.localPosition, targetFocusPosition, 1/transitionSpeed);
	}

	void SetNewTimeBetweenChangingLines () {
		// A float Random.Range, so the interval lies between the current min and max bounds.
		currentTimeBetweenChangingLines = Random.Range (minTimeBetweenChangingLines, maxTimeBetweenChangingLines);
	}

	void SelectNewLine () {
		// The edge lanes always move inward; a middle lane moves up or down with even chance.
		// Moving to a higher-numbered lane sets turnLeft to false.
		if (currentLine == 1) {
			currentLine++;
			turnLeft = false;
		} else if (currentLine == numberOfLines) {
			currentLine--;
			turnLeft = true;
		} else {
			float turnProbability = Random.Range (0.0f, 1.0f);
			if (turnProbability > 0.5f) {
				currentLine++;
				turnLeft = false;
			} else {
				currentLine--;
				turnLeft = true;
			}
		}
	}

	void SetNewTargetPosition () {
		// Only lanes 1 to 3 have positions; any other value leaves the goal unchanged.
		switch (currentLine) {
			case 1: 
				targetFocusPosition.x = line1X;
				break;
			case 2: 
				targetFocusPosition.x = line2X;
				break;
			case 3: 
				targetFocusPosition.x = line3X;
				break;
		}
	}

	IEnumerator TurnOnSigns () {
		signsTurnedOn = true;
		if (turnLeft) {
			signsController.SwitchAllLeft (true);
		} else {
			signsController.SwitchAllRight (true);
		}
			
		// Waits in timeline time, 3 + 2 = 5 s by default.
		yield return timeline.WaitForSeconds (timeToTurnOnSigns + timeSignsWorkAfterTurnStarted);
		// turnLeft still matches the signs that were switched on, because SelectNewLine cannot run
		// while signsTurnedOn is true.
		if (turnLeft) {
			signsController.SwitchAllLeft (false);
		} else {
			signsController.SwitchAllRight (false);
		}
		signsTurnedOn = false;
	}
}
