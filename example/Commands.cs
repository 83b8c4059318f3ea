/*
 * Turns one typed line into one step of play: the line is split on spaces, the first word picks an
 * action on Engine or on a named scene object, and time advances in fixed FrameTime frames. Call
 * and Show find objects by name and work through reflection over the object's components, and Text
 * turns field values into printable strings for Show.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The player's input, typed one command a line: wait, axis, key, click, call, answer, show, quit.
/// </summary>
public static class Commands
{
	public const float FrameTime = 0.02f;

	/// <summary>Runs one command; false once the game quits or "quit" is typed.</summary>
	public static bool Run (string line)
	{
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return true;
		try {
			switch (w[0]) {
			case "wait":
				// The loop stops half a frame short so rounding in t cannot add a frame: "wait
				// 0.1" runs at t = 0, 0.02, 0.04, 0.06 and 0.08, which are below 0.09, giving five
				// frames. It also stops as soon as the game asks to quit.
				for (float t = 0; t < Number (w[1]) - FrameTime / 2 && !Application.quitRequested; t += FrameTime)
					Engine.Frame (FrameTime);
				break;
			case "axis":
				Engine.SetAxis (w[1], Number (w[2]));
				break;
			case "key":
				// The key name is matched ignoring case, so "space" gives KeyCode.Space.
				Engine.PressKey (Enum.Parse<KeyCode> (w[1], true));
				Engine.Frame (FrameTime);
				break;
			case "click":
				Engine.Click (Number (w[1]), Number (w[2]));
				Engine.Frame (FrameTime);
				break;
			case "call":
				Call (w[1], w[2], w.Length > 3 ? w[3] : null);
				break;
			case "answer":
				if (AndroidRateUsPopUp.current)
					AndroidRateUsPopUp.current.Answer (Enum.Parse<AndroidDialogResult> (w[1], true));
				else
					Console.WriteLine ("No rate dialog is open");
				break;
			case "show":
				Show (w[1]);
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine ("Unknown command: " + w[0]);
				break;
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
			// Only bad input is caught here: a missing word, an unparsable number, or an unknown
			// enum name or object name, which Named reports as an ArgumentException. Other
			// exceptions leave Run.
			Console.WriteLine ("Cannot run \"" + line + "\": " + e.Message);
		}
		// After any command, and after an error, Run returns false if the game asked to quit
		// during it.
		return !Application.quitRequested;
	}

	/// <summary>
	/// With the invariant culture "0.5" parses the same on every machine locale.
	/// </summary>
	static float Number (string s) { return float.Parse (s, CultureInfo.InvariantCulture); }

	static GameObject Named (string name)
	{
		GameObject go = Engine.Find (name);
		if (go == null)
			throw new ArgumentException ("no object named " + name);
		return go;
	}

	/// <summary>What a UI button or an animation event does: a public method of one of the object's scripts.</summary>
	static void Call (string name, string method, string arg)
	{
		GameObject go = Named (name);
		if (!go.activeSelf)
			throw new ArgumentException (name + " is inactive");
		foreach (Component c in go.GetComponents<Component> ()) {
			MethodInfo m = c.GetType ().GetMethod (method, BindingFlags.Public | BindingFlags.Instance);
			// Only the first component whose method takes as many arguments as were typed is
			// called, and the return after it ends the search.
			if (m == null || m.GetParameters ().Length != (arg == null ? 0 : 1))
				continue;
			// The typed word is converted to the parameter's type, so "3" becomes 3 for an int
			// parameter. An unparsable word gives a FormatException, which Run reports.
			object[] args = arg == null ? null : new[] { Convert.ChangeType (arg, m.GetParameters ()[0].ParameterType, CultureInfo.InvariantCulture) };
			try {
				m.Invoke (c, args);
			} catch (TargetInvocationException e) {
				// An exception thrown inside the called method is printed, and the command loop
				// goes on.
				Console.WriteLine ("Exception in " + method + ": " + e.InnerException);
			}
			return;
		}
		throw new ArgumentException (name + " has no public " + method + " taking " + (arg == null ? "nothing" : "one value"));
	}

	/// <summary>Prints the object's position and its components' public fields.</summary>
	static void Show (string name)
	{
		GameObject go = Named (name);
		Console.WriteLine (go.name + (go.activeSelf ? "" : " (inactive)") + " at " + go.transform.position);
		foreach (Component c in go.GetComponents<Component> ()) {
			if (c is Transform)
				continue;
			string fields = "";
			foreach (FieldInfo f in c.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance))
				if (f.DeclaringType != typeof (Component) && f.DeclaringType != typeof (UnityEngine.Object))
					fields += " " + f.Name + "=" + Text (f.GetValue (c));
			Console.WriteLine ("  " + c.GetType ().Name + ":" + fields);
		}
	}

	static string Text (object value)
	{
		// A destroyed Unity object tests false and prints as null.
		if (value is UnityEngine.Object o)
			return o ? o.name : "null";
		if (value is IDictionary d) {
			string s = "";
			foreach (DictionaryEntry e in d)
				s += (s == "" ? "" : ",") + e.Key + ":" + Text (e.Value);
			return "{" + s + "}";
		}
		// Strings are enumerable, so they are excluded here to stay whole, quoted text.
		if (value is IEnumerable list && !(value is string)) {
			string s = "";
			foreach (object e in list)
				s += (s == "" ? "" : ",") + Text (e);
			return "[" + s + "]";
		}
		if (value is bool b)
			return b ? "true" : "false";
		// Numbers and enums format with the invariant culture, so 1.5 prints as 1.5 on every
		// machine locale.
		if (value is IFormattable f)
			return f.ToString (null, CultureInfo.InvariantCulture);
		return value == null ? "null" : "\"" + value + "\"";
	}
}
