using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// One in each run scene. Drives the run from the fade-in through the tutorial or the countdown,
/// the split and game over to the result screen, and grows GameManager's figures. Nothing of the
/// run moves or grows while the "Gameplay" clock is paused.
/// </summary>
[RequireComponent(typeof(Chronos.Timeline))]
public class LevelManager : MonoBehaviour {

	public static LevelManager instance;

	// The first value is the scene's fade-in, before anything starts.
	public enum LevelState { FADE_IN, TUTORIAL_INTRODUCTION, TUTORIAL_THROTTLE, TUTORIAL_CONCLUSION, COUNTDOWN, ACTION, GAME_OVER, SLOMO, FADE_OUT, WAIT_FOR_NEXT_SCENE }
	public enum GameOverReason { TRUCKS_COLLIDED, SPLIT_TOO_WIDE }

	public LevelState state;
	public GameOverReason gameOverReason;
	public float fadeTime = 1.0f;
	public float countdownTime = 3.0f;
	// Slow motion after game over lasts slomoTime real seconds
	public float slomoTime = 2.0f;
	public float slomoTimeScale = 0.25f;

	public Rigidbody playerTruckRb;
	public Transform Character;
	public DangerGlow dangerGlow;
	public SimpleLevelLoader levelLoader;

	// Distances between the feet, in metres: split and epic split start at their widths, and the
	// run ends past the maximum.
	public float SplitDistance = 1.2f;
	public float EpicSplitDistance = 1.5f;
	public float MaxSplitDistance = 1.8f;
	public float CurrentSplitDistance;
	// Speeds, in m/s, at or above which the at-speed times grow
	public float SplitChallengeSpeed;
	public float EpicSplitChallengeSpeed;

	Transform leftAnchor;
	Transform rightAnchor;
	Chronos.Timeline timeline;
	float score;
	int musicStep;
	bool inEpicSplit;

	void Awake () {
		instance = this;
	}

	void Start () {
		GameManager.instance.ResetSession ();
		leftAnchor = GameObject.FindGameObjectWithTag ("leftAnchor").transform;
		rightAnchor = GameObject.FindGameObjectWithTag ("rightAnchor").transform;
		timeline = GetComponent<Chronos.Timeline> ();
		StartCoroutine ("StartRun");
	}

	// The slow motion ends with the scene, also when it is left before GameOver sets time back.
	void OnDestroy () {
		Time.timeScale = 1.0f;
	}

	IEnumerator StartRun () {
		yield return new WaitForSeconds (fadeTime);
		VehicleInputSlider playerInput = playerTruckRb.GetComponent<VehicleInputSlider> ();
		if (SceneManager.GetActiveScene ().buildIndex == 2 && GameManager.instance.tutorialCompleted == 0) {
			// FinishTutorialIntroduction moves on to the throttle step
			state = LevelState.TUTORIAL_INTRODUCTION;
			while (state == LevelState.TUTORIAL_INTRODUCTION)
				yield return null;
			playerInput.ReleaseHandBreak ();
			while (playerTruckRb.velocity.magnitude < 0.1f)
				yield return null;
			// FinishTutorialConclusion starts the action
			state = LevelState.TUTORIAL_CONCLUSION;
		} else {
			state = LevelState.COUNTDOWN;
			yield return timeline.WaitForSeconds (countdownTime);
			playerInput.ReleaseHandBreak ();
			state = LevelState.ACTION;
		}
	}

	void Update () {
		if (state == LevelState.ACTION && timeline.deltaTime > 0)
			UpdateSplit (timeline.deltaTime);

		// Game over is set here for a split too wide and by TruckCollisionDetector for a collision;
		// either way it is handled once.
		if (state == LevelState.GAME_OVER) {
			state = LevelState.SLOMO;
			StartCoroutine ("GameOver");
		}
	}

	void UpdateSplit (float deltaTime) {
		GameManager gm = GameManager.instance;
		CurrentSplitDistance = Vector3.Distance (leftAnchor.position, rightAnchor.position);
		float speed = playerTruckRb.velocity.magnitude;
		float distance = speed * deltaTime;
		gm.DistanceTraveledSessionCurrent += distance;
		gm.TopSpeedSession = Mathf.Max (gm.TopSpeedSession, speed);

		// A point a metre in split, and one more a metre in epic split
		if (CurrentSplitDistance >= SplitDistance) {
			gm.SplitDistanceSessionCurrent += distance;
			gm.SplitTimeAttemptCurrent += deltaTime;
			gm.SplitDistanceAttemptCurrent += distance;
			if (speed >= SplitChallengeSpeed)
				gm.SplitTimeAtSpeedAttempt += deltaTime;
			score += distance;
		} else {
			EndSplitAttempt ();
		}
		bool epic = CurrentSplitDistance >= EpicSplitDistance;
		if (epic) {
			gm.EpicSplitDistanceSessionCurrent += distance;
			gm.EpicSplitTimeAttemptCurrent += deltaTime;
			gm.EpicSplitDistanceAttemptCurrent += distance;
			if (speed >= EpicSplitChallengeSpeed)
				gm.EpicSplitTimeAtSpeedAttempt += deltaTime;
			score += distance;
		} else {
			EndEpicSplitAttempt ();
		}
		if (epic != inEpicSplit) {
			inEpicSplit = epic;
			dangerGlow.TriggerGlow (epic);
		}

		gm.ScoreSessionCurrent = Mathf.FloorToInt (score);
		int step = 0;
		if (gm.ScoreSessionCurrent > gm.goodScore)
			step = 1;
		if (gm.ScoreSessionCurrent > gm.greatScore)
			step = 2;
		if (gm.ScoreSessionCurrent > gm.amazingScore)
			step = 3;
		if (gm.ScoreSessionCurrent > gm.epicScore)
			step = 4;
		if (step > musicStep) {
			musicStep = step;
			AudioManager.instance.TransitionToSnapshot (step);
		}

		if (CurrentSplitDistance > MaxSplitDistance) {
			PlayServicesManager.instance.ReportAchievement (PlayServicesManager.instance.achievementFailSplit);
			gameOverReason = GameOverReason.SPLIT_TOO_WIDE;
			state = LevelState.GAME_OVER;
		}
	}

	// An attempt ends with its stretch: its best is kept, then its figures drop to zero.
	void EndSplitAttempt () {
		GameManager gm = GameManager.instance;
		gm.SplitDistanceAttemptBest = Mathf.Max (gm.SplitDistanceAttemptBest, gm.SplitDistanceAttemptCurrent);
		gm.SplitTimeAttemptCurrent = 0;
		gm.SplitDistanceAttemptCurrent = 0;
		gm.SplitTimeAtSpeedAttempt = 0;
	}

	void EndEpicSplitAttempt () {
		GameManager gm = GameManager.instance;
		gm.EpicSplitDistanceAttemptBest = Mathf.Max (gm.EpicSplitDistanceAttemptBest, gm.EpicSplitDistanceAttemptCurrent);
		gm.EpicSplitTimeAttemptCurrent = 0;
		gm.EpicSplitDistanceAttemptCurrent = 0;
		gm.EpicSplitTimeAtSpeedAttempt = 0;
	}

	IEnumerator GameOver () {
		GameManager gm = GameManager.instance;
		if (gm.ScoreSessionCurrent > gm.ScoreSessionBest)
			gm.ScoreSessionBest = gm.ScoreSessionCurrent;
		gm.TopSpeedBest = Mathf.Max (gm.TopSpeedBest, gm.TopSpeedSession);
		gm.DistanceTraveledSessionBest = Mathf.Max (gm.DistanceTraveledSessionBest, gm.DistanceTraveledSessionCurrent);
		gm.SplitDistanceSessionBest = Mathf.Max (gm.SplitDistanceSessionBest, gm.SplitDistanceSessionCurrent);
		gm.EpicSplitDistanceSessionBest = Mathf.Max (gm.EpicSplitDistanceSessionBest, gm.EpicSplitDistanceSessionCurrent);
		gm.SplitDistanceAttemptBest = Mathf.Max (gm.SplitDistanceAttemptBest, gm.SplitDistanceAttemptCurrent);
		gm.EpicSplitDistanceAttemptBest = Mathf.Max (gm.EpicSplitDistanceAttemptBest, gm.EpicSplitDistanceAttemptCurrent);
		gm.DistanceTraveledTotal += gm.DistanceTraveledSessionCurrent;
		gm.SplitDistanceTotal += gm.SplitDistanceSessionCurrent;
		gm.EpicSplitDistanceTotal += gm.EpicSplitDistanceSessionCurrent;
		gm.SetAllPrefs ();

		AudioManager.instance.GameOver ();
		Camera.main.GetComponent<CameraController> ().StartCameraTransition ();
		// WaitForSeconds runs on scaled time, so real seconds are scaled down with it.
		Time.timeScale = slomoTimeScale;
		yield return new WaitForSeconds (slomoTime * slomoTimeScale);
		state = LevelState.FADE_OUT;
		yield return new WaitForSeconds (fadeTime * slomoTimeScale);
		Time.timeScale = 1.0f;
		PlayServicesManager.instance.RateDialogPopUp ();
		state = LevelState.WAIT_FOR_NEXT_SCENE;
		levelLoader.LoadLevel (3);
	}
}
