// Stand-in for the Chronos time-control package: named global clocks that pause, and timelines
// that read their clock's time.
using System.Collections;
using UnityEngine;

namespace Chronos
{
	public static class Singleton<T> where T : Component
	{
		public static T instance { get { return Object.FindObjectOfType<T> (); } }
	}

	public class Timekeeper : MonoBehaviour
	{
		public bool HasClock (string key) { return Clock (key) != null; }

		public GlobalClock Clock (string key)
		{
			foreach (GlobalClock clock in FindObjectsOfType<GlobalClock> ())
				if (clock.key == key)
					return clock;
			return null;
		}
	}

	public class GlobalClock : MonoBehaviour
	{
		public string key;
		public bool paused;
	}

	/// <summary>Time as the named global clock sees it: zero while that clock is paused.</summary>
	public class Timeline : MonoBehaviour
	{
		public string globalClockKey = "Gameplay";

		public float deltaTime {
			get {
				GlobalClock clock = Singleton<Timekeeper>.instance.Clock (globalClockKey);
				return clock.paused ? 0 : Time.deltaTime;
			}
		}

		public Coroutine WaitForSeconds (float seconds) { return StartCoroutine (Waiting (seconds)); }

		IEnumerator Waiting (float seconds)
		{
			for (float waited = 0; waited < seconds; waited += deltaTime)
				yield return null;
		}
	}
}
