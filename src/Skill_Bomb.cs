/*
 * Runs a bomb's timed blast. On enable it starts at scale 1.5 with its collider off and grows to
 * 2.5 over 1 s. It then plays the explosion sound, jumps to scale 5, plays the explode animation
 * and sets the camera shake flag. Finally it opens its hitbox briefly and destroys itself. A
 * GameRestart event destroys it early.
 */
using UnityEngine;
using System.Collections;

public class Skill_Bomb : MonoBehaviour
{
	private tk2dSpriteAnimator explode;
	public AudioClip Bo_explode;
	
	void Awake ()
	{
		explode = GetComponent<tk2dSpriteAnimator> ();
	}

	void OnEnable ()
	{
		GameEventManager.GameRestart += GameRestart;
		collider2D.enabled = false;
		transform.localScale = new Vector3(1.5f,1.5f,1);
		StartCoroutine ("Explode");
	}

	void OnDisable ()
	{
		GameEventManager.GameRestart -= GameRestart;
	}

	void GameRestart ()
	{
		Destroy (gameObject);
	}

	IEnumerator Explode ()
	{
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", new Vector3 (2.5f, 2.5f, 1), "time", 1f, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds (1f);
		EffectMusicController.Instance.Play (Bo_explode);
		yield return new WaitForSeconds (0.1f);		
		transform.localScale = new Vector3(5,5,1);
		// Offsets the blast 0.5 to the right and 1.5 up from where it stood.
		transform.localPosition = new Vector3(transform.position.x+0.5f,transform.position.y+1.5f,transform.position.z);
		explode.Play ("explode");
		CameraControl.isshake = true;
		yield return new WaitForSeconds (0.136f);
		// The hitbox is live for one 0.02 s physics step, so targets are hit once per bomb.
		collider2D.enabled = true;
		yield return new WaitForSeconds (0.02f);
		collider2D.enabled = false;
		// Timings after the sound add up to 0.1 + 0.136 + 0.02 + 0.354 = 0.61 s.
		yield return new WaitForSeconds (0.354f);
		Destroy (gameObject);
	}
}
