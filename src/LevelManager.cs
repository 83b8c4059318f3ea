using UnityEngine;

/// <summary>
/// One in each run scene. Holds the run's state and the split the other scripts read.
/// </summary>
public class LevelManager : MonoBehaviour {

	public static LevelManager instance;

	// The first value is the scene's fade-in, before anything starts.
	public enum LevelState { FADE_IN, TUTORIAL_INTRODUCTION, TUTORIAL_THROTTLE, TUTORIAL_CONCLUSION, COUNTDOWN, ACTION, GAME_OVER, SLOMO, FADE_OUT, WAIT_FOR_NEXT_SCENE }
	public enum GameOverReason { TRUCKS_COLLIDED, SPLIT_TOO_WIDE }

	public LevelState state;
	public GameOverReason gameOverReason;
	public float fadeTime = 1.0f;

	public Rigidbody playerTruckRb;
	public Transform Character;

	// Distance between the feet, in metres
	public float MaxSplitDistance = 1.8f;
	public float CurrentSplitDistance;
	// Speeds, in m/s, the at-speed challenges ask for
	public float SplitChallengeSpeed;
	public float EpicSplitChallengeSpeed;

	void Awake () {
		instance = this;
	}
}
