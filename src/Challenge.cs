using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;

/// <summary>
/// Keeps one random challenge active across sessions. Its goals live in ObscuredPrefs and grow
/// after each completion.
/// </summary>
public class Challenge : MonoBehaviour {

	public Animator challengeLabels;
	public CanvasGroup progressBarCanvasGroup;
	public Slider progressBarSlider;
	public Text challengeHeader;
	public Text challengeDescription;

	float checkInterval = 0.25f;
	public float progressBarAppearanceTime = 0.5f;

	public int lastChallengeIndex1 = -1; //this setting will avoid repeating 2 challenges in a row
	public int lastChallengeIndex2 = -1;
	public int currentChallengeIndex = -1;
	/// <summary>
	/// Goal and progress are obscured in memory so they match the tamper-protected values they are
	/// compared with.
	/// </summary>
	ObscuredFloat currentGoal = 0.0f;
	ObscuredFloat currentProgress = 0.0f;

	ObscuredInt hasActiveChallenge = 0;
	ObscuredFloat distanceGoal = 150.0f;
	ObscuredFloat speedGoal = 25.0f;
	ObscuredFloat splitTimeGoal = 8.0f;
	ObscuredFloat epicSplitTimeGoal = 6.0f;
	ObscuredFloat splitTimeAtSpeedGoalTime = 5.0f;
	ObscuredFloat splitTimeAtSpeedGoalSpeed = 20.0f;
	ObscuredFloat epicSplitTimeAtSpeedGoalTime = 3.0f;
	ObscuredFloat epicSplitTimeAtSpeedGoalSpeed = 15.0f;
	ObscuredFloat splitDistanceGoal = 20.0f;
	ObscuredFloat epicSplitDistanceGoal = 10.0f;
	ObscuredFloat scoreGoal = 500.0f;

	/// <summary>
	/// Goal multipliers applied on completion. For example, distance grows 150 -&gt; 180 -&gt; 216.
	/// </summary>
	ObscuredFloat distanceGoalMul = 1.2f;
	ObscuredFloat speedGoalMul = 1.1f;
	ObscuredFloat splitTimeGoalMul = 1.25f;
	ObscuredFloat epicSplitTimeGoalMul = 1.25f;
	ObscuredFloat splitTimeAtSpeedGoalTimeMul = 1.2f;
	ObscuredFloat splitTimeAtSpeedGoalSpeedMul = 1.1f;
	ObscuredFloat epicSplitTimeAtSpeedGoalTimeMul = 1.2f;
	ObscuredFloat epicSplitTimeAtSpeedGoalSpeedMul = 1.1f;
	ObscuredFloat splitDistanceGoalMul = 1.25f;
	ObscuredFloat epicSplitDistanceGoalMul = 1.25f;
	ObscuredFloat scoreGoalMul = 1.25f;

	void Start () {
		// Saved prefs must load first so an unfinished challenge and its grown goals are restored
		// before deciding whether to pick a new one.
		GetAllPrefs ();
		if (hasActiveChallenge == 0) { //we don't have an active challenge
			challengeHeader.text = Language.Get("CHALLENGE_NEW"); //set label to "New Challenge"
			SelectNewChallenge ();
		} else { //we have an active challenge (the one we started the game with)
			challengeHeader.text = Language.Get("CHALLENGE_CURRENT"); //set label to "Challenge"
		}
		// Progress restarts at zero each session; only the challenge and its goal carry over.
		currentProgress = 0.0f; //set progress bar to 0 and hide it
		progressBarCanvasGroup.alpha = 0.0f;
		SetCurrentGoal (); //set goal behind the progress bar
		SelectChallengeDescription (); //set challenge text description
		StartCoroutine ("ShowChallengeLabel");
		StartCoroutine ("TrackChallenge");
	} 

	IEnumerator ShowChallengeLabel() {
		yield return new WaitForEndOfFrame ();
		// Waits for the scene fade so the label pops in once the screen is visible.
		yield return new WaitForSeconds (LevelManager.instance.fadeTime);
		challengeLabels.SetTrigger ("NewChallenge"); //show label with "pop_in"
	}

	IEnumerator TrackChallenge() { //track current challenge all the time to detect when it is completed
		yield return new WaitForEndOfFrame ();
		while (hasActiveChallenge == 1) { //while "hasActiveChallenge" is true
			TrackProgress (); //tracking value of different properties such as "scoreSessionCurrent" or "topSpeedSession"
			yield return new WaitForSeconds (checkInterval);
		}
	}

	void SelectNewChallenge() {
		hasActiveChallenge = 1; //set our bool to "true" for an active challenge
		// The int overload of Random.Range excludes the max, giving 0 to 8, one value per case
		// below.
		currentChallengeIndex = Random.Range (0, 9);//select a random number from 0 to 8 (max. value excluded)
		//we are going to use this challenge number to switch through the different goals (or types of challenges)
		while (currentChallengeIndex == lastChallengeIndex1 || currentChallengeIndex == lastChallengeIndex2) { //if current index is equal to one of the last ones, do another round
			currentChallengeIndex = Random.Range (0, 9);
		}
		Debug.Log ("New challenge index is " + currentChallengeIndex);
		SetAllPrefs (); //save changes on device
	}

	void TrackProgress() {
		switch (currentChallengeIndex) {
		case 0: 
			TrackDistance ();
			break;
		case 1:
			TrackSpeed ();
			break;
		case 2:
			TrackSplitTime ();
			break;
		case 3:
			TrackEpicSplitTime ();
			break;
		case 4:
			TrackSplitTimeAtSpeed ();
			break;
		case 5:
			TrackEpicSplitTimeAtSpeed ();
			break;
		case 6:
			TrackSplitDistance ();
			break;
		case 7:
			TrackEpicSplitDistance ();
			break;
		case 8:
			TrackScore ();
			break;
		}
		// CompleteCheck runs first. On completion progress is reset to 0, so ProgressBarCheck then
		// keeps the bar hidden.
		CompleteCheck (); //will check if current progress is equal or greater than our goal
		ProgressBarCheck (); //checks if we are at zero progress at the moment, or if we have increased then we reveal progress bar
	} 

	void TrackScore() {
		currentProgress = GameManager.instance.ScoreSessionCurrent;
	}
	void TrackSpeed() {
		currentProgress = GameManager.instance.TopSpeedSession;
	}
	void TrackDistance() {
		currentProgress = GameManager.instance.DistanceTraveledSessionCurrent;
	}
	void TrackSplitTime() {
		currentProgress = GameManager.instance.SplitTimeAttemptCurrent;
	}
	void TrackSplitDistance() {
		currentProgress = GameManager.instance.SplitDistanceAttemptCurrent;
	}
	void TrackEpicSplitTime() {
		currentProgress = GameManager.instance.EpicSplitTimeAttemptCurrent;
	}
	void TrackEpicSplitDistance() {
		currentProgress = GameManager.instance.EpicSplitDistanceAttemptCurrent;
	}
	void TrackSplitTimeAtSpeed() {
		currentProgress = GameManager.instance.SplitTimeAtSpeedAttempt;
	}
	void TrackEpicSplitTimeAtSpeed() {
		currentProgress = GameManager.instance.EpicSplitTimeAtSpeedAttempt;
	}

	void CompleteCheck() {
		if (currentProgress >= currentGoal) //if current progress is bigger or equal than our current goal
			CompleteCurrentChallenge();
	}

	void ProgressBarCheck() {
		// Exact comparison works because progress is set from the literal 0 on reset.
		if (currentProgress == 0.0f) {
			StopCoroutine ("ShowProgressBar");
			progressBarCanvasGroup.alpha = 0.0f; //if progress is zero, hide progress bar
		} else if (progressBarCanvasGroup.alpha == 0.0f) { 
			StartCoroutine ("ShowProgressBar"); //fade in progress bar
		}
	}

	IEnumerator ShowProgressBar() {
		while (progressBarCanvasGroup.alpha < 1.0f) {
			// With an appearance time of 0.5s, alpha rises by 2 per second and reaches 1 after
			// about half a second.
			progressBarCanvasGroup.alpha += Time.deltaTime / progressBarAppearanceTime;
			yield return new WaitForEndOfFrame ();
		}
	}

	void FillProgressBar() {
		// The fill is capped at 1 so progress past the goal shows a full bar.
		float progressValue = Mathf.Min (currentProgress / currentGoal, 1.0f);
		// The lerp factor deltaTime / 0.25 moves the slider toward the target over roughly one
		// check interval.
		progressBarSlider.value = Mathf.Lerp (progressBarSlider.value, progressValue, Time.deltaTime / checkInterval);
	}

	void CompleteCurrentChallenge() {
		challengeLabels.SetTrigger ("ChallengeCompleted"); //fade out and pop_in
		switch (currentChallengeIndex) {
		case 0:
			distanceGoal = distanceGoal * distanceGoalMul;
			break;
		case 1:
			// Speed goals are rounded up to whole m/s. For example, 25 * 1.1 = 27.5 becomes 28.
			speedGoal = Mathf.Ceil (speedGoal * speedGoalMul);
			break;
		case 2:
			splitTimeGoal = splitTimeGoal * splitTimeGoalMul;
			break;
		case 3:
			epicSplitTimeGoal = epicSplitTimeGoal * epicSplitTimeGoalMul;
			break;
		case 4:
			splitTimeAtSpeedGoalTime = splitTimeAtSpeedGoalTime * splitTimeAtSpeedGoalTimeMul;
			// For split-at-speed, the time goal grows and the speed threshold is rounded up. For
			// example, 20 * 1.1 = 22.
			splitTimeAtSpeedGoalSpeed = Mathf.Ceil (splitTimeAtSpeedGoalSpeed * splitTimeAtSpeedGoalSpeedMul);
			break;
		case 5:
			epicSplitTimeAtSpeedGoalTime = epicSplitTimeAtSpeedGoalTime * epicSplitTimeAtSpeedGoalTimeMul;
			epicSplitTimeAtSpeedGoalSpeed = Mathf.Ceil (epicSplitTimeAtSpeedGoalSpeed * epicSplitTimeAtSpeedGoalSpeedMul);
			break;
		case 6:
			splitDistanceGoal = splitDistanceGoal * splitDistanceGoalMul;
			break;
		case 7:
			epicSplitDistanceGoal = epicSplitDistanceGoal * epicSplitDistanceGoalMul;
			break;
		case 8:
			scoreGoal = scoreGoal * scoreGoalMul;
			break;
		}
		// Shift the history so the next pick avoids the two most recent challenges.
		lastChallengeIndex2 = lastChallengeIndex1;
		lastChallengeIndex1 = currentChallengeIndex;
		// -1 matches no case, so tracking, goal and description do nothing until a new challenge
		// is picked.
		currentChallengeIndex = -1;
		currentProgress = 0.0f;
		hasActiveChallenge = 0;
		GameManager.instance.CompletedChallenges++;
		GameManager.instance.hasCompletedChallenge = true;
		SetAllPrefs (); //save changes on device
		progressBarCanvasGroup.alpha = 0.0f; //hide progress bar
		Debug.Log ("Current challenge completed!");
	} 

	/// <summary>
	/// f0 shows whole numbers and f1 shows one decimal. For example, 9.765 appears as "10" or
	/// "9.8".
	/// </summary>
	void SelectChallengeDescription() {
		switch (currentChallengeIndex) {
		case 0:
			challengeDescription.text = string.Format(Language.Get("CHALLENGE_DISTANCE"), distanceGoal.ToString("f0")); //Travel "x"m
			break;
		case 1:
			challengeDescription.text = string.Format(Language.Get("CHALLENGE_SPEED"),speedGoal.ToString("f0")); //Go "x"m/s
			break;
		case 2:
			challengeDescription.text = string.Format(Language.Get("CHALLENGE_SPLIT_TIME"),splitTimeGoal.ToString("f1")); //Split time "x"s
			break;
		case 3:
			challengeDescription.text = string.Format(Language.Get("CHALLENGE_EPIC_SPLIT_TIME"),epicSplitTimeGoal.ToString("f1")); //Split time "x"s
			break;
		case 4:
			challengeDescription.text = string.Format(Language.Get("CHALLENGE_SPLIT_SPEED"),splitTimeAtSpeedGoalTime.ToString("f1"), splitTimeAtSpeedGoalSpeed.ToString("f0")); //Split time "x"s at "x"m/s
			break;
		case 5:
			challengeDescription.text = string.Format(Language.Get("CHALLENGE_EPIC_SPLIT_SPEED"),epicSplitTimeAtSpeedGoalTime.ToString("f1"), epicSplitTimeAtSpeedGoalSpeed.ToString("f0")); //Split time "x"s at "x"m/s
			break;
		case 6:
			challengeDescription.text = string.Format(Language.Get("CHALLENGE_SPLIT_DISTANCE"),splitDistanceGoal.ToString("f0")); //Split for "x"m
			break;
		case 7:
			challengeDescription.text = string.Format(Language.Get("CHALENGE_EPIC_SPLIT_DISTANCE"),epicSplitDistanceGoal.ToString("f0")); //Split for "x"m
			break;
		case 8:
			challengeDescription.text = string.Format(Language.Get("CHALLENGE_SCORE"),scoreGoal.ToString("f0")); //Score "x"
			break;
		}
	}//f0 is reducing the amount of decimals in a string so we can see them instead of something like: 34.265475464557575f



	/// <summary>
	/// An index of -1 leaves the goal unchanged. For cases 4 and 5 the goal is the time, and the
	/// speed threshold is handed to LevelManager.
	/// </summary>
	void SetCurrentGoal() {
		switch (currentChallengeIndex) {
		case 0:
			currentGoal = distanceGoal;
			break;
		case 1:
			currentGoal = speedGoal;
			break;
		case 2:
			currentGoal = splitTimeGoal;
			break;
		case 3:
			currentGoal = epicSplitTimeGoal;
			break;
		case 4:
			currentGoal = splitTimeAtSpeedGoalTime;
			LevelManager.instance.SplitChallengeSpeed = splitTimeAtSpeedGoalSpeed;
			break;
		case 5:
			currentGoal = epicSplitTimeAtSpeedGoalTime;
			LevelManager.instance.EpicSplitChallengeSpeed = epicSplitTimeAtSpeedGoalSpeed;
			break;
		case 6:
			currentGoal = splitDistanceGoal;
			break;
		case 7:
			currentGoal = epicSplitDistanceGoal;
			break;
		case 8:
			currentGoal = scoreGoal;
			break;
		}
	}

	/// <summary>
	/// Every field is written together so the saved challenge, history and goals stay consistent
	/// with each other.
	/// </summary>
	void SetAllPrefs() {
		ObscuredPrefs.SetInt ("hasActiveChallenge", hasActiveChallenge);
		ObscuredPrefs.SetInt ("currentChallengeIndex", currentChallengeIndex);
		ObscuredPrefs.SetInt ("lastChallengeIndex1", lastChallengeIndex1);
		ObscuredPrefs.SetInt ("lastChallengeIndex2", lastChallengeIndex2);
		ObscuredPrefs.SetFloat ("distanceGoal", distanceGoal);
		ObscuredPrefs.SetFloat ("speedGoal", speedGoal);
		ObscuredPrefs.SetFloat ("splitTimeGoal", splitTimeGoal);
		ObscuredPrefs.SetFloat ("epicSplitTimeGoal", epicSplitTimeGoal);
		ObscuredPrefs.SetFloat ("splitTimeAtSpeedGoalTime", splitTimeAtSpeedGoalTime);
		ObscuredPrefs.SetFloat ("splitTimeAtSpeedGoalSpeed", splitTimeAtSpeedGoalSpeed);
		ObscuredPrefs.SetFloat ("epicSplitTimeAtSpeedGoalTime", epicSplitTimeAtSpeedGoalTime);
		ObscuredPrefs.SetFloat ("epicSplitTimeAtSpeedGoalSpeed", epicSplitTimeAtSpeedGoalSpeed);
		ObscuredPrefs.SetFloat ("splitDistanceGoal", splitDistanceGoal);
		ObscuredPrefs.SetFloat ("epicSplitDistanceGoal", epicSplitDistanceGoal);
		ObscuredPrefs.SetFloat ("scoreGoal", scoreGoal);
	}

	/// <summary>
	/// Missing keys keep the field defaults above, which gives a first run a new challenge with the
	/// base goals.
	/// </summary>
	void GetAllPrefs() {
		if (ObscuredPrefs.HasKey ("hasActiveChallenge")) { //load saved prefs
			hasActiveChallenge = ObscuredPrefs.GetInt ("hasActiveChallenge");
		}
		if (ObscuredPrefs.HasKey ("currentChallengeIndex")) { 
			currentChallengeIndex = ObscuredPrefs.GetInt ("currentChallengeIndex");
		}
		if (ObscuredPrefs.HasKey ("lastChallengeIndex1")) {
			lastChallengeIndex1 = ObscuredPrefs.GetInt ("lastChallengeIndex1");
		}
		if (ObscuredPrefs.HasKey ("lastChallengeIndex2")) {
			lastChallengeIndex2 = ObscuredPrefs.GetInt ("lastChallengeIndex2");
		}
		if (ObscuredPrefs.HasKey ("distanceGoal")) { 
			distanceGoal = ObscuredPrefs.GetFloat ("distanceGoal");
		}
		if (ObscuredPrefs.HasKey ("speedGoal")) {
			speedGoal = ObscuredPrefs.GetFloat ("speedGoal");
		}
		if (ObscuredPrefs.HasKey ("splitTimeGoal")) {
			splitTimeGoal = ObscuredPrefs.GetFloat ("splitTimeGoal");
		}
		if (ObscuredPrefs.HasKey ("epicSplitTimeGoal")) {
			epicSplitTimeGoal = ObscuredPrefs.GetFloat ("epicSplitTimeGoal");
		}
		if (ObscuredPrefs.HasKey ("splitTimeAtSpeedGoalTime")) {
			splitTimeAtSpeedGoalTime = ObscuredPrefs.GetFloat ("splitTimeAtSpeedGoalTime");
		}
		if (ObscuredPrefs.HasKey ("splitTimeAtSpeedGoalSpeed")) {
			splitTimeAtSpeedGoalSpeed = ObscuredPrefs.GetFloat ("splitTimeAtSpeedGoalSpeed");
		}
		if (ObscuredPrefs.HasKey ("epicSplitTimeAtSpeedGoalTime")) {
			epicSplitTimeAtSpeedGoalTime = ObscuredPrefs.GetFloat ("epicSplitTimeAtSpeedGoalTime");
		}
		if (ObscuredPrefs.HasKey ("epicSplitTimeAtSpeedGoalSpeed")) {
			epicSplitTimeAtSpeedGoalSpeed = ObscuredPrefs.GetFloat ("epicSplitTimeAtSpeedGoalSpeed");
		}
		if (ObscuredPrefs.HasKey ("splitDistanceGoal")) {
			splitDistanceGoal = ObscuredPrefs.GetFloat ("splitDistanceGoal");
		}
		if (ObscuredPrefs.HasKey ("epicSplitDistanceGoal")) {
			epicSplitDistanceGoal = ObscuredPrefs.GetFloat ("epicSplitDistanceGoal");
		}
		if (ObscuredPrefs.HasKey ("scoreGoal")) {
			scoreGoal = ObscuredPrefs.GetFloat ("scoreGoal");
		}
	}

	void Update () {
		FillProgressBar ();
		// Keyboard shortcuts: Space picks a new challenge, C completes the current one (in the
		// editor and development builds only).
		if (Input.GetKeyDown (KeyCode.Space)) {
			SelectNewChallenge ();
			SetCurrentGoal ();
			SelectChallengeDescription ();
			StopCoroutine ("TrackChallenge");
			StartCoroutine ("TrackChallenge");
		}
		if (Debug.isDebugBuild && Input.GetKeyDown (KeyCode.C)) {
			CompleteCurrentChallenge ();
		}
	}
}
