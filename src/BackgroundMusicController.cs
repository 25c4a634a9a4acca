using UnityEngine;

/// <summary>
/// Plays the looping background music. Made on first use as an object of its own; it starts muted
/// when the sound setting is saved as off (-1).
/// </summary>
public class BackgroundMusicController : MonoBehaviour {
	static BackgroundMusicController instance;
	public AudioSource musicSource;

	public static BackgroundMusicController Instance {
		get {
			if (instance == null) {
				GameObject go = new GameObject ("BackgroundMusicController");
				AudioSource source = go.AddComponent<AudioSource> ();
				instance = go.AddComponent<BackgroundMusicController> ();
				instance.musicSource = source;
				instance.musicSource.mute = PlayerPrefs.HasKey ("sound") && PlayerPrefs.GetInt ("sound") == -1;
			}
			return instance;
		}
	}

	/// <summary>Switches to the clip; the clip that is already playing goes on undisturbed.</summary>
	public void Play (AudioClip clip)
	{
		if (musicSource.clip == clip && musicSource.isPlaying)
			return;
		musicSource.clip = clip;
		musicSource.loop = true;
		musicSource.Play ();
	}
}
