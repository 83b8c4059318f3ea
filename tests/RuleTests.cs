/*
 * Checks the exact boundaries and branches behind the features: challenge picks and goal growth,
 * rating thresholds, leaderboard posting, rate-dialog answers, hold timing in slow motion, split
 * counters and the single GameManager. Several tests set GameManager fields directly to reach
 * exact values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths the features rest on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void ChallengePicksNeverRepeatTheLastTwoAndGoalsGrowByTheirMultipliers ()
	{
		PlayerPrefs.SetInt ("hasActiveChallenge", 1);
		PlayerPrefs.SetInt ("currentChallengeIndex", 1);
		PlayerPrefs.SetInt ("lastChallengeIndex1", 5);
		LaunchPlayed ();
		// Challenge 1 is seeded with 5 as the last pick. Completing it raises speedGoal from 25 to
		// 28 and shifts the history to 1, 5.
		StartRun (5);
		Assert.Equal ("Reach 25 m/s", Get<Text> ("ChallengeDescription").text);
		Type ("key C");
		Assert.Equal (28, PlayerPrefs.GetFloat ("speedGoal"));
		Challenge challenge = Get<Challenge> ("Challenge");
		Assert.Equal (new[] { 1, 5 }, new[] { challenge.lastChallengeIndex1, challenge.lastChallengeIndex2 });
		Type ("wait 0.5");
		// Space re-picks the challenge, so pressing it up to 200 times reaches challenge 0. A
		// distance of 100 must not complete it, and 150 must, leaving index -1.
		for (int i = 0; i < 200 && challenge.currentChallengeIndex != 0; i++)
			Type ("key Space");
		Assert.Equal ("Travel 150 m", Get<Text> ("ChallengeDescription").text);
		Game.DistanceTraveledSessionCurrent = 100;
		Type ("wait 0.5");
		Assert.Equal (0, challenge.currentChallengeIndex);
		Game.DistanceTraveledSessionCurrent = 150;
		Type ("wait 0.5");
		Assert.Equal (-1, challenge.currentChallengeIndex);
		// In each of 40 rounds a new pick must differ from both remembered indices, and then C
		// completes it and shifts the history.
		for (int i = 0; i < 40; i++) {
			Type ("key Space");
			Assert.NotEqual (challenge.lastChallengeIndex1, challenge.currentChallengeIndex);
			Assert.NotEqual (challenge.lastChallengeIndex2, challenge.currentChallengeIndex);
			Type ("key C");
		}
	}

	[Theory]
	[InlineData (500, "So-so")]
	[InlineData (501, "Good")]
	[InlineData (4001, "Epic!")]
	public void ScoreAboveEachThresholdPicksTheRatingWord (int score, string word)
	{
		Game.ScoreSessionCurrent = score;
		Engine.LoadScene (3);
		Type ("wait 0.02");
		Assert.Equal (word, Get<Text> ("RatingText").text);
	}

	[Fact]
	public void OnlyNewRecordsArePostedToLeaderboards ()
	{
		Game.ScoreSessionCurrent = 100;
		Game.ScoreSessionBest = 200;
		Game.TopSpeedSession = Game.TopSpeedBest = 30;
		Game.CompletedChallenges = 7;
		ICollection<long> posted = GooglePlayManager.Instance.scores.Values;
		// Only the top speed is posted, as 30 × 10 = 300. Score 100 is below best 200, and the 7
		// challenges are posted only once hasCompletedChallenge is true.
		PlayServicesManager.instance.SubmitScore ();
		Assert.DoesNotContain (100L, posted);
		Assert.DoesNotContain (200L, posted);
		Assert.Contains (300L, posted);
		Assert.DoesNotContain (7L, posted);
		Game.hasCompletedChallenge = true;
		PlayServicesManager.instance.SubmitScore ();
		Assert.Contains (7L, posted);
	}

	[Fact]
	public void LaterLastsOneLaunchWhileDeclineLastsForGood ()
	{
		// REMIND saves 1 and blocks the dialog for the rest of this launch only. DECLINED logs
		// answer 2 and blocks it on later launches.
		PlayServicesManager.instance.RateDialogPopUp ();
		Type ("answer REMIND");
		Assert.Equal (1, PlayerPrefs.GetInt ("rateAnswer"));
		PlayServicesManager.instance.RateDialogPopUp ();
		Assert.False (AndroidRateUsPopUp.current);
		Launch ();
		PlayServicesManager.instance.RateDialogPopUp ();
		Assert.True (AndroidRateUsPopUp.current);
		Type ("answer DECLINED");
		Assert.Contains ("Analytics: RateUsDialogClose answer=2", Log);
		Launch ();
		PlayServicesManager.instance.RateDialogPopUp ();
		Assert.False (AndroidRateUsPopUp.current);
	}

	[Fact]
	public void HoldCountsRealTimeInSlowMotion ()
	{
		LaunchPlayed ();
		Type ("call ButtonPlay LoadLevel 2", "wait 0.1");
		Time.timeScale = 0.25f;
		// At a time scale of 0.25 the restart hold still fires between 1.9 s and 2.1 s, and
		// lastLoadedScene changes from 1 to 2.
		Type ("call ButtonRestart SetPressed true", "wait 1.9");
		Assert.Equal (1, Game.lastLoadedScene);
		Type ("wait 0.2");
		Assert.Equal (2, Game.lastLoadedScene);
		Assert.Equal (2, Scene);
	}

	[Fact]
	public void LeavingDuringTheSlowMotionGivesTheNextSceneNormalTime ()
	{
		LaunchPlayed ();
		StartRun ();
		Collide ();
		Assert.Equal (0.25f, Time.timeScale);
		Type ("call ButtonPause TogglePause", "call ButtonExit SetPressed true", "wait 2.1");
		Assert.Equal (1, Scene);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void AttemptDropsToZeroWhenTheSplitEndsWhileItsBestStays ()
	{
		LaunchPlayed ();
		StartRun ();
		Type ("axis Vertical 0.6", "wait 1", "axis Horizontal -1");
		Assert.True (Until (() => Game.SplitDistanceAttemptCurrent > 0));
		Type ("axis Horizontal 1");
		// Steering back must reset the attempt distance and time to 0 within 10 s, while the
		// attempt best stays and the session total is at least as large.
		Assert.True (Until (() => Game.SplitDistanceAttemptCurrent == 0, 10));
		Assert.Equal (0, Game.SplitTimeAttemptCurrent);
		Assert.True (Game.SplitDistanceAttemptBest > 0);
		Assert.True (Game.SplitDistanceSessionCurrent >= Game.SplitDistanceAttemptBest);
	}

	[Fact]
	public void SecondGameManagerIsRemovedAndTheFirstKeepsItsState ()
	{
		GameManager first = Game;
		first.CompletedChallenges = 3;
		GameObject copy = new GameObject ("GameManager");
		copy.AddComponent<GameManager> ();
		// A destroyed object converts to false, so this checks that the copy was removed while the
		// first instance keeps its count across the scene load.
		Assert.False (copy);
		Type ("call ButtonPlay LoadLevel 2", "wait 0.1");
		Assert.Same (first, Game);
		Assert.Equal (3, Game.CompletedChallenges);
	}
}
