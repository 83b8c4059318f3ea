/*
 * Keeps one instance across scene loads and, as scenes load, applies a preset's skybox and three
 * tagged lights' colours and intensities. Scene 2 gets a random preset after the tutorial and the
 * default before it; scene 5 gets a random one; scene 3 gets the last choice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DayTimeManager : MonoBehaviour
{
	public static DayTimeManager instance;

	public DayTimePreset[] presets;
	public int defaultPresetIndex;
	private int currentPresetIndex;

	private void Awake()
	{
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			// Any later copy destroys itself, so the first instance and its stored preset index
			// survive.
			DestroyImmediate (gameObject);
		}
	}

	void OnLevelWasLoaded(int level)
	{
		switch (level) {
		case 1:
			break;
		case 2:
			if (GameManager.instance.tutorialCompleted == 1) {
				SetRandomDayTime();
			} else {
				SetDefaultDayTime ();
			}
			break;
		case 3:
			SetCurrentDayTime ();
			break;
		case 4:
			break;
		case 5:
			SetRandomDayTime();
			break;
		}
	}

	void Start () 
	{
		// Seeds the index once; SetDefaultDayTime leaves it unchanged, so scene 3 repeats the last
		// random pick or this default.
		currentPresetIndex = defaultPresetIndex;
	}
	
	void SetDayTime(int i) 
	{
		//Setting skybox material
		Camera.main.GetComponent<Skybox>().material = presets[i].skybox;

		//Setting main light preset
		Light lightMain = GameObject.FindGameObjectWithTag ("lightMain").GetComponent<Light> ();
		lightMain.color = presets [i].lightMainColor;
		lightMain.intensity = presets [i].lightMainIntensity;

		//Setting rim light preset
		Light lightRim = GameObject.FindGameObjectWithTag ("lightRim").GetComponent<Light> ();
		lightRim.color = presets [i].lightRimColor;
		lightRim.intensity = presets [i].lightRimIntensity;

		//Setting trucks rim light preset
		Light lightRimTrucks = GameObject.FindGameObjectWithTag ("lightRimTrucks").GetComponent<Light> ();
		lightRimTrucks.color = presets [i].lightRimTrucksColor;
		lightRimTrucks.intensity = presets [i].lightRimTrucksIntensity;
	}

	void SetDefaultDayTime ()
	{
		SetDayTime (defaultPresetIndex);
	}

	void SetCurrentDayTime ()
	{
		SetDayTime (currentPresetIndex);
	}

	void SetRandomDayTime ()
	{
		// Integer Random.Range excludes the upper bound, so the index stays within presets.
		currentPresetIndex = Random.Range (0, presets.Length);
		SetDayTime (currentPresetIndex);
	}
}
