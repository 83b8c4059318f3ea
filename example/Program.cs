using System;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part. Builds scene 0 and the main menu, then runs the commands
/// typed on stdin (see README) until "quit", the end of input, or the game quits.
/// </summary>
public static class Program
{
	public static void Main ()
	{
		Scenes.Boot ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			if (Console.IsInputRedirected)
				Console.WriteLine ("> " + line);
			if (!Commands.Run (line))
				break;
		}
	}
}
