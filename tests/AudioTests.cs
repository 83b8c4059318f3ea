using UnityEngine;
using UnityEngine.Audio;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class AudioTests
{
	static AudioManager Start ()
	{
		Engine.Reset ();
		Engine.RegisterScene (0, () => {
			AudioManager audio = new GameObject ("AudioManager").AddComponent<AudioManager> ();
			audio.musicOn = new AudioMixerSnapshot { name = "MusicOn" };
			audio.musicOff = new AudioMixerSnapshot { name = "MusicOff" };
			audio.soundsOn = new AudioMixerSnapshot { name = "SoundsOn" };
			audio.soundsOff = new AudioMixerSnapshot { name = "SoundsOff" };
		});
		Engine.LoadScene (0);
		return AudioManager.instance;
	}

	[Fact]
	public void MusicToggleIsSavedAndRestoredOnTheNextStart ()
	{
		PlayerPrefs.file = System.IO.Path.GetTempFileName ();
		Assert.True (Start ().music);
		AudioManager.instance.ToggleMusic ();
		Assert.Equal (0, PlayerPrefs.GetInt ("MusicToggle"));
		Assert.False (Start ().music);
	}
}
