/*
 * A pickup of one of three random kinds, chosen on enable as sprite id 0, 1 or 2, with a matching
 * icon for the off-screen pointer. Enabling resets its visuals and adds one to
 * GameControl.T_amount; touching the Player takes that one away and applies the effect of its
 * kind. Each frame Update spins the light, and Sign places a pointer at the screen edge in the
 * direction of the treasure, shown only while the treasure is off screen. GameRestart recycles it.
 */
using UnityEngine;
using System.Collections;

public class Treasure : MonoBehaviour
{
	public GameObject T_light;
	public tk2dSprite treasure;
	public GameObject P_Ducks;
	public tk2dSpriteAnimator eggbreak;
	public  GameObject sign;
	public tk2dSprite S_treasure;
	void OnEnable ()
	{
		treasure.renderer.enabled = true;
		collider2D.enabled = true;
		eggbreak.renderer.enabled =false ;
		// Restores full alpha, because EggBreak fades this sprite out before recycling.
		eggbreak.renderer.material.color = new Color (1f, 1f, 1f, 1f);
		GameEventManager.GameRestart += GameRestart;		
      
		GameControl.T_amount++;
		// Random.Range with int arguments excludes 3, so the kind is 0, 1 or 2.
		treasure.spriteId = Random.Range (0, 3);
		if (treasure.spriteId == 0) {
			S_treasure.spriteId = 4;
		}
		if (treasure.spriteId == 1) {
			S_treasure.spriteId =3;
		}
		if (treasure.spriteId == 2) {
			S_treasure.spriteId = 2;
		}
	}

	void OnDisable ()
	{
		iTween.Stop (eggbreak.gameObject);//把一切itween先暂停掉，防止下一轮回收时还是半透明
		GameEventManager.GameRestart -= GameRestart;
	}

	void GameRestart ()
	{
		this.Recycle ();
	}
	
	void Update ()
	{                
		Sign ();
		T_light.transform.Rotate (new Vector3 (0, 0, 80 * Time.deltaTime));                
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.gameObject.tag == "Player") {
			GameControl.T_amount--;
			switch (treasure.spriteId) {
			// Only the egg kind recycles later, at the end of EggBreak; the bomb and invincibility
			// kinds recycle at once.
			case  0 :
				StartCoroutine ("EggBreak");
					break;
			case  1 :
				Button.bomb_num++;
				this.Recycle ();
					break;
			case  2 :
					PlayerControl.Instance.StopCoroutine("BeHit");
					PlayerControl.isinvincible=true;
					PlayerControl.T=-4;   
					this.Recycle ();
					break;                 
			} 
		} 
	}

	void  Sign ()
	{

		Vector3 bottomLeft = Camera.main.ScreenToWorldPoint (new Vector2 (0, 0));
		// Angle from the center to the upper-right corner, taking -screen_LL as half-width and
		// half-height as the on-screen test below does. The four angles derived from it split the
		// circle into bottom, right, top and left edge sectors. Example: half-sizes of 16 by 9
		// give about 29.4°, so angles from -29.4° to 29.4° land on the right edge.
		float cornerAngle = Mathf.Atan2 (-CameraControl.screen_LL.y, -CameraControl.screen_LL.x) * Mathf.Rad2Deg;
		float upperLeftAngle = 180- cornerAngle;
		float lowerLeftAngle = cornerAngle - 180;
		float lowerRightAngle = -cornerAngle;
		Vector3 offset = treasure.transform.position - CameraControl.screencenter;
		
		float angle = Mathf.Atan2 (offset.y, offset.x) * Mathf.Rad2Deg;
		sign.transform.localEulerAngles = new Vector3 (0, 0, angle);
		if (Mathf.Abs(treasure.transform.position.x-CameraControl.screencenter.x)<-CameraControl.screen_LL.x
			&& Mathf.Abs(treasure.transform.position.y-CameraControl.screencenter.y)<-CameraControl.screen_LL.y) {				
			sign.SetActive(false);S_treasure.gameObject.SetActive(false);
		} else {
			sign.SetActive (true);
			S_treasure.gameObject.SetActive(true);
		}
		if (angle > lowerLeftAngle && angle <= lowerRightAngle) {

				// Keeps y 4.3 above the bottom edge and finds the x where the ray from the center
				// at this angle reaches that height; the other three sectors do the same against
				// edges inset 1.5 horizontally and 4.3 vertically.
				sign.transform.position = new Vector3((bottomLeft.y+4.3f-CameraControl.screencenter.y)/Mathf.Tan(angle*Mathf.Deg2Rad)+CameraControl.screencenter.x,bottomLeft.y+4.3f,0);				
		}         
		if (angle > lowerRightAngle && angle <= cornerAngle) {
			sign.transform.position = new Vector3 (2*CameraControl.screencenter.x - bottomLeft.x - 1.5f, (CameraControl.screencenter.x - bottomLeft.x - 1.5f) * Mathf.Tan (angle*Mathf.Deg2Rad) + CameraControl.screencenter.y,0);
		}
		if (angle > cornerAngle && angle <= upperLeftAngle) {
			sign.transform.position = new Vector3((CameraControl.screencenter.y-bottomLeft.y-4.3f)/Mathf.Tan(angle*Mathf.Deg2Rad)+CameraControl.screencenter.x,2*CameraControl.screencenter.y-bottomLeft.y-4.3f,0);
		}
		if (angle > upperLeftAngle || angle <= lowerLeftAngle) {
			sign.transform.position = new Vector3(bottomLeft.x+1.5f,(bottomLeft.x+1.5f-CameraControl.screencenter.x)*Mathf.Tan(angle*Mathf.Deg2Rad)+CameraControl.screencenter.y,0);
		}
		S_treasure.transform.position = new Vector3 (sign.transform.position.x, sign.transform.position.y, -0.001f);
	}

	IEnumerator EggBreak ()
	{
      
		treasure.renderer.enabled = false;
		// Disabling the collider first stops a second trigger while the egg animation plays; the
		// whole sequence takes 0.6 + 0.12 + 0.5 = 1.22 s.
		collider2D.enabled = false;
		eggbreak.renderer.enabled =true ;
		eggbreak.Play("egg");
		yield return new WaitForSeconds (0.6f);
		Instantiate (P_Ducks, transform.localPosition, Quaternion.identity);
		yield return new WaitForSeconds (0.12f);
		iTween.FadeTo (eggbreak.gameObject, 0, 0.5f);
		yield return new WaitForSeconds (0.5f);
		this.Recycle ();
	}
}
