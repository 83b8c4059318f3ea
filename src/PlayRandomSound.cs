/*
 * Plays one clip chosen at random from the list, at the half volume set on start.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlayRandomSound : MonoBehaviour
{
	AudioSource source;
	public AudioClip[] audioClips;
	float volume = 0.5f;

	void Start () 
	{
		source = GetComponent<AudioSource> ();
		source.volume = volume;
	}
	
	public void PlayRandomClip ()
	{
		int i = Random.Range (0, audioClips.Length);

		source.PlayOneShot (audioClips [i]);
	}
}
