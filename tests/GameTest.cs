using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scenes on a fresh prefs file, types commands as a player would, and reads
/// what the game logged.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter ();

	protected GameTest ()
	{
		PlayerPrefs.file = Path.GetTempFileName ();
		Console.SetOut (output);
		Launch ();
	}

	public void Dispose ()
	{
		Console.SetOut (console);
		Engine.Reset ();
		File.Delete (PlayerPrefs.file);
	}

	/// <summary>A new launch of the game: a fresh world, the saved prefs kept.</summary>
	protected void Launch ()
	{
		Engine.Reset ();
		Scenes.Boot ();
	}

	/// <summary>A launch after the tutorial was completed.</summary>
	protected void LaunchPlayed ()
	{
		PlayerPrefs.SetInt ("tutorialCompleted", 1);
		Launch ();
	}

	protected string Log { get { return output.ToString (); } }

	protected static void Type (params string[] lines)
	{
		foreach (string line in lines)
			Commands.Run (line);
	}

	/// <summary>Runs the game until the condition holds, for at most the given game time.</summary>
	protected static bool Until (Func<bool> done, float seconds = 30)
	{
		for (float t = 0; t < seconds && !done (); t += 0.1f)
			Type ("wait 0.1");
		return done ();
	}

	protected static T Get<T> (string name) where T : class { return Engine.Find (name).GetComponent<T> (); }

	protected static int Scene { get { return SceneManager.GetActiveScene ().buildIndex; } }

	protected static GameManager Game { get { return GameManager.instance; } }

	protected static LevelManager.LevelState State { get { return LevelManager.instance.state; } }

	/// <summary>From the menu into a run, past the fade-in and the countdown.</summary>
	protected static void StartRun (int scene = 2)
	{
		Type ("call " + (scene == 5 ? "ButtonChallenge" : "ButtonPlay") + " LoadLevel " + scene, "wait 4.5");
	}

	/// <summary>Drives and steers into the AI truck until the run ends.</summary>
	protected static void Collide ()
	{
		Type ("axis Vertical 0.6", "wait 1", "axis Horizontal 1");
		Assert.True (Until (() => State != LevelManager.LevelState.ACTION));
	}
}
