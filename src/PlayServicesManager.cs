/*
 * Connects the game to Google Play Games services as a singleton MonoBehaviour that persists
 * across scenes, and runs an Android rate-us dialog. Start subscribes to the plugin's events and
 * connects. Once a player connects, leaderboards and achievements are loaded, and a successful
 * achievements load pushes progress computed from GameManager totals. SubmitScore is called from
 * outside and only sends values that equal the stored personal best. The rate dialog's answer is
 * kept in rateAnswer, saved to PlayerPrefs, and limits how often RateDialogPopUp may show.
 */
using UnityEngine;

public class PlayServicesManager : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake to run, and never cleared afterwards.
	/// </summary>
	public static PlayServicesManager instance = null;

	//
	// Leaderboards
	//

	const string leaderboardScoreId = "CgkImbqRxpMPEAIQAA";
	const string leaderboardSpeedId = "CgkImbqRxpMPEAIQDg";
	const string leaderboardDistanceTraveledId = "CgkImbqRxpMPEAIQAg";
	const string leaderboardSplitDistanceId = "CgkImbqRxpMPEAIQAw";
	const string leaderboardEpicSplitDistanceId = "CgkImbqRxpMPEAIQBA";
	const string leaderboardChallengesCompletedId = "CgkImbqRxpMPEAIQDQ";

	//
	// Achievements
	//

	// Distance Total
	public const string achievementDistance01 = "CgkImbqRxpMPEAIQDw";
	public const string achievementDistance02 = "CgkImbqRxpMPEAIQEA";
	public const string achievementDistance03 = "CgkImbqRxpMPEAIQEQ";
	public const string achievementDistance04 = "CgkImbqRxpMPEAIQEg";

	// Challenge Total
	public const string achievementChallenge01 = "CgkImbqRxpMPEAIQEw";
	public const string achievementChallenge02 = "CgkImbqRxpMPEAIQFA";
	public const string achievementChallenge03 = "CgkImbqRxpMPEAIQFQ";
	public const string achievementChallenge04 = "CgkImbqRxpMPEAIQFg";

	// Split
	public const string achievementSplit01 = "CgkImbqRxpMPEAIQGg";
	public const string achievementSplit02 = "CgkImbqRxpMPEAIQGw";
	public const string achievementSplit03 = "CgkImbqRxpMPEAIQHA";
	public const string achievementSplit04 = "CgkImbqRxpMPEAIQHQ";

	// Epic Split Total
	public const string achievementEpicSplit01 = "CgkImbqRxpMPEAIQHg";
	public const string achievementEpicSplit02 = "CgkImbqRxpMPEAIQHw";
	public const string achievementEpicSplit03 = "CgkImbqRxpMPEAIQIA";
	public const string achievementEpicSplit04 = "CgkImbqRxpMPEAIQIQ";

	// Split Attempt
	public const string achievementSplitAttempt01 = "CgkImbqRxpMPEAIQIg";
	public const string achievementSplitAttempt02 = "CgkImbqRxpMPEAIQIw";
	public const string achievementSplitAttempt03 = "CgkImbqRxpMPEAIQJA";

	// Epic Split Attempt
	public const string achievementEpicSplitAttempt01 = "CgkImbqRxpMPEAIQJQ";
	public const string achievementEpicSplitAttempt02 = "CgkImbqRxpMPEAIQJg";
	public const string achievementEpicSplitAttempt03 = "CgkImbqRxpMPEAIQJw";

	// Speed
	public const string achievementSpeed01 = "CgkImbqRxpMPEAIQFw";
	public const string achievementSpeed02 = "CgkImbqRxpMPEAIQGA";
	public const string achievementSpeed03 = "CgkImbqRxpMPEAIQGQ";

	[HideInInspector]
	public string achievementTutorialCompleted = "CgkImbqRxpMPEAIQCw";
	[HideInInspector]
	public string achievementStatisticsOpened = "CgkImbqRxpMPEAIQDA";
	[HideInInspector]
	public string achievementFailSplit = "CgkImbqRxpMPEAIQCA";
	[HideInInspector]
	public string achievementFailBillboard = "CgkImbqRxpMPEAIQCQ";
	[HideInInspector]
	public string achievementFailTrucksCollision = "CgkImbqRxpMPEAIQCg";

	/// <summary>
	/// The first instance claims the static slot and survives scene loads. Any later copy, such as
	/// the one in a reloaded scene that contains this object, destroys itself in the same frame.
	/// Because of that, its Start never runs and it never subscribes to the plugin events a second
	/// time.
	/// </summary>
	void Awake () {

		// Singleton implementation / SA_Singletons do not have this
		if(instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}

	// Use this for initialization
	void Start () {
		// Add EventListeners
		GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
		GooglePlayManager.ActionAchievementUpdated += OnAchievementUpdated;
		GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;
		GooglePlayManager.ActionLeaderboardsLoaded += OnLeaderBoardsLoaded;
		GooglePlayManager.ActionAchievementsLoaded += OnAchievementsLoaded;

		// Load rate us dialog strings for when it is appropriate to show them
		rateHeader = Language.Get ("RATE_HEADER");
		rateText = Language.Get ("RATE_TEXT");
		answerYes = Language.Get ("RATE_ANSWER_YES");
		answerNo = Language.Get ("RATE_ANSWER_NO");
		answerLater = Language.Get ("RATE_ANSWER_LATER");

		// rateAnswer codes are 0 for may show, 1 for remind later, and 2 for rated or declined;
		// the field default of 0 applies when nothing has been stored.
		if (PlayerPrefs.HasKey ("rateAnswer"))
			rateAnswer = PlayerPrefs.GetInt ("rateAnswer");

		// A saved "remind later" is turned back into 0 on each launch, so the dialog can appear
		// once per session again; a saved 2 is kept and suppresses it for good.
		if (rateAnswer == 1)
			rateAnswer = 0;

		// Connect to play services
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			OnPlayerConnected ();
		} else {
			GooglePlayConnection.Instance.Connect ();
		}
	}

	/// <summary>
	/// Unsubscribes only while the plugin singletons still exist, because they may already be torn
	/// down when the app quits or a scene unloads.
	/// </summary>
	void OnDestroy() {
		if(!GooglePlayConnection.IsDestroyed) {
			// remove EventListeners
			GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
			GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
		}
		
		if(!GooglePlayManager.IsDestroyed) {
			// remove EventListeners
			GooglePlayManager.ActionAchievementUpdated -= OnAchievementUpdated;
			GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;
			GooglePlayManager.ActionAchievementsLoaded -= OnAchievementsLoaded;
		}
	}

	public void ShowLeaderBoardsUI(){
		GooglePlayManager.Instance.ShowLeaderBoardsUI ();
		Debug.Log ("Showing Leaderboards UI");
	}

	public void SubmitScore(){
	
		// Equality with the best means this session set, or tied, the personal best, so
		// leaderboards only receive records rather than every run.
		if (GameManager.instance.ScoreSessionCurrent == GameManager.instance.ScoreSessionBest)
			GooglePlayManager.Instance.SubmitScoreById(leaderboardScoreId, GameManager.instance.ScoreSessionBest);

		if (GameManager.instance.TopSpeedSession == GameManager.instance.TopSpeedBest)
			GooglePlayManager.Instance.SubmitScoreById(leaderboardSpeedId, (long) (GameManager.instance.TopSpeedBest * 10.0f));

		if (GameManager.instance.DistanceTraveledSessionCurrent == GameManager.instance.DistanceTraveledSessionBest)
			GooglePlayManager.Instance.SubmitScoreById(leaderboardDistanceTraveledId, (long) (GameManager.instance.DistanceTraveledSessionBest * 10.0f));

		if (GameManager.instance.SplitDistanceSessionCurrent == GameManager.instance.SplitDistanceSessionBest)
			GooglePlayManager.Instance.SubmitScoreById(leaderboardSplitDistanceId, (long) (GameManager.instance.SplitDistanceSessionBest * 10.0f));

		if (GameManager.instance.EpicSplitDistanceSessionCurrent == GameManager.instance.EpicSplitDistanceSessionBest)
			GooglePlayManager.Instance.SubmitScoreById(leaderboardEpicSplitDistanceId, (long) (GameManager.instance.EpicSplitDistanceSessionBest * 10.0f));

		// The challenge leaderboard receives the running total of completed challenges, not a
		// per-session value.
		if (GameManager.instance.hasCompletedChallenge)
			GooglePlayManager.Instance.SubmitScoreById (leaderboardChallengesCompletedId, GameManager.instance.CompletedChallenges);

		Debug.Log ("Personal records submitted to leaderboards");
	}

	/// <summary>
	/// Skips every achievement already unlocked. Incremental ones get their absolute step count
	/// from lifetime totals through SetStepsImmediate, and one-shot ones are unlocked once a
	/// threshold is reached. It relies on GetAchievement having loaded data, which is why
	/// OnAchievementsLoaded is the caller.
	/// </summary>
	public void SubmitAchievementProgress(){

		// Distance Total
		if (GooglePlayManager.Instance.GetAchievement(achievementDistance01).State != GPAchievementState.STATE_UNLOCKED)
			SetAchievementProgress (achievementDistance01, Mathf.FloorToInt(GameManager.instance.DistanceTraveledTotal));

		// Higher distance tiers count steps in thousands of the raw unit while tier 01 counts raw
		// units, so a total of 12345.6 gives 12345 steps for tier 01 and 12 for tiers 02 to 04.
		if (GooglePlayManager.Instance.GetAchievement(achievementDistance02).State != GPAchievementState.STATE_UNLOCKED)
			SetAchievementProgress (achievementDistance02, Mathf.FloorToInt(GameManager.instance.DistanceTraveledTotal/1000.0f));

		if (GooglePlayManager.Instance.GetAchievement(achievementDistance03).State != GPAchievementState.STATE_UNLOCKED)
			SetAchievementProgress (achievementDistance03, Mathf.FloorToInt(GameManager.instance.DistanceTraveledTotal/1000.0f));

		if (GooglePlayManager.Instance.GetAchievement(achievementDistance04).State != GPAchievementState.STATE_UNLOCKED)
			SetAchievementProgress (achievementDistance04, Mathf.FloorToInt(GameManager.instance.DistanceTraveledTotal/1000.0f));

		// Challenge Total
		if (GooglePlayManager.Instance.GetAchievement(achievementChallenge01).State != GPAchievementState.STATE_UNLOCKED && GameManager.instance.CompletedChallenges > 0)
			ReportAchievement (achievementChallenge01);

		if (GooglePlayManager.Instance.GetAchievement(achievementChallenge02).State != GPAchievementState.STATE_UNLOCKED)
			SetAchievementProgress (achievementChallenge02, GameManager.instance.CompletedChallenges);

		if (GooglePlayManager.Instance.GetAchievement(achievementChallenge03).State != GPAchievementState.STATE_UNLOCKED)
			SetAchievementProgress (achievementChallenge03, GameManager.instance.CompletedChallenges);
		
		if (GooglePlayManager.Instance.GetAchievement(achievementChallenge04).State != GPAchievementState.STATE_UNLOCKED)
			SetAchievementProgress (achievementChallenge04, GameManager.instance.CompletedChallenges);

		// Split Distance Total
		if (GooglePlayManager.Instance.GetAchievement(achievementSplit01).State != GPAchievementState.STATE_UNLOCKED)
			SetAchievementProgress (achievementSplit01, Mathf.FloorToInt(GameManager.instance.SplitDistanceTotal));

		if (GooglePlayManager.Instance.GetAchievement(achievementSplit02).State != GPAchievementState.STATE_UNLOCKED)
			SetAchievementProgress (achievementSplit02, Mathf.FloorToInt(GameManager.instance.SplitDistanceTotal/1000.0f));

		if (GooglePlayManager.Instance.GetAchievement(achievementSplit03).State != GPAchievementState.STATE_UNLOCKED)
			SetAchievementProgress (achievementSplit03, Mathf.FloorToInt(GameManager.instance.SplitDistanceTotal/1000.0f));

		if (GooglePlayManager.Instance.GetAchievement(achievementSplit04).State != GPAchievementState.STATE_UNLOCKED)
			SetAchievementProgress (achievementSplit04, Mathf.FloorToInt(GameManager.instance.SplitDistanceTotal/1000.0f));

		// Epic Split Distance Total
		if (GooglePlayManager.Instance.GetAchievement(achievementEpicSplit01).State != GPAchievementState.STATE_UNLOCKED)
			SetAchievementProgress (achievementEpicSplit01, Mathf.FloorToInt(GameManager.instance.EpicSplitDistanceTotal));

		// Epic split tiers 01 and 02 both use raw units, and only tiers 03 and 04 divide by 1000.
		if (GooglePlayManager.Instance.GetAchievement(achievementEpicSplit02).State != GPAchievementState.STATE_UNLOCKED)
			SetAchievementProgress (achievementEpicSplit02, Mathf.FloorToInt(GameManager.instance.EpicSplitDistanceTotal));

		if (GooglePlayManager.Instance.GetAchievement(achievementEpicSplit03).State != GPAchievementState.STATE_UNLOCKED)
			SetAchievementProgress (achievementEpicSplit03, Mathf.FloorToInt(GameManager.instance.EpicSplitDistanceTotal/1000.0f));

		if (GooglePlayManager.Instance.GetAchievement(achievementEpicSplit04).State != GPAchievementState.STATE_UNLOCKED)
			SetAchievementProgress (achievementEpicSplit04, Mathf.FloorToInt(GameManager.instance.EpicSplitDistanceTotal/1000.0f));
		
		// Split Attempt
		if (GooglePlayManager.Instance.GetAchievement(achievementSplitAttempt01).State != GPAchievementState.STATE_UNLOCKED && GameManager.instance.SplitDistanceAttemptBest >= 300f)
			ReportAchievement (achievementSplitAttempt01);

		if (GooglePlayManager.Instance.GetAchievement(achievementSplitAttempt02).State != GPAchievementState.STATE_UNLOCKED && GameManager.instance.SplitDistanceAttemptBest >= 600f)
			ReportAchievement (achievementSplitAttempt02);
		
		if (GooglePlayManager.Instance.GetAchievement(achievementSplitAttempt03).State != GPAchievementState.STATE_UNLOCKED && GameManager.instance.SplitDistanceAttemptBest >= 1000f)
			ReportAchievement (achievementSplitAttempt03);

		// Epic Split Attempt
		if (GooglePlayManager.Instance.GetAchievement(achievementEpicSplitAttempt01).State != GPAchievementState.STATE_UNLOCKED && GameManager.instance.EpicSplitDistanceAttemptBest >= 100f)
			ReportAchievement (achievementEpicSplitAttempt01);
		
		if (GooglePlayManager.Instance.GetAchievement(achievementEpicSplitAttempt02).State != GPAchievementState.STATE_UNLOCKED && GameManager.instance.EpicSplitDistanceAttemptBest >= 250f)
			ReportAchievement (achievementEpicSplitAttempt02);

		if (GooglePlayManager.Instance.GetAchievement(achievementEpicSplitAttempt03).State != GPAchievementState.STATE_UNLOCKED && GameManager.instance.EpicSplitDistanceAttemptBest >= 500f)
			ReportAchievement (achievementEpicSplitAttempt03);
		
		// Speed
		if (GooglePlayManager.Instance.GetAchievement(achievementSpeed01).State != GPAchievementState.STATE_UNLOCKED && GameManager.instance.TopSpeedBest >= 50f)
			ReportAchievement (achievementSpeed01);
		
		if (GooglePlayManager.Instance.GetAchievement(achievementSpeed02).State != GPAchievementState.STATE_UNLOCKED && GameManager.instance.TopSpeedBest >= 75f)
			ReportAchievement (achievementSpeed02);
		
		if (GooglePlayManager.Instance.GetAchievement(achievementSpeed03).State != GPAchievementState.STATE_UNLOCKED && GameManager.instance.TopSpeedBest >= 100f)
			ReportAchievement (achievementSpeed03);

	}

	public void ShowAchievementsUI(){
		GooglePlayManager.Instance.ShowAchievementsUI ();
		Debug.Log ("Showing Achievements UI");
	}

	public void ReportAchievement(string id){
		GooglePlayManager.Instance.UnlockAchievementById (id);
	}

	/// <summary>
	/// Sets the step count to the given value rather than adding to it, so repeating the call with
	/// the same totals does not inflate progress.
	/// </summary>
	public void SetAchievementProgress(string id, int progress){
		GooglePlayManager.Instance.SetStepsImmediate (id, progress);
	}

	//
	// Rate Us dialog
	//

	string rateHeader;
	string rateText;
	string answerYes;
	string answerNo;
	string answerLater;
	/// <summary>
	/// Public so other code can read or set the rate state, which uses the codes described in
	/// Start.
	/// </summary>
	public int rateAnswer = 0;
	string rateUrl = "market://details?id=com.calrovo.epicsplitsim";

	/// <summary>
	/// Shows nothing once any answer is recorded this session, including "remind later", so the
	/// dialog appears at most once per launch. The button order passed to Create is yes, later, no.
	/// </summary>
	public void RateDialogPopUp(){

		if (rateAnswer != 0)
			return;

		AndroidRateUsPopUp rate = AndroidRateUsPopUp.Create(rateHeader, rateText, rateUrl, answerYes, answerLater, answerNo);
		rate.ActionComplete += OnRatePopUpClose;

		// Counts each time the dialog is shown, before the player answers.
		AnalyticsManager.instance.RateUsDialogShow ();

	}

	//
	// Event Handlers
	//

	void OnLeaderBoardsLoaded(GooglePlayResult result) {
		GooglePlayManager.ActionLeaderboardsLoaded -= OnLeaderBoardsLoaded;
		if(result.IsSucceeded) {
			Debug.Log ("Leader-Boards Loaded successfully");
		} else {
			Debug.Log ("Leaderboards Loaded error: " + result.Message);
		}
	}

	/// <summary>
	/// On success, logs the player's all-time global score from the returned leaderboard data.
	/// </summary>
	void OnScoreSubmited(GP_LeaderboardResult result) {
		if(result.IsSucceeded) {
			Debug.Log ("Score Submited:  " + result.Message + " LeaderboardId: " + result.Leaderboard.Id + " LongScore: " + result.Leaderboard.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).LongScore);
		} else  {
			Debug.Log ("Score Submit Fail:  " + result.Message);
		}
	}

	/// <summary>
	/// Submitting progress here ensures the achievement states queried by SubmitAchievementProgress
	/// are populated, so unlocked ones are skipped.
	/// </summary>
	void OnAchievementsLoaded(GooglePlayResult result) {
		GooglePlayManager.ActionAchievementsLoaded -= OnAchievementsLoaded;
		if(result.IsSucceeded) {
			Debug.Log ("Achievments Loaded\nTotal Achievements: " + GooglePlayManager.Instance.Achievements.Count.ToString());

			SubmitAchievementProgress ();

		} else {
			Debug.Log ("Achievments Loaded error: " + result.Message);
		}
	}

	void OnAchievementUpdated(GP_AchievementResult result) {
		Debug.Log ("Achievment Updated: Id: " + result.achievementId +"\n status: " + result.Message);
	}

	void OnPlayerDisconnected() {
		Debug.Log ("Player Disconnected");
	}

	/// <summary>
	/// Called on every connect event as well as once from Start, so each reconnection reloads
	/// leaderboards and achievements and resubmits achievement progress.
	/// </summary>
	void OnPlayerConnected() {
		Debug.Log ("Player Connected " + GooglePlayManager.Instance.player.name + "(" + GooglePlayManager.Instance.currentAccount + ")");

		GooglePlayManager.instance.LoadLeaderBoards(); 
		GooglePlayManager.Instance.LoadAchievements(); 
	}

	void OnRatePopUpClose(AndroidDialogResult result) {

		// Analytics receives 0 for rated, 1 for remind and 2 for declined. Rated and declined both
		// store 2, so the dialog never returns once either is chosen.
		switch (result)
		{
		case AndroidDialogResult.RATED:
			Debug.Log ("Rate button pressed");
			rateAnswer = 2;
			AnalyticsManager.instance.RateUsDialogClose (0);
			break;
		case AndroidDialogResult.REMIND:
			Debug.Log ("Remind button pressed");
			rateAnswer = 1;
			AnalyticsManager.instance.RateUsDialogClose (1);
			break;
		case AndroidDialogResult.DECLINED:
			Debug.Log ("Decline button pressed");
			rateAnswer = 2;
			AnalyticsManager.instance.RateUsDialogClose (2);
			break;
		}

		// Saved whatever the result. A result outside the three cases leaves rateAnswer unchanged
		// and stores its current value.
		PlayerPrefs.SetInt ("rateAnswer", rateAnswer);

	}	

}
