/*
 * Fades an Image's alpha up to maxAlpha or down to zero on request, starting fully transparent.
 * Each request replaces any fade that is still running.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(Image))]
public class DangerGlow : MonoBehaviour {

	Image img;
	public float maxAlpha = 0.5f;
	public float fadeTime = 0.5f;

	// Use this for initialization
	void Start () {
		img = GetComponent<Image> ();
		Color col = img.color;
		col.a = 0;
		img.color = col;
	}

	public void TriggerGlow (bool show) {
		// Stopping running fades first keeps an in-fade and an out-fade from changing the alpha at
		// the same time.
		StopAllCoroutines ();
		if (show) {
			StartCoroutine ("FadeIn");
		} else {
			StartCoroutine ("FadeOut");
		}
	}

	IEnumerator FadeOut () {
		Color col = img.color;
		while (col.a > 0) {
		
			// Alpha falls by 1/fadeTime per second: from 0.5 with fadeTime 0.5 it drops by 2 per
			// second, reaching zero in about 0.25 s. The last step can land below zero.
			col.a -= Time.deltaTime/fadeTime;
			img.color = col;

			yield return new WaitForEndOfFrame ();
		}
	}

	IEnumerator FadeIn () {
		Color col = img.color;
		while (col.a < maxAlpha) {
			
			// The last step can push alpha slightly above maxAlpha before the loop ends.
			col.a += Time.deltaTime/fadeTime;
			img.color = col;
			
			yield return new WaitForEndOfFrame ();
		}
	}
}
