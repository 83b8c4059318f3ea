/*
 * Holds the game's figures in one object that outlives scene loads. The first copy to wake becomes
 * instance and loads the saved values, and later copies destroy themselves. LevelManager zeroes
 * the run and attempt figures with ResetSession at each run's start and grows them every frame. At
 * game over it folds them into the bests and totals, then SetAllPrefs writes those out. Only the
 * bests, totals, tutorialCompleted and CompletedChallenges are saved and loaded; lastLoadedScene
 * and the run figures live only in memory.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Singleton that survives scene loads. Holds this run's figures, the current attempt's figures and
/// the records kept across launches. Speeds are in m/s, distances in metres.
/// </summary>
public class GameManager : MonoBehaviour {

	public static GameManager instance;

	/// <summary>
	/// 0 means the tutorial is not done, and LevelManager then runs it in scene 2.
	/// </summary>
	public int tutorialCompleted = 0;
	/// <summary>
	/// SimpleLevelLoader sets this to the build index of the scene being left.
	/// </summary>
	public int lastLoadedScene;
	public bool hasCompletedChallenge; //this run
	public int CompletedChallenges; //all time

	// Scores that pick the result word and step up the music
	public int goodScore = 500;
	/// <summary>
	/// The comparisons are strict: a score of 501 passes goodScore = 500, but 500 does not.
	/// </summary>
	public int greatScore = 1000;
	public int amazingScore = 2000;
	public int epicScore = 4000;
	// The AI truck copies the player's pedals up to this distance
	public float catchUpDistance = 100.0f;

	// This run
	public int ScoreSessionCurrent;
	/// <summary>
	/// The highest speed this run, raised each frame to the current speed when that is larger.
	/// </summary>
	public float TopSpeedSession;
	/// <summary>
	/// Grows by speed times frame time on every ACTION frame. The split figures grow only while the
	/// anchors are at least the split or epic-split width apart.
	/// </summary>
	public float DistanceTraveledSessionCurrent;
	public float SplitDistanceSessionCurrent;
	public float EpicSplitDistanceSessionCurrent;

	// This attempt: one unbroken stretch in split, or in epic split
	public float SplitTimeAttemptCurrent;
	public float SplitDistanceAttemptCurrent;
	public float EpicSplitTimeAttemptCurrent;
	public float EpicSplitDistanceAttemptCurrent;
	/// <summary>
	/// Time in the current attempt spent at or above the challenge speed. It drops to zero with the
	/// other attempt figures once the stretch breaks.
	/// </summary>
	public float SplitTimeAtSpeedAttempt;
	public float EpicSplitTimeAtSpeedAttempt;

	// Records kept across launches
	public int ScoreSessionBest;
	public float TopSpeedBest;
	public float DistanceTraveledSessionBest;
	public float SplitDistanceSessionBest;
	public float EpicSplitDistanceSessionBest;
	/// <summary>
	/// The attempt bests are raised both when a stretch breaks and at game over.
	/// </summary>
	public float SplitDistanceAttemptBest;
	public float EpicSplitDistanceAttemptBest;
	/// <summary>
	/// The totals add each run's figures at game over, so they grow across launches.
	/// </summary>
	public float DistanceTraveledTotal;
	public float SplitDistanceTotal;
	public float EpicSplitDistanceTotal;

	private void Awake() {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			// A second copy from a reloaded scene is removed so the first keeps the figures.
			DestroyImmediate (gameObject);
			return;
		}
		// Only the copy that becomes instance loads the saved values, because the return above
		// skips this for the others.
		GetAllPrefs ();
	}

	/// <summary>
	/// Bests, totals, tutorialCompleted, CompletedChallenges and lastLoadedScene are left
	/// untouched.
	/// </summary>
	public void ResetSession() {
		hasCompletedChallenge = false;
		ScoreSessionCurrent = 0;
		TopSpeedSession = 0;
		DistanceTraveledSessionCurrent = 0;
		SplitDistanceSessionCurrent = 0;
		EpicSplitDistanceSessionCurrent = 0;
		SplitTimeAttemptCurrent = 0;
		SplitDistanceAttemptCurrent = 0;
		EpicSplitTimeAttemptCurrent = 0;
		EpicSplitDistanceAttemptCurrent = 0;
		SplitTimeAtSpeedAttempt = 0;
		EpicSplitTimeAtSpeedAttempt = 0;
	}

	/// <summary>
	/// The zeroed records are saved at once. tutorialCompleted and CompletedChallenges keep their
	/// values, and SetAllPrefs writes them too.
	/// </summary>
	public void ResetBest() {
		ScoreSessionBest = 0;
		TopSpeedBest = 0;
		DistanceTraveledSessionBest = 0;
		SplitDistanceSessionBest = 0;
		EpicSplitDistanceSessionBest = 0;
		SplitDistanceAttemptBest = 0;
		EpicSplitDistanceAttemptBest = 0;
		DistanceTraveledTotal = 0;
		SplitDistanceTotal = 0;
		EpicSplitDistanceTotal = 0;
		SetAllPrefs ();
	}

	/// <summary>
	/// Each key and its int or float type must match GetAllPrefs. A key renamed on one side makes
	/// the next launch fall back to the field default.
	/// </summary>
	public void SetAllPrefs() {
		ObscuredPrefs.SetInt ("tutorialCompleted", tutorialCompleted);
		ObscuredPrefs.SetInt ("CompletedChallenges", CompletedChallenges);
		ObscuredPrefs.SetInt ("ScoreSessionBest", ScoreSessionBest);
		ObscuredPrefs.SetFloat ("TopSpeedBest", TopSpeedBest);
		ObscuredPrefs.SetFloat ("DistanceTraveledSessionBest", DistanceTraveledSessionBest);
		ObscuredPrefs.SetFloat ("SplitDistanceSessionBest", SplitDistanceSessionBest);
		ObscuredPrefs.SetFloat ("EpicSplitDistanceSessionBest", EpicSplitDistanceSessionBest);
		ObscuredPrefs.SetFloat ("SplitDistanceAttemptBest", SplitDistanceAttemptBest);
		ObscuredPrefs.SetFloat ("EpicSplitDistanceAttemptBest", EpicSplitDistanceAttemptBest);
		ObscuredPrefs.SetFloat ("DistanceTraveledTotal", DistanceTraveledTotal);
		ObscuredPrefs.SetFloat ("SplitDistanceTotal", SplitDistanceTotal);
		ObscuredPrefs.SetFloat ("EpicSplitDistanceTotal", EpicSplitDistanceTotal);
	}

	/// <summary>
	/// Missing keys keep the field defaults, as on a first run.
	/// </summary>
	void GetAllPrefs() {
		if (ObscuredPrefs.HasKey ("tutorialCompleted")) {
			tutorialCompleted = ObscuredPrefs.GetInt ("tutorialCompleted");
		}
		if (ObscuredPrefs.HasKey ("CompletedChallenges")) {
			CompletedChallenges = ObscuredPrefs.GetInt ("CompletedChallenges");
		}
		if (ObscuredPrefs.HasKey ("ScoreSessionBest")) {
			ScoreSessionBest = ObscuredPrefs.GetInt ("ScoreSessionBest");
		}
		if (ObscuredPrefs.HasKey ("TopSpeedBest")) {
			TopSpeedBest = ObscuredPrefs.GetFloat ("TopSpeedBest");
		}
		if (ObscuredPrefs.HasKey ("DistanceTraveledSessionBest")) {
			DistanceTraveledSessionBest = ObscuredPrefs.GetFloat ("DistanceTraveledSessionBest");
		}
		if (ObscuredPrefs.HasKey ("SplitDistanceSessionBest")) {
			SplitDistanceSessionBest = ObscuredPrefs.GetFloat ("SplitDistanceSessionBest");
		}
		if (ObscuredPrefs.HasKey ("EpicSplitDistanceSessionBest")) {
			EpicSplitDistanceSessionBest = ObscuredPrefs.GetFloat ("EpicSplitDistanceSessionBest");
		}
		if (ObscuredPrefs.HasKey ("SplitDistanceAttemptBest")) {
			SplitDistanceAttemptBest = ObscuredPrefs.GetFloat ("SplitDistanceAttemptBest");
		}
		if (ObscuredPrefs.HasKey ("EpicSplitDistanceAttemptBest")) {
			EpicSplitDistanceAttemptBest = ObscuredPrefs.GetFloat ("EpicSplitDistanceAttemptBest");
		}
		if (ObscuredPrefs.HasKey ("DistanceTraveledTotal")) {
			DistanceTraveledTotal = ObscuredPrefs.GetFloat ("DistanceTraveledTotal");
		}
		if (ObscuredPrefs.HasKey ("SplitDistanceTotal")) {
			SplitDistanceTotal = ObscuredPrefs.GetFloat ("SplitDistanceTotal");
		}
		if (ObscuredPrefs.HasKey ("EpicSplitDistanceTotal")) {
			EpicSplitDistanceTotal = ObscuredPrefs.GetFloat ("EpicSplitDistanceTotal");
		}
	}
}
