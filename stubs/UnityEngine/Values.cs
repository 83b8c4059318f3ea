// Stand-in for the Unity engine (not rebuilt): value types, time, input, logging, saved prefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }

		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01 (t); }

		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		public static Vector3 Cross (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		/// <summary>Degrees between two directions.</summary>
		public static float Angle (Vector3 a, Vector3 b)
		{
			float d = a.magnitude * b.magnitude;
			if (d < 1e-10f)
				return 0;
			return (float)Math.Acos (Mathf.Clamp (Dot (a, b) / d, -1, 1)) * Mathf.Rad2Deg;
		}

		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public override string ToString ()
		{
			return string.Format (CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;

		/// <summary>
		/// Keeps only the Euler angles it was given, while Unity's Quaternion holds x, y, z and w
		/// and computes eulerAngles from them.
		/// </summary>
		public static Quaternion Euler (float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3 (x, y, z) }; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public override string ToString ()
		{
			return string.Format (CultureInfo.InvariantCulture, "RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a);
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180);
		public const float Rad2Deg = (float)(180 / Math.PI);

		public static float Abs (float f) { return Math.Abs (f); }
		public static float Max (float a, float b) { return Math.Max (a, b); }
		public static float Min (float a, float b) { return Math.Min (a, b); }
		public static float Sign (float f) { return f >= 0 ? 1 : -1; }
		public static float Ceil (float f) { return (float)Math.Ceiling (f); }
		public static int FloorToInt (float f) { return (int)Math.Floor (f); }
		public static float Clamp (float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01 (float v) { return Clamp (v, 0, 1); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01 (t); }

		public static float SmoothStep (float from, float to, float t)
		{
			t = Clamp01 (t);
			t = -2 * t * t * t + 3 * t * t;
			return to * t + from * (1 - t);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		/// <summary>The maximum is excluded.</summary>
		public static int Range (int min, int max) { return max <= min ? min : random.Next (min, max); }

		/// <summary>Both ends included.</summary>
		public static float Range (float min, float max) { return min + (float)random.NextDouble () * (max - min); }
	}

	/// <summary>Scaled time: the engine's frames advance it.</summary>
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public enum KeyCode { Space, C }

	public static class Input
	{
		public static Vector3 mousePosition;

		public static bool GetKeyDown (KeyCode key) { return Engine.keysDown.Contains (key); }

		public static float GetAxis (string axisName) { return Engine.axes.TryGetValue (axisName, out float v) ? v : 0; }

		/// <summary>
		/// Only button 0 can ever report a press here, while Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown (int button) { return button == 0 && Engine.mouseDown; }
	}

	public static class Debug
	{
		/// <summary>True in the editor and development builds; the host plays the editor.</summary>
		public static bool isDebugBuild = true;

		public static void Log (object message) { Console.WriteLine (message); }

		/// <summary>
		/// Adds a text prefix and writes to standard output, which the tests search for, while
		/// Unity keeps the message unchanged and logs it as a warning entry.
		/// </summary>
		public static void LogWarning (object message) { Console.WriteLine ("Warning: " + message); }
	}

	public static class Application
	{
		/// <summary>Set by Quit; the host ends on it.</summary>
		public static bool quitRequested;

		/// <summary>
		/// Only sets the flag and logs, while Unity closes the running player and ignores the call
		/// in the editor.
		/// </summary>
		public static void Quit ()
		{
			quitRequested = true;
			Debug.Log ("Application quit");
		}
	}

	/// <summary>Saved choices, one "key=value" line each in a plain file, so they last across starts.</summary>
	public static class PlayerPrefs
	{
		public static string file = "playerprefs.txt";
		internal static Dictionary<string, string> data;

		static Dictionary<string, string> Data {
			get {
				if (data == null) {
					data = new Dictionary<string, string> ();
					if (File.Exists (file))
						foreach (string line in File.ReadAllLines (file)) {
							int i = line.IndexOf ('=');
							if (i > 0)
								data[line.Substring (0, i)] = line.Substring (i + 1);
						}
				}
				return data;
			}
		}

		/// <summary>
		/// Rewrites the whole file on every set, while Unity keeps changes in memory until Save or
		/// a normal quit.
		/// </summary>
		static void Set (string key, string value)
		{
			Data[key] = value;
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, string> kv in data)
				lines.Add (kv.Key + "=" + kv.Value);
			File.WriteAllLines (file, lines);
		}

		public static bool HasKey (string key) { return Data.ContainsKey (key); }

		public static int GetInt (string key)
		{
			return Data.TryGetValue (key, out string s) && int.TryParse (s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0;
		}

		public static float GetFloat (string key)
		{
			return Data.TryGetValue (key, out string s) && float.TryParse (s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0;
		}

		public static void SetInt (string key, int value) { Set (key, value.ToString (CultureInfo.InvariantCulture)); }

		public static void SetFloat (string key, float value) { Set (key, value.ToString ("R", CultureInfo.InvariantCulture)); }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string menuName;
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent (Type type) { }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
