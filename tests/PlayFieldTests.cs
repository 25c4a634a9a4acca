/*
 * Plays the scene through the Play helper and checks the playfield: steering, auto-fire, waves,
 * the kinds each stage sends, weapon damage, kill pay, enemy fire rates and movement, coins,
 * treasures and follower ducks. Most tests start from Playing, set the game's static fields (Shop
 * levels, GameControl kills and stage, the duck's shield) directly, advance time with wait lines,
 * and read results through Show lines, Live components or reflection on private fields. Shielded,
 * Spawn, Hit and Frozen are the shared set-up: a shield without end, an enemy from the scene's
 * prefabs, usually held by time-stop, and one shot from a chosen weapon.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayFieldTests
{
	[Fact]
	public void SteeringMovesTheDuckTowardTheDragInsideItsBounds ()
	{
		using (var play = new Play ().Playing ()) {
			var pc = play.Scene.PlayerControl;
			play.Do ("touch 640 360", "drag 820 360", "wait 1");
			Assert.Equal ("6.9, 0.0", play.Show ("player"));
			Assert.True (pc.DirectionCtr.activeSelf && pc.target.gameObject.activeSelf);
			// The direction marker's target must sit 2 units to the right of its centre, the way
			// the drag went.
			Assert.Equal (pc.DirectionCtr.transform.position.x + 2, pc.DirectionCtr_target.transform.position.x, 3);
			// After the lift the duck must stay where it stopped, and both markers must hide.
			play.Do ("lift", "wait 0.5");
			Assert.Equal ("6.9, 0.0", play.Show ("player"));
			Assert.False (pc.DirectionCtr.activeSelf || pc.target.gameObject.activeSelf);
			play.Do ("touch 640 360", "drag 642 360", "wait 1", "lift");    // 2 px: 1/18 unit, at a third
			// Precision 1 rounds both values to one decimal, so the small step only has to land
			// within about 0.05 of the expected x.
			Assert.Equal (6.9f + 7f / 18 / 3, pc.transform.position.x, 1);
			// A long diagonal drag held for 10 s; the narrow box below pins where the duck ends.
			play.Do ("touch 640 360", "drag 1000 700", "wait 10");
			var pos = pc.transform.position;
			Assert.True (pos.x > 35 && pos.x < 35.3f && pos.y > 24 && pos.y < 24.3f, pos.ToString ());
			// The show line reads "x, y"; the invariant culture keeps the decimal point the same
			// on every machine.
			var cam = play.Show ("camera").Split (", ").Select (v => float.Parse (v, System.Globalization.CultureInfo.InvariantCulture)).ToArray ();
			Assert.True (cam [0] > 19 && cam [0] < 21 && cam [1] > 14 && cam [1] < 16, play.Show ("camera"));
		}
	}

	static int Count (string sounds, string name)
	{
		// Counts exact entries; an empty show line yields one empty entry, which matches no sound
		// name.
		return sounds.Split (", ").Count (s => s == name);
	}

	[Fact]
	public void AutoFireAimsAtTheNearestEnemyInViewAtTheShopRate ()
	{
		using (var play = new Play ().Playing ()) {
			Shop.Lv_power = 2;    // bullet scale 1.2
			Shop.LV_fireCD = 5;   // every 0.2 s at speed 35
			play.Do ("wait 0.6");   // the first shark is still more than 10 above the centre
			Assert.Equal (0, Count (play.Show ("sounds"), "BD_fire"));
			// Polls in 0.05 s steps until the first duck bullet is live, so the test does not hang
			// on the exact frame of the first shot.
			while (Play.Live<P_Bullet> ().Length == 0)
				play.Do ("wait 0.05");
			var bullet = Play.Live<P_Bullet> () [0];
			var shark = Play.Live<Enemy_Shark> () [0].transform.position;
			Assert.True (Mathf.Abs (shark.y - CameraControl.screencenter.y) < 10);
			// Precision 2: the speed must round to 35.00.
			Assert.Equal (35, bullet.rigidbody2D.velocity.magnitude, 2);
			var v = bullet.rigidbody2D.velocity;
			Assert.Equal (Mathf.Atan2 (shark.y, shark.x), Mathf.Atan2 (v.y, v.x), 1);   // from the duck at 0,0
			Assert.Equal (1.2f, bullet.transform.localScale.x, 3);
			play.Show ("sounds");
			play.Do ("wait 0.5");
			Assert.Equal (2, Count (play.Show ("sounds"), "BD_fire"));
			play.Do ("wait 1.5");   // the shark is dead; the shots that missed it flew out of view
			// By now the shark is dead, no enemy is live and every duck bullet has been recycled.
			Assert.Equal ("1", play.Show ("kills"));
			Assert.Equal ("none", play.Show ("enemies"));
			Assert.Empty (Play.Live<P_Bullet> ());
		}
	}

	/// <summary>A shield that does not run out, so that the waves can go on without a revive.</summary>
	static void Shielded ()
	{
		PlayerControl.isinvincible = true;
		PlayerControl.T = -100000;
	}

	[Fact]
	public void WavesShowTheirBannerAndFillTheProgressBarAsTheKillsRise ()
	{
		using (var play = new Play ().Playing ()) {
			Shielded ();
			// One second in, the first wave's banner, sprite 46, is the only panel.
			play.Do ("wait 1");
			Assert.Equal ("wave(sprite 46)", play.Show ("panels"));
			play.Do ("wait 5");
			Assert.Equal ("Enemy_Shark", play.Show ("enemies").Split (' ') [0]);
			// Setting the kills to 20 and then 40 must bring the next banners, sprites 45 and 44,
			// within a second each.
			foreach (var (kills, banner) in new[] { (20, 45), (40, 44) }) {
				GameControl.kills = kills;
				play.Do ("wait 1");
				Assert.Contains ("wave(sprite " + banner + ")", play.Show ("panels"));
				if (kills == 20) {
					// 30 kills, set between the two banner changes, checks the bar's percentage
					// and its fill marker's offset together after one short step.
					GameControl.kills = 30;
					play.Do ("wait 0.02");
					Assert.Equal ("50%", play.Show ("progress"));
					Assert.Equal (0.1f, play.Scene.GameControl.progress_D.transform.localPosition.x, 3);
				}
			}
		}
	}

	[Theory]
	[InlineData (1, 0, "Enemy_Shark")]
	[InlineData (1, 10, "Enemy_Shark, Enemy_Octopus")]
	[InlineData (2, 0, "Enemy_Shark, Enemy_Octopus")]
	[InlineData (2, 30, "Enemy_Shark, Enemy_Octopus, Enemy_Lapras")]
	[InlineData (3, 0, "Enemy_Shark, Enemy_Octopus, Enemy_Lapras, Enemy_Ghost")]
	public void EachStageSendsItsKindsOfEnemy (int stage, int kills, string kinds)
	{
		using (var play = new Play ().Playing ()) {
			Shielded ();
			GameControl.stage = stage;
			var seen = new System.Collections.Generic.HashSet<string> ();
			// Forty half-second waits, 20 s in all; the first runs at 0 kills and the rest at the
			// row's kills, so rows above 0 see what that count adds.
			for (int i = 0; i < 40; i++) {
				GameControl.kills = i == 0 ? 0 : kills;   // each stage opens at 0 kills
				play.Do ("wait 0.5");
				// Each entry starts with the kind name before a space; a "none" line adds "none",
				// which the filter below drops.
				foreach (var e in play.Show ("enemies").Split (", "))
					seen.Add (e.Split (' ') [0]);
			}
			// Filtering a fixed list keeps the expected order whatever order the kinds were seen
			// in.
			Assert.Equal (kinds, string.Join (", ", new[] { "Enemy_Shark", "Enemy_Octopus", "Enemy_Lapras", "Enemy_Ghost" }.Where (seen.Contains)));
		}
	}
	/// <summary>A new enemy of the kind, from the scene's own prefab, at the position.</summary>
	static MonoBehaviour Spawn (Play play, string kind, Vector3 at)
	{
		var gc = play.Scene.GameControl;
		// Tortoises come from Boss3's prefab and both UFOs from Boss2's; any kind string not
		// listed gets the small UFO.
		switch (kind) {
		case "Enemy_Shark": return gc.shark.Spawn (at);
		case "Enemy_Octopus": return gc.Octopus.Spawn (at);
		case "Enemy_Lapras": return gc.lapras.Spawn (at);
		case "Enemy_Ghost": return gc.ghost.Spawn (at);
		case "Enemy_Tortoise": return gc.Boss3.GetComponent<Enemy_Boss3> ().tortoise.Spawn (at);
		case "Enemy_UFO": return gc.Boss2.GetComponent<Enemy_Boss2> ().ufo.Spawn (at);
		default: return gc.Boss2.GetComponent<Enemy_Boss2> ().ufo_s.Spawn (at);
		}
	}

	static float Life (MonoBehaviour enemy)
	{
		// Reads the private E_life field by reflection; it throws if the class has no instance
		// field of that name, and the cast needs a float.
		return (float)enemy.GetType ().GetField ("E_life", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue (enemy);
	}

	/// <summary>A weapon's shot at the enemy: the duck's P_Bullet, a follower's D_Bullet or a bomb, made from the scene's prefabs.</summary>
	static void Hit (Play play, string weapon, MonoBehaviour enemy)
	{
		// Shots spawn half a unit below the enemy; the bomb goes a further unit lower and half a
		// unit left.
		var at = enemy.transform.position - new Vector3 (0, 0.5f, 0);
		// The static flag is set on every call, true only for D_Bullet, so a later shot does not
		// keep an earlier setting.
		P_Bullet.isD = weapon == "D_Bullet";
		if (weapon == "P_Bullet")
			play.Scene.PlayerControl.P_bullet.Spawn (at);
		else if (weapon == "D_Bullet")
			play.Scene.GameControl.treasure.P_Ducks.GetComponent<P_Duck> ().P_bullet.Spawn (at);
		else
			Object.Instantiate (play.Scene.Button.S_bomb, at - new Vector3 (0.5f, 1, 0), Quaternion.identity);
		// A bomb gets 1.3 s to go off; a bullet needs one short step to reach the enemy.
		play.Do (weapon == "bomb" ? "wait 1.3" : "wait 0.05");
	}

	/// <summary>A game with the enemy kind frozen by time-stop at the position, out of the duck's aim.</summary>
	static MonoBehaviour Frozen (Play play, string kind, bool frozen = true)
	{
		Shielded ();
		var at = new Vector3 (0, 12, 0);
		// Both UFO kinds need Boss2: stage 2 at 90 kills brings it in within the 0.1 s wait.
		if (kind.StartsWith ("Enemy_UFO")) {
			GameControl.stage = 2;
			GameControl.kills = 90;
			play.Do ("wait 0.1");
			play.Scene.GameControl.Boss2.transform.position = new Vector3 (0, 16, 0);   // the UFO orbits it 4 below
		}
		// Time-stop is clicked before the spawn, so the new enemy is made while it holds.
		if (frozen)
			play.Do ("click Skill_TimeOnClick", "wait 0.1");
		return Spawn (play, kind, at);
	}

	[Theory]
	[InlineData ("Enemy_Octopus", "P_Bullet", 2)]
	[InlineData ("Enemy_Octopus", "D_Bullet", 1)]
	[InlineData ("Enemy_Lapras", "P_Bullet", 2)]
	[InlineData ("Enemy_Lapras", "D_Bullet", 1)]
	[InlineData ("Enemy_Ghost", "P_Bullet", 2)]
	[InlineData ("Enemy_Ghost", "D_Bullet", 1)]
	[InlineData ("Enemy_Ghost", "bomb", 7)]
	[InlineData ("Enemy_Tortoise", "P_Bullet", 2)]
	[InlineData ("Enemy_Tortoise", "D_Bullet", 1)]
	[InlineData ("Enemy_UFO", "P_Bullet", 2)]
	[InlineData ("Enemy_UFO", "D_Bullet", 1)]
	[InlineData ("Enemy_UFO", "bomb", 7)]
	[InlineData ("Enemy_UFO_s", "P_Bullet", 2)]
	[InlineData ("Enemy_UFO_s", "D_Bullet", 1)]
	public void DamageByWeapon (string kind, string weapon, float damage)
	{
		using (var play = new Play ().Playing ()) {
			Shop.Lv_power = 2;   // B_power 2
			var enemy = Frozen (play, kind);
			var life = Life (enemy);
			Hit (play, weapon, enemy);
			// The table's damages: 2 for the duck's bullet at power level 2, 1 for a follower's, 7
			// for a bomb.
			Assert.Equal (life - damage, Life (enemy));
			// A green channel below 1 is how the red flash is seen.
			Assert.True (enemy.renderer.material.color.g < 1, "flashes red");
			// GetField finds only a public blood0; kinds without one pass the bleed check.
			var blood = enemy.GetType ().GetField ("blood0");
			Assert.True (blood == null || ((Component)blood.GetValue (enemy)).renderer.enabled, "bleeds");
		}
	}

	[Theory]
	[InlineData ("Enemy_Shark", 0, 0)]       // coins: the burst of 0 to 4 that the launch's seed draws
	[InlineData ("Enemy_Octopus", 7, 0)]
	[InlineData ("Enemy_Lapras", 10, 3)]
	[InlineData ("Enemy_Ghost", 20, 4)]
	[InlineData ("Enemy_Tortoise", 5, 0)]    // tortoises and UFOs drop none
	[InlineData ("Enemy_UFO", 15, 0)]
	[InlineData ("Enemy_UFO_s", 5, 0)]
	public void AKillExplodesAndPaysItsKindsScore (string kind, int score, int coins)
	{
		using (var play = new Play ().Playing ()) {
			Shop.Lv_power = 5;   // B_power 3.5
			var enemy = Frozen (play, kind, kind != "Enemy_Lapras");   // time-stop would clear the lapras' burst
			// A score of 0 is replaced by the shark's pay, which depends on its sprite: 3 for
			// sprite 0, 5 otherwise.
			if (score == 0)
				score = enemy.GetComponent<tk2dSprite> ().spriteId == 0 ? 3 : 5;
			int kills = GameControl.kills, before = GameControl.score, bursts = 0;
			var die = (tk2dSpriteAnimator)enemy.GetType ().GetField (kind.StartsWith ("Enemy_UFO") ? "U_Die" : "E_Die").GetValue (enemy);
			bool exploded = false;
			// At most 30 steps until the kill count rises; a step shoots only while life is above
			// 0 and below 100, and otherwise just waits.
			for (int i = 0; i < 30 && GameControl.kills == kills; i++) {
				if (Life (enemy) > 0 && Life (enemy) < 100)
					Hit (play, "P_Bullet", enemy);
				else
					play.Do ("wait 0.05");
				// The death animation may show only briefly, so its renderer is sampled each step
				// and any sighting counts.
				exploded |= die.renderer.enabled;
				// Keeps the most B_Bullet live at once over the loop; only the lapras must reach
				// 8.
				bursts = System.Math.Max (bursts, Play.Live<B_Bullet> ().Length);
			}
			Assert.Equal (kills + 1, GameControl.kills);
			Assert.Equal (before + score, GameControl.score);
			Assert.True (exploded);
			Assert.Equal (kind == "Enemy_Lapras" ? 8 : 0, bursts);
			Assert.Equal (coins, Play.Live<Coin> ().Length);
		}
	}

	[Theory]
	[InlineData ("Enemy_Octopus", 2, 2)]    // one at 3.4 s, 6.8 s
	[InlineData ("Enemy_Ghost", 6, 6)]      // three at 3.3 to 3.9 s and 7.2 to 7.8 s
	[InlineData ("Enemy_Tortoise", 3, 9)]   // every 1 to 3 s
	[InlineData ("Enemy_UFO", 2, 2)]        // at once, then after 4 to 6 s
	[InlineData ("Enemy_UFO_s", 2, 2)]
	public void EachKindFiresAtItsRate (string kind, int least, int most)
	{
		using (var play = new Play ().Playing ()) {
			Frozen (play, kind);   // its shots are cleared by the time-stop a frame after they come
			var seen = new System.Collections.Generic.HashSet<E_Bullet> ();
			int shots = 0;
			// 8.5 s of frames at about 60 per second: 510 steps.
			for (int frame = 0; frame < 60 * 8.5; frame++) {
				play.Do ("wait 0.0167");
				var live = Play.Live<E_Bullet> ();
				// A bullet counts as a new shot when it is live now but was not the frame before,
				// so one recycled and reused from the pool counts again.
				shots += live.Count (b => !seen.Contains (b));
				seen = new System.Collections.Generic.HashSet<E_Bullet> (live);
			}
			Assert.InRange (shots, least, most);
		}
	}

	[Fact]
	public void EnemiesChaseTheDuckTheUfoOrbitsBoss2AndAllStopInTimeStop ()
	{
		using (var play = new Play ().Playing ()) {
			Shielded ();
			GameControl.stage = 2;
			GameControl.kills = 90;   // Boss_2, for the UFO to orbit
			play.Do ("wait 0.1");
			var kinds = new[] { "Enemy_Shark", "Enemy_Octopus", "Enemy_Lapras", "Enemy_Ghost", "Enemy_Tortoise", "Enemy_UFO_s" };
			// Six chasers at x -15, -9, -3, 3, 9 and 15, alternating 12 above and 12 below the
			// origin.
			var chasers = kinds.Select ((k, i) => Spawn (play, k, new Vector3 (6 * i - 15, i % 2 == 0 ? 12 : -12, 0))).ToArray ();
			// The large UFO starts 4 units right of Boss2.
			var ufo = Spawn (play, "Enemy_UFO", Enemy_Boss2.Boss2_P + new Vector3 (4, 0, 0));
			play.Do ("wait 1.1");   // the small UFO moves in the last 0.3 s of each 1.3 s
			// Precision 1: its distance from Boss2 must still round to 4.0.
			Assert.Equal (4, (ufo.transform.position - Enemy_Boss2.Boss2_P).magnitude, 1);
			foreach (var e in chasers) {
				var v = e.rigidbody2D.velocity;
				var toDuck = PlayerControl.player_P - e.transform.position;
				// Each chaser must move faster than 1 and point at the duck within 0.05 radians.
				Assert.True (v.magnitude > 1 && Mathf.Abs (Mathf.Atan2 (v.y, v.x) - Mathf.Atan2 (toDuck.y, toDuck.x)) < 0.05f, e.GetType ().Name);
			}
			var orbit = ufo.transform.position;
			// In time-stop the UFO must still change position over 0.5 s, while the chasers must
			// hold theirs over the next second.
			play.Do ("click Skill_TimeOnClick", "wait 0.5");
			Assert.NotEqual (orbit, ufo.transform.position);
			var held = chasers.Select (e => e.transform.position).ToArray ();
			play.Do ("wait 1");
			Assert.Equal (held, chasers.Select (e => e.transform.position).ToArray ());
		}
	}

	[Fact]
	public void CoinsBurstAreDrawnInPayByKindAndFade ()
	{
		using (var play = new Play ().Playing ()) {
			Shop.Lv_rate = 5;   // G_rate 25: about a quarter of the 10 kind
			play.Do ("wait 0.02");
			var prefab = play.Scene.GameControl.shark.coin;
			// Twenty coins from one point; each one's pay comes from its sprite, 0, 3, 5 or 10 for
			// sprites 0 to 3.
			var coins = Enumerable.Range (0, 20).Select (i => prefab.Spawn (new Vector3 (6, 0, 0))).ToArray ();
			var late = prefab.Spawn (new Vector3 (-12, -8, 0));
			int worth = coins.Sum (c => new[] { 0, 3, 5, 10 } [c.GetComponent<tk2dSprite> ().spriteId]);
			Assert.InRange (coins.Count (c => c.GetComponent<tk2dSprite> ().spriteId == 3), 1, 12);
			play.Do ("wait 0.6");
			Assert.InRange (coins.Select (c => c.transform.position.y).Distinct ().Count (), 10, 20);   // burst apart
			// A short drag right takes the duck through the burst; the money must equal the summed
			// worth, so every coin must be collected.
			play.Do ("touch 640 360", "drag 700 360", "wait 1", "lift", "wait 0.5");
			Assert.Equal (worth, GameControl.money);
			Assert.True (late.gameObject.activeSelf);   // out of reach, it stays 10 s and fades
			// With the 0.6, 1 and 0.5 s waits before, 10.4 s have passed since the spawn here, and
			// 10.9 s at the next check.
			play.Do ("wait 8.3");
			Assert.True (late.renderer.material.color.a < 1);
			play.Do ("wait 0.5");
			Assert.False (late.gameObject.activeSelf);
			Coin again;    // its disappear calls still due go on after the recycle: a coin reusing it goes too
			// Spawns from the pool until it hands back the same object; the other coins drawn on
			// the way stay live.
			do
				again = prefab.Spawn (new Vector3 (-12, -8, 0));
			while (again != late);
			Assert.Equal (1f, again.renderer.material.color.a);   // seen again in full
			play.Do ("wait 0.1");
			Assert.False (late.gameObject.activeSelf);
		}
	}

	[Fact]
	public void TreasureComesEvery15SecondsFarFromTheDuckWithAnEdgeMarker ()
	{
		using (var play = new Play ().Playing ()) {
			Shielded ();
			// 14.8 s in, no treasure yet; 0.3 s later there must be one.
			play.Do ("wait 14.8");
			Assert.Equal ("none", play.Show ("treasures"));
			play.Do ("wait 0.3");
			var t = Play.Live<Treasure> ().Single ();
			var offset = t.transform.position - PlayerControl.player_P;
			Assert.True (offset.magnitude >= 20);
			Assert.True (t.sign.activeSelf && t.S_treasure.gameObject.activeSelf);
			var toward = t.transform.position - CameraControl.screencenter;
			// Adding 540, taking the remainder by 360 and subtracting 180 maps the angle
			// difference into -180 to 180, so a full-turn offset still compares as 0; precision 0
			// rounds to whole degrees.
			Assert.Equal (0, (Mathf.Atan2 (toward.y, toward.x) * Mathf.Rad2Deg - t.sign.transform.eulerAngles.z + 540) % 360 - 180, 0);
			GameControl.T_amount = 3;
			play.Do ("wait 15");
			Assert.Single (Play.Live<Treasure> ());   // none while three lie about
			// With T_amount at 1 and one treasure live, a second must come within the next 15 s.
			GameControl.T_amount = 1;
			play.Do ("wait 15");
			Assert.Equal (2, Play.Live<Treasure> ().Length);
		}
	}

	[Theory]
	[InlineData (0, "followers", "1")]
	[InlineData (1, "bombs", "4")]
	[InlineData (2, null, null)]    // the shield: PlayerControl.isinvincible, below
	public void PickingUpATreasureGivesItsGift (int kind, string line, string value)
	{
		using (var play = new Play ().Playing ()) {
			// Spawned half a unit from the duck to be picked up within 1.3 s; the sprite id
			// chooses the gift: 0 a follower, 1 bombs, 2 the shield.
			var t = play.Scene.GameControl.treasure.Spawn (new Vector3 (0.5f, 0, 0));
			t.treasure.spriteId = kind;
			play.Do ("wait 1.3");
			if (line != null)
				Assert.Equal (value, play.Show (line));
			Assert.Equal ("none", play.Show ("treasures"));
			Assert.Equal (kind == 2, PlayerControl.isinvincible);
			// At 1.3 + 8.5 = 9.8 s after the spawn the shield must still be on, and at 10.2 s off.
			play.Do ("wait 8.5");
			Assert.Equal (kind == 2, PlayerControl.isinvincible);   // the shield lasts 10 s
			play.Do ("wait 0.4");
			Assert.False (PlayerControl.isinvincible);
			if (kind == 0) {   // the egg's pooled object again: its shell breaks in full sight
				var again = play.Scene.GameControl.treasure.Spawn (new Vector3 (0.5f, 0, 0));
				again.treasure.spriteId = 0;
				play.Do ("wait 0.7");
				// Same checks the pool returned the very object picked up earlier.
				Assert.Same (t, again);
				Assert.True (again.eggbreak.renderer.enabled);
				Assert.Equal (1f, again.eggbreak.renderer.material.color.a);
			}
		}
	}

	[Fact]
	public void FollowersChainFireAndDieOnTheirThirdHit ()
	{
		using (var play = new Play ().Playing ()) {
			Shielded ();
			var eBullet = play.Scene.GameControl.Octopus.E_bullet;
			eBullet.Spawn (new Vector3 (0, 30, 0)).Recycle ();   // the hits below reuse this bullet, made before the ducks
			var prefab = play.Scene.GameControl.treasure.P_Ducks;
			// Two followers, 3 units off on opposite diagonals from the duck at the origin.
			var ducks = new[] { new Vector3 (-3, 3, 0), new Vector3 (3, -3, 0) }.Select (p => (GameObject)Object.Instantiate (prefab, p, Quaternion.identity)).ToArray ();
			play.Do ("touch 640 360", "drag 400 360", "wait 2", "lift", "wait 0.5");
			Assert.Equal ("2", play.Show ("followers"));
			// P_ducks must hold them, after its first entry, in the array's order.
			Assert.Equal (ducks, PlayerControl.P_ducks.Skip (1));
			for (int i = 0; i < 2; i++) {   // each within reach of the one ahead, in a line behind
				var gap = PlayerControl.P_ducks [i].transform.position - ducks [i].transform.position;
				Assert.True (Mathf.Abs (gap.x) < 1.6f && Mathf.Abs (gap.y) < 1.6f, gap.ToString ());
			}
			// Waits for the fire flag, then a second for followers to shoot; their bullets carry
			// the D_Bullet tag.
			while (!PlayerControl.isfire)
				play.Do ("wait 0.1");
			play.Do ("wait 1");
			Assert.Contains (Play.Live<P_Bullet> (), b => b.tag == "D_Bullet");
			var duck = ducks [1].GetComponent<P_Duck> ();
			// Each round spawns a bullet half a unit above the second follower; after the first
			// two hits its bubble must show, and a 6 s wait separates the rounds.
			for (int hit = 1; hit <= 3; hit++) {
				eBullet.Spawn (duck.transform.position + new Vector3 (0, 0.5f, 0));
				play.Do ("wait 0.1");
				Assert.Equal (hit < 3, duck.Bubble.activeSelf && duck.Bubble.renderer.enabled);
				eBullet.Spawn (duck.transform.position + new Vector3 (0, 0.5f, 0));   // no harm while shielded
				play.Do (hit < 3 ? "wait 6" : "wait 0.1");
			}
			// On the third hit the death animation shows and the duck leaves the chain at once;
			// half a second later one follower is shown.
			Assert.True (duck.die.renderer.enabled);
			Assert.DoesNotContain (duck.gameObject, PlayerControl.P_ducks);
			play.Do ("wait 0.5");
			Assert.Equal ("1", play.Show ("followers"));
		}
	}
}
