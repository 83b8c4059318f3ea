/*
 * Each test starts from the launch in GameTest's constructor, on a fresh temporary prefs file. It
 * drives the game with text commands (waits, clicks, axes, keys and method calls on named objects)
 * and then checks the scene index, object state, saved prefs and lines in the captured console
 * log. Prefs written before Launch or LaunchPlayed are read by that launch, so any seeded value
 * must come first. As the LoadLevel calls and asserts show, scene 1 is the menu, 2 the normal run,
 * 3 the result, 4 statistics and 5 the challenge run.
 */
using System.Text.RegularExpressions;
using Chronos;
using EVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = LevelManager.LevelState;

/// <summary>One test a feature, each started from the example's scenes.</summary>
public class FeatureTests : GameTest
{
	[Fact]
	public void StartKeepsTheManagersLoadsTheMenuAndSendsSavedProgress ()
	{
		PlayerPrefs.SetFloat ("DistanceTraveledTotal", 2500);
		Launch ();
		Assert.Equal (1, Scene);
		Assert.True (GameManager.instance && AudioManager.instance && DayTimeManager.instance && PlayServicesManager.instance && AnalyticsManager.instance);
		Assert.Contains ("Mixer: MainMenuMusic", Log);
		Assert.Contains ("Player Connected", Log);
		Assert.Equal (2500, GooglePlayManager.Instance.GetAchievement (PlayServicesManager.achievementDistance01).CurrentSteps);
		Assert.Equal (2, GooglePlayManager.Instance.GetAchievement (PlayServicesManager.achievementDistance02).CurrentSteps);
	}

	[Fact]
	public void MusicButtonFlipsItsIconFadesSavesAndIsRestored ()
	{
		// The toggle starts a 1 s mixer fade and writes MusicToggle as 0, and the relaunch must
		// rebuild both the muted state and the off icon from that saved value.
		Type ("wait 0.1", "call ButtonMusic ToggleMusic");
		Assert.Equal ("MusicOffIcon", Get<Image> ("ButtonMusic").sprite.name);
		Assert.Contains ("Mixer: MusicOff over 1 s", Log);
		Assert.Equal (0, PlayerPrefs.GetInt ("MusicToggle"));
		Launch ();
		Type ("wait 0.1");
		Assert.False (AudioManager.instance.music);
		Assert.Equal ("MusicOffIcon", Get<Image> ("ButtonMusic").sprite.name);
	}

	[Fact]
	public void SoundButtonFlipsItsIconFadesSavesAndIsRestored ()
	{
		Type ("wait 0.1", "call ButtonSound ToggleSound");
		Assert.Equal ("SoundOffIcon", Get<Image> ("ButtonSound").sprite.name);
		Assert.Contains ("Mixer: SoundsOff over 1 s", Log);
		// A button press fades over 1 s, but the state restored at launch must be applied over 0
		// s.
		Launch ();
		Assert.False (AudioManager.instance.sounds);
		Assert.Contains ("Mixer: SoundsOff over 0 s", Log);
	}

	[Fact]
	public void TextsComeFromTheStringsFile ()
	{
		// The menu label and the rate dialog's title, message and three buttons all come from the
		// strings file. A LocalizedText added to an object without Text must log a warning naming
		// the object instead of throwing.
		Assert.Equal ("Play", Get<Text> ("ButtonPlay").text);
		PlayServicesManager.instance.RateDialogPopUp ();
		Assert.Contains ("Rate dialog: Rate us - Enjoying the game? Please rate it. [Rate] [Later] [No, thanks]", Log);
		new GameObject ("Bare").AddComponent<LocalizedText> ();
		Assert.Contains ("Warning: There is no Text component to localize on object Bare", Log);
	}

	[Fact]
	public void TappingTheCharacterThrowsItsRagdoll ()
	{
		Rigidbody body = Get<Rigidbody> ("Character");
		// The first click, at x 100, leaves the body kinematic. The second, at x 400, must turn
		// physics on and push it forward along +z.
		Type ("wait 0.1", "click 100 300");
		Assert.True (body.isKinematic);
		Type ("click 400 300", "wait 0.1");
		Assert.False (body.isKinematic);
		Assert.True (body.velocity.z > 0);
		Assert.Contains ("Analytics: CharacterTapped", Log);
	}

	[Fact]
	public void AchievementAndLeaderboardButtonsShowTheServiceAndSendOneEventEach ()
	{
		Type ("call ButtonAchievements ShowAchievements", "call ButtonLeaderBoards ShowLeaderBoards");
		Assert.Contains ("Play Games achievements: 25", Log);
		Assert.Contains ("Play Games leaderboards: 0", Log);
		Assert.Single (Regex.Matches (Log, "Analytics: AchievementsOpened"));
		Assert.Single (Regex.Matches (Log, "Analytics: LeaderboardOpened"));
	}

	[Fact]
	public void MenuButtonsLoadScenesAndExitNeedsAnUnbrokenHold ()
	{
		LaunchPlayed ();
		Type ("wait 0.1", "call ButtonStatistics LoadLevel 4", "wait 0.1");
		Assert.Equal (4, Scene);
		Type ("call ButtonBack LoadLevel 1", "wait 0.1", "call ButtonChallenge LoadLevel 5", "wait 0.1");
		Assert.Equal (5, Scene);
		// A 1.5 s hold released early must drain the fill back to 0 within 1 s.
		Type ("call ButtonExit SetPressed true", "wait 1.5", "call ButtonExit SetPressed false", "wait 1");
		Assert.Equal (0, Get<Image> ("ButtonExit").fillAmount);
		// A fresh, unbroken hold has not fired at 1.9 s but has reached the menu by 2.1 s, so the
		// exit fires between those two times.
		Type ("call ButtonExit SetPressed true", "wait 1.9");
		Assert.Equal (5, Scene);
		Type ("wait 0.2");
		Assert.Equal (1, Scene);
	}

	[Fact]
	public void EachSceneHasItsMusicAndTheRunItsLook ()
	{
		// On a fresh prefs file this is the first run and must use the day sky. After the played
		// relaunch, the only rule is that the result scene keeps whatever sky the run chose.
		Type ("call ButtonStatistics LoadLevel 4", "wait 0.1");
		Assert.Contains ("Mixer: SettingsMusic", Log);
		Type ("call ButtonBack LoadLevel 1", "wait 0.1", "call ButtonPlay LoadLevel 2", "wait 0.1");
		Assert.Contains ("Mixer: GameplaySosoMusic", Log);
		Assert.Equal ("DaySky", Camera.main.GetComponent<Skybox> ().material.name);
		LaunchPlayed ();
		StartRun ();
		string sky = Camera.main.GetComponent<Skybox> ().material.name;
		Collide ();
		Assert.True (Until (() => Scene == 3));
		Assert.Contains ("Mixer: ResultScreenMusic", Log);
		Assert.Equal (sky, Camera.main.GetComponent<Skybox> ().material.name);
	}

	[Fact]
	public void FirstRunGoesThroughTheTutorial ()
	{
		Type ("call ButtonPlay LoadLevel 2", "wait 1.5");
		Assert.Equal (State.TUTORIAL_INTRODUCTION, State);
		// No tutorialCompleted pref exists yet, so the level is in the introduction. Disabling
		// controls hides TruckControls, and a Vertical input held for 0.5 s moves throttle
		// practice on to the conclusion.
		Type ("call Tutorial DisableControls", "call Tutorial FinishIntroduction", "wait 1");
		Assert.Equal (0, Get<CanvasGroup> ("TruckControls").alpha);
		Assert.Equal (State.TUTORIAL_THROTTLE, State);
		Type ("axis Vertical 1", "wait 0.5");
		Assert.Equal (State.TUTORIAL_CONCLUSION, State);
		Type ("call Tutorial FinishConclusion", "call Tutorial EnableControls");
		Assert.Equal (State.ACTION, State);
		Assert.Equal (1, PlayerPrefs.GetInt ("tutorialCompleted"));
		Assert.Contains ("Analytics: TutorialFinished", Log);
		Assert.Contains ("unlocked " + PlayServicesManager.instance.achievementTutorialCompleted, Log);
		Assert.Contains ("Appear", Get<Animator> ("TruckControls").triggers);
	}

	[Fact]
	public void DrivingAfterTheCountdown ()
	{
		// After 2 s the countdown is still running with the handbrake fully on. After 2.5 s more,
		// 4.5 s in all as in StartRun, the level is in ACTION.
		LaunchPlayed ();
		Type ("call ButtonPlay LoadLevel 2", "wait 2");
		VehicleController truck = Get<VehicleController> ("TruckPlayer");
		Assert.Equal (State.COUNTDOWN, State);
		Assert.Equal (1, truck.handbrakeInput);
		Type ("wait 2.5", "axis Vertical 1", "wait 2");
		Assert.Equal (State.ACTION, State);
		float fast = truck.speed;
		Assert.True (fast > 5);
		Assert.True (Get<Image> ("GearIndicator").fillAmount > 0.1f);
		Type ("axis Vertical -1", "wait 0.5");
		Assert.True (truck.speed < fast);
		// Steering left at part throttle must put the truck left of x 0, with its target no more
		// than 0.5 further left. The shadow must copy the truck's x and z exactly at height 0.
		Type ("axis Vertical 0.6", "axis Horizontal -1", "wait 1");
		Vector3 at = truck.transform.position;
		float target = Engine.Find ("PlayerTarget").transform.position.x;
		Assert.True (at.x < 0 && target < at.x && target >= at.x - 0.5f);
		Assert.Equal (new Vector3 (at.x, 0, at.z), Engine.Find ("ShadowPlayer").transform.position);
		Type ("key Space");
		Assert.Equal (1, Get<CanvasGroup> ("FpsCounter").alpha);
	}

	[Fact]
	public void AiTruckCopiesThePedalsThenChangesLanesWithSigns ()
	{
		LaunchPlayed ();
		StartRun ();
		Transform lane = Engine.Find ("AiTarget").transform;
		// Waits up to 35 s of game time for the AI target to leave x 3, then requires the turnedOn
		// bool on one of the two sign animators.
		Assert.True (Until (() => lane.localPosition.x != 3, 35));
		Assert.True (Get<Animator> ("SignLeft").bools.ContainsKey ("turnedOn") || Get<Animator> ("SignRight").bools.ContainsKey ("turnedOn"));
		Assert.True (Get<TruckAiTarget> ("TruckAiTarget").maxTimeBetweenChangingLines < 30);
		Type ("axis Vertical 0.6", "wait 1");
		// At first the AI truck's throttle equals the player's, and once the rubber band breaks,
		// within 20 s, it logs a throttle of 0.3.
		Assert.Equal (Get<VehicleController> ("TruckPlayer").throttleInput, Get<VehicleController> ("TruckAi").throttleInput);
		Assert.True (Until (() => Log.Contains ("Rubber band broken"), 20));
		Assert.Contains ("AI truck new throttle is 0.3", Log);
	}

	[Fact]
	public void SplitGrowsTheFiguresUntilItIsTooWide ()
	{
		LaunchPlayed ();
		StartRun ();
		// goodScore is set to 5 before the split starts, and the last assertion expects the fade
		// to the good music over 12 s.
		Game.goodScore = 5;
		Type ("axis Vertical 0.6", "wait 1");
		float head = Engine.Find ("Head").transform.position.y;
		// Steering left, the opposite way to Collide, widens the split until the epic-split timer
		// starts. 0.2 s later the counters, the lowered head and the danger glow must all show the
		// split.
		Type ("axis Horizontal -1");
		Assert.True (Until (() => Game.EpicSplitTimeAttemptCurrent > 0));
		Type ("wait 0.2");
		Assert.True (Game.SplitDistanceSessionCurrent > 0 && Game.SplitTimeAtSpeedAttempt > 0 && Game.EpicSplitDistanceAttemptCurrent > 0);
		Assert.True (Game.ScoreSessionCurrent > 0 && Game.TopSpeedSession > 0 && Game.DistanceTraveledSessionCurrent > 0);
		Assert.True (Engine.Find ("Head").transform.position.y < head);
		Assert.True (Get<Image> ("DangerGlow").color.a > 0);
		Assert.True (Until (() => State != State.ACTION));
		Assert.Equal (LevelManager.GameOverReason.SPLIT_TOO_WIDE, LevelManager.instance.gameOverReason);
		Assert.Contains ("unlocked " + PlayServicesManager.instance.achievementFailSplit, Log);
		Assert.Contains ("Mixer: GameplayGoodMusic over 12 s", Log);
	}

	[Fact]
	public void SteeringIntoTheAiTruckEndsTheRun ()
	{
		LaunchPlayed ();
		StartRun ();
		Collide ();
		Assert.Equal (LevelManager.GameOverReason.TRUCKS_COLLIDED, LevelManager.instance.gameOverReason);
		Assert.NotNull (Engine.Find ("Sparks(Clone)"));
		Assert.Contains ("unlocked " + PlayServicesManager.instance.achievementFailTrucksCollision, Log);
	}

	[Fact]
	public void GameOverSlowsDownAndTheResultShowsTheSavedRun ()
	{
		LaunchPlayed ();
		StartRun ();
		// One second after the crash, time runs at a quarter of normal speed and the camera is
		// pulled back past 10. The result scene restores a scale of 1.
		Collide ();
		Type ("wait 1");
		Assert.Equal (0.25f, Time.timeScale);
		Assert.True (Get<CameraController> ("MainCamera").currentDistance > 10);
		Assert.Contains ("Sound AudioManager: Scratch", Log);
		Assert.True (Until (() => Scene == 3));
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (Game.DistanceTraveledTotal, PlayerPrefs.GetFloat ("DistanceTraveledTotal"));
		Assert.True (Game.DistanceTraveledTotal > 0);
		// This short run's score gets the lowest rating, the top speed is posted as a long at ten
		// times its value, and the rate dialog is open. A click at 10, 10 skips the panel's
		// animation.
		Assert.Equal ("So-so", Get<Text> ("RatingText").text);
		Assert.Contains ((long)(Game.TopSpeedBest * 10), GooglePlayManager.Instance.scores.Values);
		Assert.True (AndroidRateUsPopUp.current);
		Type ("click 10 10");
		Assert.Contains ("skip_animation", Get<Animator> ("ResultPanel").triggers);
	}

	[Fact]
	public void PauseStopsTheRunButNotAfterGameOver ()
	{
		LaunchPlayed ();
		StartRun ();
		// Pausing after 1 s at full throttle must freeze both the truck's position and the session
		// distance for 2 s, and the exit button must appear.
		Type ("axis Vertical 1", "wait 1", "call ButtonPause TogglePause");
		GlobalClock clock = Get<GlobalClock> ("Timekeeper");
		Transform truck = Engine.Find ("TruckPlayer").transform;
		Vector3 at = truck.position;
		float distance = Game.DistanceTraveledSessionCurrent;
		Type ("wait 2");
		Assert.True (clock.paused);
		Assert.Equal (at, truck.position);
		Assert.Equal (distance, Game.DistanceTraveledSessionCurrent);
		Assert.Contains ("Appear", Get<Animator> ("ButtonExit").triggers);
		Type ("call ButtonPause TogglePause", "wait 0.5");
		Assert.False (clock.paused);
		Assert.True (truck.position.z > at.z);
		// After game over the same toggle must neither pause the clock nor add an exit-button
		// trigger, which counting the triggers before and after checks.
		Collide ();
		int triggers = Get<Animator> ("ButtonExit").triggers.Count;
		Type ("call ButtonPause TogglePause");
		Assert.False (clock.paused);
		Assert.Equal (triggers, Get<Animator> ("ButtonExit").triggers.Count);
	}

	[Fact]
	public void ChallengeRunTracksCompletesAndShowsOnTheResult ()
	{
		PlayerPrefs.SetInt ("hasActiveChallenge", 1);
		PlayerPrefs.SetInt ("currentChallengeIndex", 0);
		LaunchPlayed ();
		StartRun (5);
		Assert.Equal ("Challenge", Get<Text> ("ChallengeHeader").text);
		Assert.Equal ("Travel 150 m", Get<Text> ("ChallengeDescription").text);
		Type ("axis Vertical 0.6", "wait 3");
		Assert.True (Get<Slider> ("ProgressBar").value > 0 && Get<CanvasGroup> ("ProgressBar").alpha > 0);
		// Key C completes the challenge only while isDebugBuild is true. distanceGoal then becomes
		// 180, 1.2 times 150, compared to 3 decimal places because it is a float.
		Debug.isDebugBuild = false;
		Type ("key C");
		Assert.DoesNotContain ("ChallengeCompleted", Get<Animator> ("ChallengeLabels").triggers);
		Debug.isDebugBuild = true;
		Type ("key C");
		Assert.Equal (180, PlayerPrefs.GetFloat ("distanceGoal"), 3);
		Assert.Contains ("ChallengeCompleted", Get<Animator> ("ChallengeLabels").triggers);
		Collide ();
		Assert.True (Until (() => Scene == 3));
		Assert.Equal (1, PlayerPrefs.GetInt ("CompletedChallenges"));
		Assert.True (Engine.Find ("ChallengeCompletedLabel").activeSelf);
		Assert.False (Engine.Find ("ButtonChallenge").activeSelf);
		Type ("call ButtonMenu LoadLevel 1", "wait 0.1");
		Assert.False (Engine.Find ("ExclamationIcon").activeSelf);
	}

	[Fact]
	public void CheaterLosesTheRecordsAndTheGameQuits ()
	{
		// TopSpeedBest is seeded before launch and loads as 40. CheaterDetected must zero the
		// saved record, log the event and set Application.quitRequested.
		PlayerPrefs.SetFloat ("TopSpeedBest", 40);
		Launch ();
		Assert.Equal (40, Game.TopSpeedBest);
		Type ("call GameManager CheaterDetected");
		Assert.Equal (0, PlayerPrefs.GetFloat ("TopSpeedBest"));
		Assert.Contains ("Analytics: CheaterDetected", Log);
		Assert.True (Application.quitRequested);
	}

	[Fact]
	public void RandomClipAtHalfVolumeAndAnimatorsInRealTime ()
	{
		LaunchPlayed ();
		StartRun ();
		Collide ();
		Type ("wait 0.1");
		// During the 0.25 slow motion the pause button's animator runs at speed 4, since 4 × 0.25
		// = 1 keeps it at real-time pace.
		Assert.Equal (4, Get<Animator> ("ButtonPause").speed);
		Assert.True (Until (() => Scene == 3));
		Type ("call ResultPanel PlayRandomClip");
		Assert.Matches ("Sound ResultPanel: Whoosh[123] at volume 0.5", Log);
	}
}
