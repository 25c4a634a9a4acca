/*
 * Drives the second boss: it wanders between random points, fires the same three ring patterns as
 * the first boss through that class's shared static direction and scale, and adds UFO spawns.
 * OnEnable resets life to 390 and starts both the looping Shining light sweep and a small-UFO
 * spawn that repeats every 8 s, which GameRestart, GameOver and disappear cancel. Update moves the
 * boss, publishes its position in Boss2_P, and picks speed and cooldowns by thirds of life,
 * measuring from fire_start. In the last third an eight-UFO chain starts, and at zero life
 * disappear plays the death sequence and deactivates the boss.
 */
using UnityEngine;
using System.Collections;

public class Enemy_Boss2 : MonoBehaviour {

	public Enemy_UFO ufo;
	public Enemy_UFO_s ufo_s;
	float E_speed;
	public static float B2_life;
	float B2_life_max;
	Vector3 next_P;
	Vector3 direction;
	/// <summary>
	/// Static copy of the boss position, refreshed on every enabled frame in Update.
	/// </summary>
	public static Vector3 Boss2_P;
	public GameObject U_light;
	bool enable;
	public Pre_diamonds diamonds;
	public GameObject[] B_Die;
	/// <summary>
	/// UFO_A sets this itself, so the chain starts once per activation; only OnEnable and
	/// GameRestart clear it.
	/// </summary>
	bool isufo;
	int ufo_num;
	bool isdying;
	/// <summary>
	/// Reference time for the attack delays; Update resets it while life sits exactly on a phase
	/// boundary.
	/// </summary>
	float fire_start;
	/// <summary>
	/// False means Boss2_M must pick a new target point.
	/// </summary>
	bool isnext;
	public B_Bullet B_bullet ;
	float fire0_CD;
	float fire1_CD;
	float fire2_CD;
	public AudioClip B_behit;
	public AudioClip B_die;
	public AudioClip B_explode;

	// Use this for initialization
	void Start () {
		isufo = false;
		isdying = false;
		isnext = false;
		// Start runs once, so the two UFO pools are made only here, not on each activation.
		ufo.CreatePool ();
		ufo_s.CreatePool ();
	}

	void OnEnable () {
		renderer.material.color = new Color (1f, 1f, 1f, 1f);
		enable = true;
		isufo = false;
		isdying = false;
		ufo_num = 0;
		GameEventManager.GameRestart += GameRestart;
		// Shining restarts itself, so this begins a loop that runs until the object is
		// deactivated.
		StartCoroutine ("Shining");
		GameEventManager.GameOver += GameOver;
		B_Die [0].renderer.enabled = false;
		B_Die [1].renderer.enabled = false;
		B_Die [2].renderer.enabled = false;
		B_Die [3].renderer.enabled = false;
		B_Die [4].renderer.enabled = false;
		E_speed = 3f;
		B2_life = 390f;
		B2_life_max = 390f;
		PlayerControl.E_amount++;
		// The first small UFO arrives 8 s after activation, then one every 8 s.
		InvokeRepeating ("UFO_s_A", 8f, 8f);
	}
	void OnDisable () {
		GameEventManager.GameRestart -= GameRestart;
		GameEventManager.GameOver -= GameOver;
		PlayerControl.E_amount--;
	}
	void GameRestart () {
		transform.localPosition = new Vector3 (21.41134f, 15.88054f, -0.01f);
		CancelInvoke ("UFO_s_A");
		isufo = false;
		isdying = false;
		isnext = false;
		ufo_num = 0;
		gameObject.SetActive (false);

	}
	void GameOver () {
		CancelInvoke ("UFO_s_A");
		rigidbody2D.velocity = new Vector3 (0f, 0f, 0f);
		enable = false;
	}

	void Update () {
		// Any tint that lowers green, such as the red hit flash, queues recolor 0.15 s later;
		// another is queued on each frame the tint lasts.
		if (gameObject.renderer.material.color.g != 1f) {
			Invoke ("recolor", 0.15f);
		}
		if (enable) {
		
			// The death sequence holds the boss where it fell.
			if (!isdying)
				Boss2_M ();
			Boss2_P = transform.position;
			if (B2_life <= 0 && !isdying)
				StartCoroutine ("disappear");
			// With a maximum of 390 the phases are above 260, between 130 and 260, and between 0
			// and 130, all strict, so at exactly 260 or 130 no block fires that frame. Speed rises
			// 3, 4, 5 and cooldowns shrink 6, 4.5, 3 s.
			if (B2_life > B2_life_max / 3f * 2f) {
				E_speed = 3f;
				if (Time.time - fire_start >= 3f)
					B_fire0 (6f);
				if (Time.time - fire_start >= 5f)
					B_fire1 (6f);
				if (Time.time - fire_start>= 7f)
					B_fire2 (6f);
			}
			if (B2_life > B2_life_max / 3f && B2_life < B2_life_max * 2f / 3f) {
				E_speed = 4f;
				if (Time.time - fire_start >= 3f)
					B_fire0 (4.5f);
				if (Time.time - fire_start >= 4.5)
					B_fire1 (4.5f);
				if (Time.time - fire_start >= 6f)
					B_fire2 (4.5f);
			}
			if (B2_life > 0 && B2_life < B2_life_max / 3f) {
				// UFO_A sets isufo at once, so only the first phase-three frame starts the chain.
				if (!isufo)
					StartCoroutine ("UFO_A");
				E_speed = 5f;
				if (Time.time - fire_start >= 3f)
					B_fire0 (3f);
				if (Time.time - fire_start >= 4f)
					B_fire1 (3f);
				if (Time.time - fire_start >= 5f)
					B_fire2 (3f);
			}
			// While life equals exactly 390, 260 or 130, fire_start moves to the current time each
			// frame, so the next phase's delays count from the last frame on that value. Example:
			// a hit at 20 s taking life from 390 to 389 lets fire0 go from about 23 s. If a hit
			// skips past 260 or 130, fire_start keeps its older value and the delays may already
			// be met.
			if (B2_life == B2_life_max || B2_life == B2_life_max / 3f || B2_life == B2_life_max * 2f / 3f)
				fire_start = Time.time;
		}
	}

	/// <summary>
	/// Writes Enemy_Boss1's static direction and scale before each Spawn, the same fields the first
	/// boss uses. Fires once Time.time passes fire0_CD, then moves it CD seconds ahead; the eight
	/// directions all have length 5.
	/// </summary>
	void B_fire0 (float CD) {
		if (Time.time > fire0_CD) {
			fire0_CD = Time.time + CD;
			for (int i = 0; i < 8; i++) {
				switch (i) {
				case 0:
					
					Enemy_Boss1.B_B_Direction = new Vector3 (0f, 5f, 0f);
					break;
				case 1:

					Enemy_Boss1.B_B_Direction = new Vector3 (3f, 4f, 0f);
					break;
				case 2:

					Enemy_Boss1.B_B_Direction = new Vector3 (5f, 0f, 0f);
					break;
				case 3:

					Enemy_Boss1.B_B_Direction = new Vector3 (3f, -4f, 0f);
					break;
				case 4:

					Enemy_Boss1.B_B_Direction = new Vector3 (0f, -5f, 0f);
					break;
				case 5:

					Enemy_Boss1.B_B_Direction = new Vector3 (-3f, -4f, 0f);
					break;
				case 6:

					Enemy_Boss1.B_B_Direction = new Vector3 (-5f, 0f, 0f);
					break;
				case 7:

					Enemy_Boss1.B_B_Direction = new Vector3 (-3f, 4f, 0f);
					break;
				}
	
				Enemy_Boss1.B_B_Scale = new Vector3 (3f, 3f, 1f);
				B_bullet.Spawn (transform.localPosition);
			}
		}
	}

	/// <summary>
	/// Four axis directions of length 5, on its own cooldown.
	/// </summary>
	void B_fire1 (float CD) {
		if (Time.time > fire1_CD) {
			fire1_CD = Time.time + CD;

			for (int i = 0; i < 4; i++) {
				switch (i) {
				case 0:
					
					Enemy_Boss1.B_B_Direction = new Vector3 (0f, 5f, 0f);
					break;
				case 1:

					Enemy_Boss1.B_B_Direction = new Vector3 (5f, 0f, 0f);
					break;
				case 2:

					Enemy_Boss1.B_B_Direction = new Vector3 (0f, -5f, 0f);
					break;
				case 3:

					Enemy_Boss1.B_B_Direction = new Vector3 (-5f, 0f, 0f);
					break;
				}

				Enemy_Boss1.B_B_Scale = new Vector3 (3f, 3f, 1f);
				B_bullet.Spawn (transform.localPosition);
			}
		}
	}

	/// <summary>
	/// Four diagonals of length 5, completing fire0's ring together with fire1.
	/// </summary>
	void B_fire2 (float CD) {
		if (Time.time > fire2_CD) {
			fire2_CD = Time.time + CD;

			for (int i = 0; i < 4; i++) {
				switch (i) {
				case 0:
					
					Enemy_Boss1.B_B_Direction = new Vector3 (3f, 4f, 0f);
					break;
				case 1:

					Enemy_Boss1.B_B_Direction = new Vector3 (3f, -4f, 0f);
					break;
				case 2:

					Enemy_Boss1.B_B_Direction = new Vector3 (-3f, -4f, 0f);
					break;
				case 3:

					Enemy_Boss1.B_B_Direction = new Vector3 (-3f, 4f, 0f);
					break;
				}

				Enemy_Boss1.B_B_Scale = new Vector3 (3f, 3f, 1f);
				B_bullet.Spawn (transform.localPosition);
			}
		}
	}

	/// <summary>
	/// Same damage as the first boss (B_power, 1 and 7), with the sound and flash only when the hit
	/// leaves life above zero. There are no blood sprites here, and the bomb is not recycled.
	/// </summary>
	void OnTriggerEnter2D (Collider2D other) {
		if (other.gameObject.tag == "P_Bullet") {
			other.Recycle ();
			if (B2_life>Shop.B_power) {
				EffectMusicController.Instance.Play (B_behit);
				iTween.ColorFrom (gameObject, new Color32 (255, 0, 0, 255), 0.15f);
				Invoke ("recolor", 0.15f);
			}
			B2_life -= Shop.B_power;
		}
		if (other.gameObject.tag == "D_Bullet") {
			other.Recycle ();
			if (B2_life>1) {
				EffectMusicController.Instance.Play (B_behit);
				iTween.ColorFrom (gameObject, new Color32 (255, 0, 0, 255), 0.15f);
				Invoke ("recolor", 0.15f);
			}
			B2_life -= 1;
		}
		if (other.gameObject.tag == "P_Bomb") {
			if (B2_life>7) {
				EffectMusicController.Instance.Play (B_behit);
				iTween.ColorFrom (gameObject, new Color32 (255, 0, 0, 255), 0.15f);
				Invoke ("recolor", 0.15f);
			}
			B2_life -= 7;
		}
	}
		
	/// <summary>
	/// Picks a random target with x from -30 to 30 and y from -20 to 20, then heads there at
	/// E_speed. Velocity uses the direction from the previous call before direction is recomputed;
	/// within 1 unit of the target isnext clears, so the next call picks a new point. Example:
	/// target (12, 16) from the origin is 20 away, unit (0.6, 0.8), and at speed 4 the velocity is
	/// (2.4, 3.2).
	/// </summary>
	void Boss2_M () {
		if (!isnext) {
			isnext = true;
			float x = Random.Range (-30f, 30f);
			float y = Random.Range (-20f, 20f);
			next_P = new Vector3 (x, y, -0.01f);
			direction = next_P - transform.localPosition;
		}
		// Button.Skill_Time holds the boss in place without changing its target.
		if (Button.Skill_Time) {
			rigidbody2D.velocity = new Vector3 (0f, 0f, 0f);
		}else
			rigidbody2D.velocity = direction / direction.magnitude * E_speed;
		direction = next_P - transform.localPosition;
		if (direction.magnitude < 1f) {
			isnext = false;
		}
	}
	/// <summary>
	/// Called by InvokeRepeating; spawns a small UFO at the boss's world position.
	/// </summary>
	void UFO_s_A () {
		ufo_s.Spawn (transform.position);
	}
	/// <summary>
	/// Clears the hit tint on both the body and U_light.
	/// </summary>
	void recolor () {
		U_light.renderer.material.color = new Color (1f, 1f, 1f, 1f);
		renderer.material.color = new Color (1f, 1f, 1f, 1f);
	}
	/// <summary>
	/// Each UFO appears 5 units above the boss's current local position, eight in all over about 4
	/// s.
	/// </summary>
	IEnumerator UFO_A () {
		isufo = true;
		// ufo_num counts the UFOs spawned, one every half second. The chain stops after the eighth.
		ufo_num++;
		ufo.Spawn (new Vector3 (transform.localPosition.x, transform.localPosition.y + 5f, 0f));
		yield return new WaitForSeconds (.5f);
		if (ufo_num < 8) {
			StartCoroutine ("UFO_A");
		} else
			StopCoroutine ("UFO_A");
	}
	/// <summary>
	/// Steps U_light through seven local positions 0.1 s apart, x from -1.85 to 1.85 with y lowest
	/// at the centre, then starts itself again, so the sweep repeats every 0.7 s.
	/// </summary>
	IEnumerator Shining () {
		U_light.transform.localPosition = new Vector3 (-1.85f, .7f, -0.001f);
		yield return new WaitForSeconds (0.1f);
		U_light.transform.localPosition = new Vector3 (-1.3f, 0.58f, -0.001f);
		yield return new WaitForSeconds (0.1f);
		U_light.transform.localPosition = new Vector3 (-.7f, .5f, -0.001f);
		yield return new WaitForSeconds (0.1f);
		U_light.transform.localPosition = new Vector3 (0f, .42f, -0.001f);
		yield return new WaitForSeconds (0.1f);
		U_light.transform.localPosition = new Vector3 (.7f, .5f, -0.001f);
		yield return new WaitForSeconds (0.1f);
		U_light.transform.localPosition = new Vector3 (1.3f, 0.58f, -0.001f);
		yield return new WaitForSeconds (0.1f);
		U_light.transform.localPosition = new Vector3 (1.85f, .7f, -0.001f);
		yield return new WaitForSeconds (0.1f);
		StartCoroutine ("Shining");
	}
	/// <summary>
	/// Cancels the small-UFO spawns, sets isdying so Update starts this once and stops calling
	/// Boss2_M, and zeroes velocity. Five B_Die sprites fire 0.1 s apart, two diamonds drop 0.5 to
	/// either side, the fade runs, and after about 1.1 s in all the reward is paid: 300 score, a
	/// life if P_life is below Lv_life + 3, and the next stage.
	/// </summary>
	IEnumerator disappear () {
		CancelInvoke ("UFO_s_A");
		isdying=true;
		GameControl.kills++;
		GameControl.amount_kills += GameControl.kills;
		rigidbody2D.velocity = new Vector3 (0f, 0f, 0f);
		B_Die [0].renderer.enabled = true;
		B_Die [0].GetComponent<tk2dSpriteAnimator> ().Play ("B_Die");
		EffectMusicController.Instance.Play (B_explode);
		yield return new WaitForSeconds (0.1f);		
		B_Die [1].renderer.enabled = true;
		B_Die [1].GetComponent<tk2dSpriteAnimator> ().Play ("B_Die");
		EffectMusicController.Instance.Play (B_explode);
		yield return new WaitForSeconds (0.1f);
		B_Die [2].renderer.enabled = true;
		B_Die [2].GetComponent<tk2dSpriteAnimator> ().Play ("B_Die");
		EffectMusicController.Instance.Play (B_explode);
		yield return new WaitForSeconds (0.1f);
		B_Die [3].renderer.enabled = true;
		B_Die [3].GetComponent<tk2dSpriteAnimator> ().Play ("B_Die");
		EffectMusicController.Instance.Play (B_explode);
		yield return new WaitForSeconds (0.1f);
		B_Die [4].renderer.enabled = true;
		B_Die [4].GetComponent<tk2dSpriteAnimator> ().Play ("B_Die");
		EffectMusicController.Instance.Play (B_explode);
		EffectMusicController.Instance.Play (B_die);
		diamonds.Spawn (new Vector3 (transform.position.x - .5f, transform.position.y, 0f));
		diamonds.Spawn (new Vector3 (transform.position.x + .5f, transform.position.y, 0f));
		yield return new WaitForSeconds (0.2f);
		iTween.FadeTo (gameObject, 0f, 0.3f);
		yield return new WaitForSeconds (0.5f);
		if (Shop.P_life - Shop.Lv_life < 3)
			Shop.P_life++;
		GameControl.score += 300;
		GameControl.kills = 0;
		GameControl.stage++;
		GameControl.bosstime = false;
		// Deactivation runs OnDisable, which unsubscribes the events and lowers E_amount.
		gameObject.SetActive (false);
	}
}
