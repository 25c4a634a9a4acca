/*
 * Drives the first boss: it walks toward the player, fires timed bullet patterns from a pool,
 * takes damage from tagged triggers, and plays a staged death before deactivating itself. Update
 * is the hub: it checks life, calls Enemy_Move while ismove is set, and, while the walk clip
 * plays, measures time from cycle_start to fire the three ring patterns and then the fire
 * coroutine. Life thresholds at two thirds and one third of B1_life_max pick shorter cooldowns,
 * speed bursts and more volleys. OnEnable resets all fight state, so the same object can be
 * reactivated for a fresh fight.
 */
using UnityEngine;
using System.Collections;

public class Enemy_Boss1 : MonoBehaviour {
	public B_Bullet B_bullet ;
	tk2dSpriteAnimator boss1;
	public tk2dSpriteAnimator blood0;
	public tk2dSpriteAnimator blood1;
	public tk2dSpriteAnimator explode;
	float fire0_CD;
	float fire1_CD;
	float fire2_CD;
	float E_speed;
	/// <summary>
	/// Static, so one life value is shared by every instance of this class. Hits can push it below
	/// zero; Update treats any value at or below zero as dead.
	/// </summary>
	public static float B1_life;
	float B1_life_max;
	/// <summary>
	/// Scale and direction for the next bullet. Each firing method writes both just before every
	/// Spawn call, and Enemy_Boss2 writes these same fields.
	/// </summary>
	public static Vector3 B_B_Scale;
	public static Vector3 B_B_Direction;
	/// <summary>
	/// Cleared by fire() while the boss stands and shoots, which stops Update from calling
	/// Enemy_Move.
	/// </summary>
	bool ismove;
	public GameObject[] B_Die;
	/// <summary>
	/// Set false by GameOver, which freezes all of Update's logic until the next OnEnable.
	/// </summary>
	bool enable;
	public Pre_diamonds diamonds;
	/// <summary>
	/// Tells Update that cycle_start already holds the start of the current walk cycle.
	/// </summary>
	bool iscycle;
	float cycle_start;
	bool isdying;
	public AudioClip B_behit;
	public AudioClip B_die;
	public AudioClip B_explode;

	// Use this for initialization
	void Awake () {
		ismove = true;

		// Awake runs once per object, while OnEnable runs on every activation, so the pool is made
		// only here.
		B_bullet.CreatePool ();
		boss1 = GetComponent<tk2dSpriteAnimator> ();
		boss1.GetClipByName ("Boss1_walk").fps = 9;


	}
	void OnEnable  () {
		// Restores opaque white and re-enables the collider, undoing the fade and the collider
		// shutdown that disappear leaves behind.
		renderer.material.color = new Color (1f, 1f, 1f, 1f);
		collider2D.enabled = true;
		enable = true;
		GameEventManager.GameRestart += GameRestart;
		GameEventManager.GameOver += GameOver;
		explode.renderer.enabled = false;
		B_Die [0].renderer.enabled = false;
		B_Die [1].renderer.enabled = false;
		B_Die [2].renderer.enabled = false;
		B_Die [3].renderer.enabled = false;
		B_Die [4].renderer.enabled = false;
		iscycle = false;
		isdying = false;
		ismove = true;
		boss1.GetClipByName ("Boss1_walk").fps = 9;
		// Counts this boss as a live enemy; OnDisable lowers the count again, so each activation
		// and deactivation stay paired.
		PlayerControl.E_amount++;
		E_speed = 3f;
		// With a maximum of 300, phase one is life above 200, phase two above 100 up to 200, and
		// phase three above 0 up to 100.
		B1_life_max = 300f;
		B1_life = B1_life_max;

	}
	void OnDisable () {
		GameEventManager.GameRestart -= GameRestart;
		GameEventManager.GameOver -= GameOver;
		// Stopping coroutines can cut fire or disappear short with ismove or iscycle left
		// mid-sequence; OnEnable sets both again.
		StopAllCoroutines ();
		PlayerControl.E_amount--;
	}
	void GameRestart () {
		// Moves back to the fixed spawn point before deactivating, so the next activation starts
		// there.
		transform.localPosition = new Vector3 (-22.94411f, 18.26385f, -0.01f);
		gameObject.SetActive (false);

	}
	void GameOver () {
		// Only velocity and the enable flag change here; coroutines already running keep going.
		rigidbody2D.velocity = new Vector3 (0f, 0f, 0f);
		enable = false;
	}
	// Update is called once per frame
	void Update () {
		if (enable) {
			// The blood sprites stay visible only while the Blood0 clip plays; both are hidden
			// once it ends.
			if (!blood0.IsPlaying ("Blood0")) {
				blood0.renderer.enabled = false;
				blood1.renderer.enabled = false;
			}
			if (B1_life <= 0) {
				// isdying is set at the start of disappear, so the death sequence is started only
				// once.
				if (!isdying)
					StartCoroutine ("disappear");
			} else if (ismove)
				Enemy_Move ();
			if (boss1.IsPlaying ("Boss1_walk")) {
				// cycle_start marks when the walk cycle began. fire() clears iscycle, which restarts
				// every attack timer below.
				if (!iscycle) {
					cycle_start = Time.time;
					iscycle = true;
				}
				// Phase one. Example: with cycle_start at 0 s, the eight-way ring fires at 3 s
				// (next allowed at 10.5 s because of the 7.5 s cooldown), the cross at 5.5 s, the
				// diagonals at 8 s, and the fire coroutine at 12 s.
				if (B1_life > B1_life_max / 3f * 2f) {
					if (Time.time - cycle_start >= 3f)
						B_fire0 (7.5f);
					if (Time.time - cycle_start >= 5.5f)
						B_fire1 (7.5f);
					if (Time.time - cycle_start >= 8f)
						B_fire2 (7.5f);
					// StartCoroutine is called on each frame past 12 seconds until fire() stops
					// the walk clip. A new cycle_start is taken only when fire() ends and the walk
					// resumes.
					if (Time.time - cycle_start >= 12f)
						StartCoroutine ("fire");
				}
				// Phase two: for the first 4 s of each cycle the walk runs at 14 fps and speed 4,
				// then drops back to 9 fps and speed 3; cooldowns shorten to 6 s and fire starts
				// at 10 s.
				if (B1_life > B1_life_max / 3f && B1_life <= B1_life_max * 2f / 3f) {
					if (Time.time - cycle_start <= 4f) {
						boss1.GetClipByName ("Boss1_walk").fps = 14;
						E_speed = 4f;
					} else {
						boss1.GetClipByName ("Boss1_walk").fps = 9;
						E_speed = 3f;
					}

					if (Time.time - cycle_start >= 3f)
						B_fire0 (6f);
					if (Time.time - cycle_start >= 5f)
						B_fire1 (6f);
					if (Time.time - cycle_start >= 7f)
						B_fire2 (6f);
					if (Time.time - cycle_start >= 10f)
						StartCoroutine ("fire");
				}
				// Phase three: the burst lasts 5 s at 20 fps and speed 5, with 4.5 s cooldowns.
				if (B1_life > 0 && B1_life <= B1_life_max / 3f) {
					if (Time.time - cycle_start <= 5f) {
						boss1.GetClipByName ("Boss1_walk").fps = 20;
						E_speed = 5f;
					} else {
						boss1.GetClipByName ("Boss1_walk").fps = 9;
						E_speed = 3f;
					}

					if (Time.time - cycle_start >= 3f)
						B_fire0 (4.5f);
					if (Time.time - cycle_start >= 4.5f)
						B_fire1 (4.5f);
					if (Time.time - cycle_start >= 6f)
						B_fire2 (4.5f);
					if (Time.time - cycle_start >= 10f)
						StartCoroutine ("fire");
				}
			}
		}
	}

	/// <summary>
	/// Divides by the length to give a unit vector. Enemy_Move calls it only when the player is at
	/// least 0.5 away on one axis, so the length is never zero there.
	/// </summary>
	Vector3 vector (Vector3 x) {
		x /= Mathf.Sqrt (x.x * x.x + x.y * x.y + x.z * x.z);
		return x;
	}

	void Enemy_Move () {

		boss1.Play ("Boss1_walk");
		// Points from the boss to the player; the sign of x mirrors localScale.x to face that way,
		// and at exactly 0 the scale is left as it was.
		Vector3 player_dist = PlayerControl.player_P - transform.localPosition;
		if (player_dist.x > 0)
			transform.localScale = new Vector3 (1f, 1f, 1f);
		if (player_dist.x < 0)
			transform.localScale = new Vector3 (-1f, 1f, 1f);
		if (Mathf.Abs (player_dist.x) < 0.5 && Mathf.Abs (player_dist.y) < 0.5) {
			rigidbody2D.velocity = new Vector3 (0f, 0f, 0f);
		} else {
			// Button.Skill_Time holds the boss still even though the walk clip keeps playing.
			if (Button.Skill_Time) {
				rigidbody2D.velocity = new Vector3 (0f, 0f, 0f);
			} else {
				// Example: a player 6 right and 8 up gives the unit vector (0.6, 0.8), which at
				// speed 3 is a velocity of (1.8, 2.4).
				rigidbody2D.velocity = vector (player_dist) * E_speed;
			}
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		// Damage per hit: a P_Bullet takes Shop.B_power, a D_Bullet 1 and a P_Bomb 7. Sound, flash
		// and blood play only when the hit leaves life above zero and Blood0 is not already
		// playing, so rapid hits don't restart the effect. Bullets are recycled; the bomb is not.
		if (other.gameObject.tag == "P_Bullet") {
			other.Recycle ();
			if (B1_life>Shop.B_power) {
				if (!blood0.IsPlaying ("Blood0")) {
					EffectMusicController.Instance.Play (B_behit);
					// ColorFrom snaps to red and tweens back; recolor forces white after the same
					// 0.15 s.
					iTween.ColorFrom (gameObject, new Color32 (255, 0, 0, 255), 0.15f);
					Invoke ("recolor", 0.15f);
					blood0.renderer.enabled = true;
					blood1.renderer.enabled = true;
					blood0.Play ("Blood0");
					blood1.Play ("Blood1");
				}
			}
			B1_life -= Shop.B_power;
		}
		if (other.gameObject.tag == "D_Bullet") {
			other.Recycle ();
			if (B1_life>1) {
				if (!blood0.IsPlaying ("Blood0")) {
					EffectMusicController.Instance.Play (B_behit);
					iTween.ColorFrom (gameObject, new Color32 (255, 0, 0, 255), 0.15f);
					Invoke ("recolor", 0.15f);
					blood0.renderer.enabled = true;
					blood1.renderer.enabled = true;
					blood0.Play ("Blood0");
					blood1.Play ("Blood1");
				}
			}
			B1_life -= 1;
		}
		if (other.gameObject.tag == "P_Bomb") {
			if (B1_life>7) {
				if (!blood0.IsPlaying ("Blood0")) {
					EffectMusicController.Instance.Play (B_behit);
					iTween.ColorFrom (gameObject, new Color32 (255, 0, 0, 255), 0.15f);
					blood0.renderer.enabled = true;
					blood1.renderer.enabled = true;
					blood0.Play ("Blood0");
					blood1.Play ("Blood1");
				}
			}
			B1_life -= 7;
		}
	}

	/// <summary>
	/// Update calls this every frame, and it fires only once Time.time passes fire0_CD, then moves
	/// that CD seconds ahead. All eight directions have length 5 (3-4-5 triangles): up, down, both
	/// sides and four diagonals, one bullet each from the boss position.
	/// </summary>
	void B_fire0 (float CD) {
		if (Time.time > fire0_CD) {
			fire0_CD = Time.time + CD;

			for (int i = 0; i < 8; i++) {
				switch (i) {
				case 0:
					
					B_B_Direction = new Vector3 (0f, 5f, 0f);
					break;
				case 1:

					B_B_Direction = new Vector3 (3f, 4f, 0f);
					break;
				case 2:

					B_B_Direction = new Vector3 (5f, 0f, 0f);
					break;
				case 3:

					B_B_Direction = new Vector3 (3f, -4f, 0f);
					break;
				case 4:

					B_B_Direction = new Vector3 (0f, -5f, 0f);
					break;
				case 5:

					B_B_Direction = new Vector3 (-3f, -4f, 0f);
					break;
				case 6:

					B_B_Direction = new Vector3 (-5f, 0f, 0f);
					break;
				case 7:

					B_B_Direction = new Vector3 (-3f, 4f, 0f);
					break;
				}

				B_B_Scale = new Vector3 (3f, 3f, 1f);
				B_bullet.Spawn (transform.localPosition);
			}
		}
	}

	/// <summary>
	/// Same cooldown scheme, using only the four axis directions.
	/// </summary>
	void B_fire1 (float CD) {
		if (Time.time > fire1_CD) {
			fire1_CD = Time.time + CD;

			for (int i = 0; i < 4; i++) {
				switch (i) {
				case 0:
					
					B_B_Direction = new Vector3 (0f, 5f, 0f);
					break;
				case 1:

					B_B_Direction = new Vector3 (5f, 0f, 0f);
					break;
				case 2:

					B_B_Direction = new Vector3 (0f, -5f, 0f);
					break;
				case 3:

					B_B_Direction = new Vector3 (-5f, 0f, 0f);
					break;
				}

				B_B_Scale = new Vector3 (3f, 3f, 1f);
				B_bullet.Spawn (transform.localPosition);
			}
		}
	}

	/// <summary>
	/// Same scheme with the four diagonals, so fire1 and fire2 together cover fire0's ring.
	/// </summary>
	void B_fire2 (float CD) {
		if (Time.time > fire2_CD) {
			fire2_CD = Time.time + CD;

			for (int i = 0; i < 4; i++) {
				switch (i) {
				case 0:
					
					B_B_Direction = new Vector3 (3f, 4f, 0f);
					break;
				case 1:

					B_B_Direction = new Vector3 (3f, -4f, 0f);
					break;
				case 2:

					B_B_Direction = new Vector3 (-3f, -4f, 0f);
					break;
				case 3:

					B_B_Direction = new Vector3 (-3f, 4f, 0f);
					break;
				}

				B_B_Scale = new Vector3 (3f, 3f, 1f);
				B_bullet.Spawn (transform.localPosition);
			}
		}
	}

	/// <summary>
	/// Lists steps 1 to 36, removes 20 at random and fires one smaller bullet for each of the 16
	/// left. j follows the list size, and Random.Range with int arguments excludes its maximum, so
	/// every index lands inside the shrinking list: the first pick is from 0 to 35, the next from 0
	/// to 34.
	/// </summary>
	void firearound () {
		int j = 36;
		System.Collections.Generic.List<int> shoot_num = new System.Collections.Generic.List<int> ();
		for (int i = 1; i < 37; i++) {
			shoot_num.Add (i);
		}
		if (shoot_num.Count == 36) {
			for (int i = 0; i < 20; i++) {
				int index = Random.Range (0, j);				
				j--;
				shoot_num.RemoveAt (index);				
			}
		}

		foreach (int n in shoot_num) {
			// n runs from 1 to 36. Multiplying by PI/18 gives a step of 10 degrees, and these
			// vectors have unit length.
			B_B_Direction = new Vector3 (Mathf.Cos (n * Mathf.PI / 18), Mathf.Sin (n * Mathf.PI / 18), 0f);
			B_B_Scale = new Vector3 (1.5f, 1.5f, 1f);
			B_bullet.Spawn (transform.localPosition);
		}
	}

	void recolor () {
		renderer.material.color = new Color (1f, 1f, 1f, 1f);
	}

	/// <summary>
	/// Stops and plays the fire clip, which halts Update's walk-cycle timing. Volleys are 2 in
	/// phase one, 4 once life is at most two thirds and 8 at most one third, 0.2 s apart within a
	/// pair and 0.5 s between pairs. Life is read as each check is reached, so damage taken during
	/// the waits can add volleys.
	/// </summary>
	IEnumerator fire () {
		rigidbody2D.velocity = new Vector3 (0f, 0f, 0f);
		ismove = false;
		boss1.Play ("Boss1_fire");
		yield return new WaitForSeconds (0.4f);
		firearound ();
		yield return new WaitForSeconds (0.2f);
		firearound ();
		if (B1_life <= B1_life_max * 2f / 3f) {
			yield return new WaitForSeconds (0.5f);
			firearound ();
			yield return new WaitForSeconds (0.2f);
			firearound ();
		}
		if (B1_life <= B1_life_max / 3f) {
			yield return new WaitForSeconds (0.5f);
			firearound ();
			yield return new WaitForSeconds (0.2f);
			firearound ();
			yield return new WaitForSeconds (0.5f);
			firearound ();
			yield return new WaitForSeconds (0.2f);
			firearound ();
		}
		yield return new WaitForSeconds (0.5f);
		// Restoring ismove lets Enemy_Move replay the walk clip next frame; clearing iscycle makes
		// Update take a new cycle_start, which restarts every attack timer.
		ismove = true;
		iscycle = false;
	}

	/// <summary>
	/// isdying is set first, and the collider is disabled so no further hits land. Counter example:
	/// kills 2 becomes 3 and amount_kills grows by 3; kills is zeroed at the end. The five B_Die
	/// sprites start 0.1 s apart, the explosion, fade and diamond drop follow 0.2 s later, and the
	/// boss deactivates 0.5 s after that, about 1.1 s in all.
	/// </summary>
	IEnumerator disappear () {
		isdying = true;
		explode.renderer.material.color = new Color (1f, 1f, 1f, 1f);
		GameControl.kills++;
		GameControl.amount_kills += GameControl.kills;
		boss1.Play ("Boss1_fire");
		rigidbody2D.velocity = new Vector3 (0f, 0f, 0f);
		collider2D.enabled = false;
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
		yield return new WaitForSeconds (0.2f);
		explode.renderer.enabled = true;
		explode.GetComponent<tk2dSpriteAnimator> ().Play ("explode");
		iTween.FadeTo (gameObject, 0f, 0.3f);
		diamonds.Spawn (new Vector3 (transform.position.x, transform.position.y, 0f));
		yield return new WaitForSeconds (0.5f);
		// A life is granted only while P_life is less than Lv_life + 3: Lv_life 3 with P_life 5
		// gives 6, but P_life 6 stays.
		if (Shop.P_life - Shop.Lv_life < 3)
			Shop.P_life++;
		GameControl.score += 150;
		GameControl.kills = 0;
		GameControl.stage++;
		GameControl.bosstime = false;
		// Deactivating runs OnDisable, which unsubscribes the events and stops this coroutine at
		// its last step.
		gameObject.SetActive (false);
	}
}
