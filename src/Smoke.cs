/*
 * Fades its object to transparent over 0.3 s on enable and then recycles it; OnDisable restores
 * opaque white so that a reused instance starts visible.
 */
using UnityEngine;
using System.Collections;


public class Smoke : MonoBehaviour {

	void OnEnable ()
	{
		GameEventManager.GameRestart += GameRestart;
		StartCoroutine ("FadeOut");

    }
	
	void GameRestart ()
	{
		this.Recycle ();
	}
	void  OnDisable()
	{

		GameEventManager.GameRestart -= GameRestart;
		renderer.material.color = new Color(1,1,1,1);
	}
	IEnumerator FadeOut()
	{
		iTween.FadeTo (gameObject, 0, 0.3f);
		yield return new WaitForSeconds (0.3f);
		this.Recycle ();
	}
}
