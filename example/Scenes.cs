/*
 * Builds every scene's objects in code for the engine to load. Boot registers one builder per
 * build index, loads scene 0 for the long-lived managers, then loads scene 1. Builders create
 * objects with Make, attach components and fill the public fields that the scripts read. They also
 * give the tags by which scripts find objects: for example, LevelManager finds both anchors by
 * tag. Run builds both run scenes and adds the challenge objects only for index 5. Assets are new
 * empty objects that carry only a name.
 */
using EVP;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects, tags and inspector wiring, as the editor would. Art and sound are
/// blank placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>Starts as the game does: scene 0's managers, then the main menu.</summary>
	public static void Boot ()
	{
		// These indices must match the numbers the scripts load: LevelManager loads 3 at game
		// over, the exit button 1, the restart button 2 or 5, and LevelManager shows the tutorial
		// only in build index 2.
		Engine.RegisterScene (0, Managers);
		Engine.RegisterScene (1, MainMenu);
		Engine.RegisterScene (2, () => Run (false));
		Engine.RegisterScene (3, Result);
		Engine.RegisterScene (4, Statistics);
		Engine.RegisterScene (5, () => Run (true));
		// Scene 0 goes first so GameManager.instance is set, and kept by DontDestroyOnLoad, before
		// any script of a later scene uses it.
		Engine.LoadScene (0);
		SceneManager.LoadScene (1);
		// One frame is run before Boot returns, so before the first typed command.
		Engine.Frame (Commands.FrameTime);
	}

	/// <summary>
	/// The position is in world space, and the tag must be one the scripts ask for, such as
	/// "leftAnchor".
	/// </summary>
	static GameObject Make (string name, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject (name) { tag = tag };
		go.transform.position = new Vector3 (x, y, z);
		return go;
	}

	/// <summary>
	/// The result has no content beyond its name: Asset&lt;AudioClip&gt;("Scratch") is an empty
	/// clip named Scratch.
	/// </summary>
	static T Asset<T> (string name) where T : UnityEngine.Object, new() { return new T { name = name }; }

	/// <summary>
	/// The text starts as the key string, such as "MENU_PLAY", and LocalizedText is added to the
	/// same object.
	/// </summary>
	static Text Label (string name, string key)
	{
		GameObject go = Make (name);
		Text text = go.AddComponent<Text> ();
		text.text = key;
		go.AddComponent<LocalizedText> ();
		return text;
	}

	/// <summary>A button whose click calls LoadLevel with the level it names.</summary>
	static SimpleLevelLoader Loader (string name, string key = null)
	{
		// Without a key, the button is a bare object with no Text.
		GameObject go = key == null ? Make (name) : Label (name, key).gameObject;
		return go.AddComponent<SimpleLevelLoader> ();
	}

	static void Managers ()
	{
		GameObject game = Make ("GameManager");
		game.AddComponent<GameManager> ();
		game.AddComponent<CheatsManager> ();

		AudioManager audio = Make ("AudioManager").AddComponent<AudioManager> ();
		audio.musicOn = Asset<AudioMixerSnapshot> ("MusicOn");
		audio.musicOff = Asset<AudioMixerSnapshot> ("MusicOff");
		audio.soundsOn = Asset<AudioMixerSnapshot> ("SoundsOn");
		audio.soundsOff = Asset<AudioMixerSnapshot> ("SoundsOff");
		audio.mainMenuMusic = Asset<AudioMixerSnapshot> ("MainMenuMusic");
		audio.resultScreenMusic = Asset<AudioMixerSnapshot> ("ResultScreenMusic");
		audio.settingsMusic = Asset<AudioMixerSnapshot> ("SettingsMusic");
		audio.gameplaySosoMusic = Asset<AudioMixerSnapshot> ("GameplaySosoMusic");
		audio.gameplayGoodMusic = Asset<AudioMixerSnapshot> ("GameplayGoodMusic");
		audio.gameplayGreatMusic = Asset<AudioMixerSnapshot> ("GameplayGreatMusic");
		audio.gameplayAmazingMusic = Asset<AudioMixerSnapshot> ("GameplayAmazingMusic");
		audio.gameplayEpicMusic = Asset<AudioMixerSnapshot> ("GameplayEpicMusic");
		// The scratch source sits on AudioManager's own object.
		audio.scratch = audio.gameObject.AddComponent<AudioSource> ();
		audio.scratch.clip = Asset<AudioClip> ("Scratch");

		DayTimeManager dayTime = Make ("DayTimeManager").AddComponent<DayTimeManager> ();
		dayTime.presets = new[] {
			Preset ("Day", new Color (1, 0.95f, 0.9f), 1.0f),
			Preset ("Sunset", new Color (1, 0.6f, 0.4f), 0.8f),
			Preset ("Night", new Color (0.4f, 0.5f, 0.8f), 0.4f),
		};

		Make ("PlayServicesManager").AddComponent<PlayServicesManager> ();
		Make ("AnalyticsManager").AddComponent<AnalyticsManager> ();
	}

	/// <summary>
	/// The rim lights take the main colour at half its intensity, so Sunset's 0.8 gives 0.4. The
	/// skybox material is named after the preset, as in "NightSky".
	/// </summary>
	static DayTimePreset Preset (string name, Color main, float intensity)
	{
		return new DayTimePreset {
			name = name, skybox = Asset<Material> (name + "Sky"),
			lightMainColor = main, lightMainIntensity = intensity,
			lightRimColor = main, lightRimIntensity = intensity / 2,
			lightRimTrucksColor = main, lightRimTrucksIntensity = intensity / 2,
		};
	}

	static void MainCamera (float y, float z)
	{
		// The MainCamera tag is what Camera.main looks for, and Run and LevelManager reach the
		// camera through it.
		GameObject go = Make ("MainCamera", "MainCamera", 0, y, z);
		go.AddComponent<Camera> ();
		go.AddComponent<Skybox> ();
	}

	static void Lights ()
	{
		// The tags differ in case from the names: "lightMain" is the tag of the object LightMain.
		Make ("LightMain", "lightMain").AddComponent<Light> ();
		Make ("LightRim", "lightRim").AddComponent<Light> ();
		Make ("LightRimTrucks", "lightRimTrucks").AddComponent<Light> ();
	}

	static void Toggles ()
	{
		GameObject music = Make ("ButtonMusic");
		ButtonMusicToggle musicToggle = music.AddComponent<ButtonMusicToggle> ();
		// Each toggle's img is the Image on its own button object.
		musicToggle.img = music.AddComponent<Image> ();
		musicToggle.iconOn = Asset<Sprite> ("MusicOnIcon");
		musicToggle.iconOff = Asset<Sprite> ("MusicOffIcon");
		GameObject sound = Make ("ButtonSound");
		ButtonSoundToggle soundToggle = sound.AddComponent<ButtonSoundToggle> ();
		soundToggle.img = sound.AddComponent<Image> ();
		soundToggle.iconOn = Asset<Sprite> ("SoundOnIcon");
		soundToggle.iconOff = Asset<Sprite> ("SoundOffIcon");
	}

	static void MainMenu ()
	{
		MainCamera (1, -10);
		GameObject character = Make ("Character", "character", 0, 1, 0);
		// The box is centred on the object at y = 1, so it spans y 0.1 to 1.9.
		character.AddComponent<BoxCollider> ().size = new Vector3 (0.6f, 1.8f, 0.4f);
		character.AddComponent<Rigidbody> ().isKinematic = true;
		character.AddComponent<RagdollUtility> ();
		character.AddComponent<MainMenuRagdollTrigger> ();
		Toggles ();
		Loader ("ButtonPlay", "MENU_PLAY");
		// ChallengeButtonHide sits on the challenge button itself.
		Loader ("ButtonChallenge", "MENU_CHALLENGE").gameObject.AddComponent<ChallengeButtonHide> ();
		Make ("ExclamationIcon").AddComponent<ExclamationIconHide> ();
		Loader ("ButtonStatistics", "MENU_STATISTICS");
		Make ("ButtonAchievements").AddComponent<ButtonAchievements> ();
		Make ("ButtonLeaderBoards").AddComponent<ButtonLeaderBoards> ();
	}

	static void Statistics ()
	{
		MainCamera (1, -10);
		Label ("Title", "MENU_STATISTICS");
		Loader ("ButtonBack");
		Make ("ButtonAchievements").AddComponent<ButtonAchievements> ();
		Make ("ButtonLeaderBoards").AddComponent<ButtonLeaderBoards> ();
	}

	static void Result ()
	{
		MainCamera (1, -10);
		Lights ();
		GameObject rating = Make ("RatingText");
		rating.AddComponent<Text> ();
		rating.AddComponent<EpicTextSelector> ();
		Make ("Reporter").AddComponent<AchievementsAndLeaderboardsReporter> ();
		// The label object gets a Text, LocalizedText and the result-screen script together.
		Label ("ChallengeCompletedLabel", "CHALLENGE_COMPLETED").gameObject.AddComponent<ChallengeCompleteLableOnResultScreen> ();
		Loader ("ButtonChallenge", "MENU_CHALLENGE").gameObject.AddComponent<ChallengeButtonHide> ();
		Loader ("ButtonPlay", "MENU_PLAY");
		Loader ("ButtonMenu");
		GameObject panel = Make ("ResultPanel");
		panel.AddComponent<Animator> ();
		panel.AddComponent<ResultScreenSkipAnimation> ();
		panel.AddComponent<AudioSource> ();
		// The three whoosh clips share the panel's AudioSource.
		panel.AddComponent<PlayRandomSound> ().audioClips = new[] { Asset<AudioClip> ("Whoosh1"), Asset<AudioClip> ("Whoosh2"), Asset<AudioClip> ("Whoosh3") };
	}

	static GameObject Truck (string name, string tag, float x)
	{
		GameObject truck = Make (name, tag, x, 0, 0);
		// The box rises from y 0.1 to 3.1 and runs 4 m ahead of and behind the truck's position.
		// Its Rigidbody is left non-kinematic, unlike the menu character's.
		BoxCollider box = truck.AddComponent<BoxCollider> ();
		box.center = new Vector3 (0, 1.6f, 0);
		box.size = new Vector3 (2.2f, 3, 8);
		truck.AddComponent<Rigidbody> ();
		truck.AddComponent<Chronos.Timeline> ();
		truck.AddComponent<VehicleController> ();
		return truck;
	}

	static GameObject Child (string name, string tag, GameObject parent, float x, float y, float z)
	{
		GameObject go = Make (name, tag);
		// The parent is set before localPosition so the offset is taken from the parent. Done the
		// other way round, the world position would be kept instead.
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3 (x, y, z);
		return go;
	}

	static Animator Animated (string name)
	{
		return Make (name).AddComponent<Animator> ();
	}

	static void Run (bool challenge)
	{
		GameObject clocks = Make ("Timekeeper");
		clocks.AddComponent<Chronos.Timekeeper> ();
		// This clock is the "Gameplay" clock whose pause, per LevelManager, stops the whole run.
		clocks.AddComponent<Chronos.GlobalClock> ().key = "Gameplay";
		MainCamera (5, -10);
		// CameraController goes on the camera just made, and LevelManager's GameOver fetches it
		// from Camera.main.
		Camera.main.gameObject.AddComponent<CameraController> ();
		Lights ();
		BoxCollider ground = Make ("Ground").AddComponent<BoxCollider> ();
		// The box's top face is at y = 0, and it spans x -25 to 25 and z -5000 to 15000.
		ground.center = new Vector3 (0, -0.5f, 5000);
		ground.size = new Vector3 (50, 1, 20000);

		GameObject ai = Truck ("TruckAi", "truckAi", 3);
		VehicleInputAi aiInput = ai.AddComponent<VehicleInputAi> ();
		truckAiTurnSignsController signs = ai.AddComponent<truckAiTurnSignsController> ();
		signs.leftSigns = new[] { Animated ("SignLeft") };
		signs.rightSigns = new[] { Animated ("SignRight") };

		GameObject player = Truck ("TruckPlayer", "truckPlayer", 0);
		player.AddComponent<VehicleAudio> ();
		// The player's slider input is given the AI truck's input component.
		player.AddComponent<VehicleInputSlider> ().truckAi = aiInput;
		player.AddComponent<TruckCollisionDetector> ().sparcles = GameObject.Asset ("Sparks");

		// With the player at x = 0 and the AI truck at x = 3, the anchors start at world x = 1 and
		// x = 2, on top of each roof. That is 1 m apart, below LevelManager's default split width
		// of 1.2.
		Child ("LeftAnchor", "leftAnchor", player, 1, 3.1f, 0);
		Child ("RightAnchor", "rightAnchor", ai, -1, 3.1f, 0);
		GameObject cameraTarget = Make ("CameraTarget", "cameraTarget");
		cameraTarget.AddComponent<CameraTarget> ();
		// LevelManager.Character is set to this object's transform further down.
		GameObject character = Child ("Character", "Untagged", cameraTarget, 0, 0, 0);
		Make ("Head").AddComponent<FakeHeadController> ();

		GameObject playerTargetRoot = Make ("TruckPlayerTarget");
		playerTargetRoot.AddComponent<Chronos.Timeline> ();
		TruckPlayerTarget playerTarget = playerTargetRoot.AddComponent<TruckPlayerTarget> ();
		playerTarget.targetSpeed = 2;
		playerTarget.minX = -1;
		playerTarget.maxX = 1;
		// The tagged target sits 10 m ahead of its root on z.
		Child ("PlayerTarget", "truckPlayerTarget", playerTargetRoot, 0, 0, 10);

		GameObject aiTargetRoot = Make ("TruckAiTarget");
		aiTargetRoot.AddComponent<Chronos.Timeline> ();
		TruckAiTarget aiTarget = aiTargetRoot.AddComponent<TruckAiTarget> ();
		aiTarget.line1X = 2.4f;
		aiTarget.line2X = 3;
		// The three lines are 0.6 apart around the AI truck's starting x of 3.
		aiTarget.line3X = 3.6f;
		Child ("AiTarget", "truckAiTarget", aiTargetRoot, 3, 0, 10);

		Make ("ShadowPlayer").AddComponent<TruckShadow> ().truck = player.transform;
		Make ("ShadowAi").AddComponent<TruckShadow> ().truck = ai.transform;

		GameObject level = Make ("LevelManager");
		// The Timeline is added before LevelManager, which declares it as a required component and
		// reads it in Start.
		level.AddComponent<Chronos.Timeline> ();
		LevelManager levelManager = level.AddComponent<LevelManager> ();
		levelManager.playerTruckRb = player.GetComponent<Rigidbody> ();
		levelManager.Character = character.transform;
		// GameOver loads scene 3 through this loader.
		levelManager.levelLoader = level.AddComponent<SimpleLevelLoader> ();

		GameObject exit = Make ("ButtonExit");
		ButtonExit exitButton = exit.AddComponent<ButtonExit> ();
		exitButton.fill = exit.AddComponent<Image> ();
		exitButton.levelLoader = exit.AddComponent<SimpleLevelLoader> ();
		// Exit goes to the main menu, scene 1.
		exitButton.levelToLoad = 1;
		GameObject restart = Make ("ButtonRestart");
		ButtonRestart restartButton = restart.AddComponent<ButtonRestart> ();
		restartButton.fill = restart.AddComponent<Image> ();
		restartButton.levelLoader = restart.AddComponent<SimpleLevelLoader> ();
		// Restart reloads the run scene it is in: 5 for the challenge, 2 otherwise.
		restartButton.levelToLoad = challenge ? 5 : 2;
		GameObject pause = Make ("ButtonPause");
		pause.AddComponent<Animator> ();
		pause.AddComponent<AudioSource> ();
		pause.AddComponent<TimeScaleIndependentAnimatorSpeed> ();
		ButtonPause pauseButton = pause.AddComponent<ButtonPause> ();
		// The exit and restart Animators added here fill slots 0 and 1.
		pauseButton.pauseMenuButtons = new[] { exit.AddComponent<Animator> (), restart.AddComponent<Animator> (), null, null };
		pauseButton.pauseIn = Asset<AudioClip> ("PauseIn");
		pauseButton.pauseOut = Asset<AudioClip> ("PauseOut");
		Toggles ();

		GameObject controls = Make ("TruckControls");
		CanvasGroup controlsGroup = controls.AddComponent<CanvasGroup> ();
		Animator controlsAnim = controls.AddComponent<Animator> ();
		GameObject tutorial = Make ("Tutorial");
		tutorial.AddComponent<FinishTutorialIntroduction> ();
		tutorial.AddComponent<FinishTutorialConclusion> ();
		tutorial.AddComponent<DisableTruckControls> ().truckControls = controlsGroup;
		// Both controls fields point at the same TruckControls object: one at its CanvasGroup, the
		// other at its Animator.
		tutorial.AddComponent<EnableTruckControls> ().truckControlsAnim = controlsAnim;

		GameObject fps = Make ("FpsCounter");
		fps.AddComponent<Text> ();
		fps.AddComponent<CanvasGroup> ();
		fps.AddComponent<FpsCounter> ();
		GameObject gear = Make ("GearIndicator");
		GearsIndicator gears = gear.AddComponent<GearsIndicator> ();
		gears.gearIndicator = gear.AddComponent<Image> ();
		gears.minFill = 0.1f;
		gears.maxFill = 0.9f;
		GameObject glow = Make ("DangerGlow");
		glow.AddComponent<Image> ();
		// LevelManager calls TriggerGlow on this component whenever the epic-split state changes,
		// so it must be set before play starts.
		levelManager.dangerGlow = glow.AddComponent<DangerGlow> ();

		if (challenge) {
			// Challenge objects exist only in scene 5.
			Challenge c = Make ("Challenge").AddComponent<Challenge> ();
			c.challengeLabels = Animated ("ChallengeLabels");
			GameObject bar = Make ("ProgressBar");
			c.progressBarCanvasGroup = bar.AddComponent<CanvasGroup> ();
			c.progressBarSlider = bar.AddComponent<Slider> ();
			c.challengeHeader = Make ("ChallengeHeader").AddComponent<Text> ();
			c.challengeDescription = Make ("ChallengeDescription").AddComponent<Text> ();
		}
	}
}
