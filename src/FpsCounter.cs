/*
 * Shows average frames per second, measured over windows of updateInterval seconds, in a Text. The
 * counter is hidden at start and toggled with the Space key.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
[RequireComponent(typeof(CanvasGroup))]
public class FpsCounter : MonoBehaviour {

	public float updateInterval = 0.5f;
	public Text fpsLabel;

	float accum;
	float frames;
	float timeleft;

	CanvasGroup cg;

	void Start ()
	{
		fpsLabel = GetComponent<Text> ();
		cg = GetComponent<CanvasGroup> ();
		cg.alpha = 0;
		timeleft = updateInterval;
	}

	void Update()
	{
		// The window counts scaled time, so at timeScale 0.5 a 0.5 s window lasts about one real
		// second.
		timeleft -= Time.deltaTime;
		// Multiplying by timeScale undoes the scaling in deltaTime: a real 1/60 s frame at
		// timeScale 0.5 has deltaTime 1/120, and 0.5 × 120 still adds 60.
		accum += Time.timeScale/Time.deltaTime;
		frames++;

		if( timeleft <= 0.0 )
		{
			// Shows the mean of the per-frame rates, then resets the window.
			fpsLabel.text = "FPS - " + ( accum/frames ).ToString("f2");
			timeleft = updateInterval;
			accum = 0;
			frames = 0;		
		}

		if (Input.GetKeyDown (KeyCode.Space)) {
			if (cg.alpha == 0) {
				cg.alpha = 1;
			} else {
				cg.alpha = 0;
			}
		}
	}
}
