// Stand-in for the Play Games plugin (a sign-in service; not rebuilt). Connect signs a local player
// in; loads succeed; scores, unlocks and steps are kept as submitted and reported back from what
// was kept; the Show...UI calls print what is kept.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public enum GPAchievementState { STATE_REVEALED, STATE_UNLOCKED }

public enum GPBoardTimeSpan { ALL_TIME }

public enum GPCollectionType { GLOBAL }

public class GooglePlayResult
{
	public bool IsSucceeded = true;
	public string Message = "";
}

public class GP_AchievementResult : GooglePlayResult
{
	public string achievementId;
}

public class GP_LeaderboardResult : GooglePlayResult
{
	public GPLeaderBoard Leaderboard;
}

public class GPScore
{
	public long LongScore;
}

public class GPLeaderBoard
{
	public string Id;
	public long score;

	/// <summary>
	/// Span and collection are ignored, so every query gets the one kept best score. The plugin
	/// answers for the span and collection asked.
	/// </summary>
	public GPScore GetCurrentPlayerScore (GPBoardTimeSpan span, GPCollectionType collection) { return new GPScore { LongScore = score }; }
}

public class GPAchievement
{
	public string Id;
	public GPAchievementState State;
	public int CurrentSteps;
}

public class GooglePlayerTemplate
{
	public string name;
}

public class GooglePlayConnection : MonoBehaviour
{
	public static Action ActionPlayerConnected = delegate { };
	public static Action ActionPlayerDisconnected = delegate { };

	static GooglePlayConnection current;
	GPConnectionState state;

	public static GooglePlayConnection Instance {
		get {
			if (!current) {
				GameObject go = new GameObject ("GooglePlayConnection");
				DontDestroyOnLoad (go);
				current = go.AddComponent<GooglePlayConnection> ();
			}
			return current;
		}
	}

	public static bool IsDestroyed { get { return !current; } }

	public static GPConnectionState State { get { return Instance.state; } }

	public void Connect ()
	{
		// Connects and raises ActionPlayerConnected before returning. The plugin signs in
		// asynchronously, so handlers run later there.
		state = GPConnectionState.STATE_CONNECTED;
		GooglePlayManager.Instance.player = new GooglePlayerTemplate { name = "Local player" };
		GooglePlayManager.Instance.currentAccount = "local";
		ActionPlayerConnected ();
	}

	void OnDestroy ()
	{
		ActionPlayerConnected = delegate { };
		ActionPlayerDisconnected = delegate { };
	}
}

public class GooglePlayManager : MonoBehaviour
{
	public static Action<GP_AchievementResult> ActionAchievementUpdated = delegate { };
	public static Action<GP_LeaderboardResult> ActionScoreSubmited = delegate { };
	public static Action<GooglePlayResult> ActionLeaderboardsLoaded = delegate { };
	public static Action<GooglePlayResult> ActionAchievementsLoaded = delegate { };

	static GooglePlayManager current;

	public GooglePlayerTemplate player;
	public string currentAccount;
	/// <summary>Each leaderboard's best score, as kept.</summary>
	public readonly Dictionary<string, long> scores = new Dictionary<string, long> ();
	readonly Dictionary<string, GPAchievement> achievements = new Dictionary<string, GPAchievement> ();

	public static GooglePlayManager Instance {
		get {
			if (!current) {
				GameObject go = new GameObject ("GooglePlayManager");
				DontDestroyOnLoad (go);
				current = go.AddComponent<GooglePlayManager> ();
			}
			return current;
		}
	}

	public static GooglePlayManager instance { get { return Instance; } }

	public static bool IsDestroyed { get { return !current; } }

	public List<GPAchievement> Achievements { get { return new List<GPAchievement> (achievements.Values); } }

	/// <summary>
	/// Loaded events fire before the call returns. The plugin raises them after an asynchronous
	/// load.
	/// </summary>
	public void LoadLeaderBoards () { ActionLeaderboardsLoaded (new GooglePlayResult ()); }

	public void LoadAchievements () { ActionAchievementsLoaded (new GooglePlayResult ()); }

	public GPAchievement GetAchievement (string id)
	{
		if (!achievements.TryGetValue (id, out GPAchievement a))
			achievements[id] = a = new GPAchievement { Id = id };
		return a;
	}

	public void UnlockAchievementById (string id)
	{
		GetAchievement (id).State = GPAchievementState.STATE_UNLOCKED;
		Debug.Log ("Play Games: unlocked " + id);
		ActionAchievementUpdated (new GP_AchievementResult { achievementId = id, Message = "unlocked" });
	}

	public void SetStepsImmediate (string id, int steps)
	{
		GetAchievement (id).CurrentSteps = steps;
		Debug.Log ("Play Games: " + id + " steps " + steps);
		ActionAchievementUpdated (new GP_AchievementResult { achievementId = id, Message = "steps " + steps });
	}

	/// <summary>A leaderboard keeps the higher of the kept and the submitted score.</summary>
	public void SubmitScoreById (string id, long score)
	{
		scores.TryGetValue (id, out long kept);
		scores[id] = Math.Max (kept, score);
		Debug.Log ("Play Games: score " + score + " to " + id);
		ActionScoreSubmited (new GP_LeaderboardResult { Message = "submitted", Leaderboard = new GPLeaderBoard { Id = id, score = scores[id] } });
	}

	public void ShowLeaderBoardsUI ()
	{
		Debug.Log ("Play Games leaderboards: " + scores.Count);
		foreach (KeyValuePair<string, long> kv in scores)
			Debug.Log ("  " + kv.Key + ": " + kv.Value);
	}

	public void ShowAchievementsUI ()
	{
		Debug.Log ("Play Games achievements: " + achievements.Count);
		foreach (GPAchievement a in achievements.Values)
			Debug.Log ("  " + a.Id + ": " + a.State + ", steps " + a.CurrentSteps);
	}

	void OnDestroy ()
	{
		ActionAchievementUpdated = delegate { };
		ActionScoreSubmited = delegate { };
		ActionLeaderboardsLoaded = delegate { };
		ActionAchievementsLoaded = delegate { };
	}
}

public enum AndroidDialogResult { RATED, REMIND, DECLINED }

/// <summary>The rate dialog: prints its texts and waits for the player's answer.</summary>
public class AndroidRateUsPopUp : MonoBehaviour
{
	/// <summary>The dialog on screen, if any; the host answers it.</summary>
	public static AndroidRateUsPopUp current;

	public Action<AndroidDialogResult> ActionComplete = delegate { };

	public static AndroidRateUsPopUp Create (string title, string message, string url, string yes, string later, string no)
	{
		GameObject go = new GameObject ("AndroidRateUsPopUp");
		DontDestroyOnLoad (go);
		current = go.AddComponent<AndroidRateUsPopUp> ();
		Debug.Log ("Rate dialog: " + title + " - " + message + " [" + yes + "] [" + later + "] [" + no + "]");
		return current;
	}

	public void Answer (AndroidDialogResult result)
	{
		Destroy (gameObject);
		ActionComplete (result);
	}
}
