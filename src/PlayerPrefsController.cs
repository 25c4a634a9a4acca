using UnityEngine;

/// <summary>
/// Sound toggles for Button.MusicOnClick, which saves the setting itself. Made on first use as an
/// object of its own.
/// </summary>
public class PlayerPrefsController : MonoBehaviour {
	static PlayerPrefsController instance;

	public static PlayerPrefsController Instance {
		get {
			if (instance == null)
				instance = new GameObject ("PlayerPrefsController").AddComponent<PlayerPrefsController> ();
			return instance;
		}
	}

	public void ChangeBgMusicState ()
	{
		AudioSource music = BackgroundMusicController.Instance.musicSource;
		music.mute = !music.mute;
	}

	public void ChangeSoundEffectState ()
	{
		EffectMusicController effects = EffectMusicController.Instance;
		effects.effectSource.mute = !effects.effectSource.mute;
		effects.loopSource.mute = !effects.loopSource.mute;
	}
}
