/*
 * Each physics step maps the player truck's engine ratio, read from its VehicleAudio, onto an
 * Image fill between minFill and maxFill. Updates are skipped while the Gameplay clock is paused.
 */
using UnityEngine;
using UnityEngine.UI;
using EVP;

public class GearsIndicator : MonoBehaviour
{
	public Image gearIndicator;

	public float minFill;
	public float maxFill;

	VehicleAudio m_vehicle;

	void OnEnable ()
	{
		m_vehicle = GameObject.FindGameObjectWithTag ("truckPlayer").GetComponent<VehicleAudio> ();
	}

	void FixedUpdate() {
		DoGearCalc ();
	}


	void DoGearCalc ()
	{
		if (!gearIndicator)
			return;

		// We won't update the gear indicator if the game is paused
		if (Chronos.Singleton<Chronos.Timekeeper>.instance.Clock ("Gameplay").paused)
			return;
		
		// Mathf.Lerp clamps the ratio to 0..1; with minFill 0.2 and maxFill 0.8, a ratio of 0.5
		// gives a fill of 0.5.
		gearIndicator.fillAmount = Mathf.Lerp (minFill, maxFill, m_vehicle.engineRatio);


	}
}
