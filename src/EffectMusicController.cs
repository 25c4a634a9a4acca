using UnityEngine;

/// <summary>
/// Plays sound effects: one-shots on one source, and a looping effect on a second source until
/// Stop. Made on first use as an object of its own; it starts muted when the sound setting is
/// saved as off (-1).
/// </summary>
public class EffectMusicController : MonoBehaviour {
	static EffectMusicController instance;
	public AudioSource effectSource;
	public AudioSource loopSource;

	public static EffectMusicController Instance {
		get {
			if (instance == null) {
				GameObject go = new GameObject ("EffectMusicController");
				AudioSource source = go.AddComponent<AudioSource> ();
				instance = go.AddComponent<EffectMusicController> ();
				instance.effectSource = source;
				instance.loopSource = go.AddComponent<AudioSource> ();
				bool mute = PlayerPrefs.HasKey ("sound") && PlayerPrefs.GetInt ("sound") == -1;
				instance.effectSource.mute = mute;
				instance.loopSource.mute = mute;
			}
			return instance;
		}
	}

	public void Play (AudioClip clip)
	{
		effectSource.PlayOneShot (clip);
	}

	/// <summary>Plays the clip looping until Stop (the mode the scripts give is "loop").</summary>
	public void Play (AudioClip clip, string mode)
	{
		loopSource.clip = clip;
		loopSource.loop = true;
		loopSource.Play ();
	}

	public void Stop ()
	{
		loopSource.Stop ();
	}
}
