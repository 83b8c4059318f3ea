// Stand-in for the anti-cheat package's obscured types: they hold plain values, with no
// obfuscation, and ObscuredPrefs saves plainly through PlayerPrefs.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredFloat
	{
		readonly float value;

		ObscuredFloat (float value) { this.value = value; }

		public static implicit operator ObscuredFloat (float value) { return new ObscuredFloat (value); }
		public static implicit operator float (ObscuredFloat value) { return value.value; }

		public string ToString (string format) { return value.ToString (format); }
	}

	public struct ObscuredInt
	{
		readonly int value;

		ObscuredInt (int value) { this.value = value; }

		public static implicit operator ObscuredInt (int value) { return new ObscuredInt (value); }
		public static implicit operator int (ObscuredInt value) { return value.value; }
	}

	public struct ObscuredBool
	{
		readonly bool value;

		ObscuredBool (bool value) { this.value = value; }

		public static implicit operator ObscuredBool (bool value) { return new ObscuredBool (value); }
		public static implicit operator bool (ObscuredBool value) { return value.value; }
	}

	public static class ObscuredPrefs
	{
		public static bool HasKey (string key) { return PlayerPrefs.HasKey (key); }
		public static int GetInt (string key) { return PlayerPrefs.GetInt (key); }
		public static void SetInt (string key, int value) { PlayerPrefs.SetInt (key, value); }
		public static float GetFloat (string key) { return PlayerPrefs.GetFloat (key); }
		public static void SetFloat (string key, float value) { PlayerPrefs.SetFloat (key, value); }
	}
}
