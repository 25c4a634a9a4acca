// Stand-in for 2D Toolkit (a renderer, not rebuilt): sprites are their ids, texts their strings, and an
// animator only keeps which clip plays and for how long.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public int spriteId;
}

public class tk2dClippedSprite : tk2dSprite
{
	public Rect ClipRect = new Rect (0, 0, 1, 1);
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = new Color (1, 1, 1, 1);
}

public class tk2dSpriteAnimationClip
{
	public string name;
	public int frames;
	public float fps;
	public bool loop;

	public tk2dSpriteAnimationClip (string name, int frames, float fps, bool loop)
	{
		this.name = name;
		this.frames = frames;
		this.fps = fps;
		this.loop = loop;
	}
}

/// <summary>A library of clips, shared by the animators that use it.</summary>
public class tk2dSpriteAnimation
{
	public tk2dSpriteAnimationClip[] clips;

	public tk2dSpriteAnimation (params tk2dSpriteAnimationClip[] clips) { this.clips = clips; }
}

/// <summary>
/// Plays one clip at a time on scaled time. A clip that is not looping stops after its frames have run
/// at its fps; the fps may change while it plays.
/// </summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;
	tk2dSpriteAnimationClip current;
	float played;
	float lastTime;

	public tk2dSpriteAnimationClip GetClipByName (string clipName)
	{
		foreach (var clip in Library.clips)
			if (clip.name == clipName)
				return clip;
		return null;
	}

	/// <summary>Frames run so far, brought up to the present time at the clip's present fps.</summary>
	void Advance ()
	{
		if (current != null)
			played += (Time.time - lastTime) * current.fps;
		lastTime = Time.time;
	}

	public bool IsPlaying (string clipName)
	{
		Advance ();
		return current != null && current.name == clipName && (current.loop || played < current.frames);
	}

	/// <summary>Playing the clip that is already playing does not restart it.</summary>
	public void Play (string clipName)
	{
		if (IsPlaying (clipName))
			return;
		current = GetClipByName (clipName);
		played = 0;
		lastTime = Time.time;
	}
}
