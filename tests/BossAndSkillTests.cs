/*
 * Plays whole games through Play to check the bosses, the endless stage 4, diamonds, the bomb and
 * time-stop skills, hits, the paid revive and game over. Each test opens a Play in a using block
 * and sets static game state directly, such as GameControl.kills, GameControl.stage, a boss's life
 * or Shop values. It then advances the game with Do commands and reads the result back from Show
 * strings, static fields or the live objects in Engine.Objects. The helpers cover the repeated
 * setups: two sharks beside the duck, a filtered sound list, a boss's life chosen by stage, and
 * the loss of the last heart.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Bosses, stage 4, diamonds, bomb, time-stop, hit, revive and game over.</summary>
public class BossAndSkillTests
{
	/// <summary>Two sharks (the scene's prefab) beside the duck.</summary>
	static Enemy_Shark[] SharksAtTheDuck (Play play)
	{
		// Both sharks come from the shark prefab held by GameControl, placed 2 units right and 2
		// units left of PlayerControl.player_P. That is close enough for a bomb set at the duck to
		// reach them.
		var shark = play.Scene.GameControl.shark;
		return new[] { shark.Spawn (PlayerControl.player_P + new Vector3 (2, 0, 0)), shark.Spawn (PlayerControl.player_P + new Vector3 (-2, 0, 0)) };
	}

	/// <summary>The sounds played since the last `show` that start with one of the prefixes.</summary>
	static string Heard (Play play, params string[] prefixes)
	{
		// Show("sounds") is split on ", ", and an entry is kept if it starts with any of the
		// prefixes; the kept entries are joined again in their order. With prefix "B_", the list
		// "shot, B_explode, B_die" gives "B_explode, B_die". Tests call show first so that only
		// the sounds that follow are counted.
		return string.Join (", ", play.Show ("sounds").Split (", ").Where (s => prefixes.Any (s.StartsWith)));
	}

	static void SetBossLife (int stage, float life)
	{
		// Stages 1 and 2 set their own boss's static life, and every other stage number falls
		// through to Enemy_Boss3.B3_life.
		if (stage == 1)
			Enemy_Boss1.B1_life = life;
		else if (stage == 2)
			Enemy_Boss2.B2_life = life;
		else
			Enemy_Boss3.B3_life = life;
	}

	/// <summary>The duck's last heart goes to a shark: the revive prompt opens.</summary>
	static void LoseTheLastHeart (Play play)
	{
		// With one heart left, a shark spawned on the duck's own position hits it. The 0.1 s wait
		// lets that hit land, so the revive prompt is already open when the helper returns.
		Shop.P_life = 1;
		play.Scene.GameControl.shark.Spawn (PlayerControl.player_P);
		play.Do ("wait 0.1");
	}

	// ---- Bosses ----

	[Fact]
	public void Boss1ComesAt60KillsStopsTheWavesFiresAndItsDeathOpensStage2 ()
	{
		using (var play = new Play ().Playing ()) {
			// 60 kills is the stage-1 threshold. After 1.2 s Boss1 is out at its full 300, the
			// progress bar has given way, and the life bar's clip starts at x 0.
			GameControl.kills = 60;
			play.Do ("wait 1.2");
			Assert.Equal ("Boss1 300", play.Show ("boss"));
			Assert.Equal ("none", play.Show ("progress"));
			Assert.Contains ("wave(sprite 34)", play.Show ("panels"));
			Assert.Equal (0f, play.Scene.GameControl.B_Life1.ClipRect.x);
			// The drag moves the duck for 2.5 s. The 9 s after the lift give Boss1 time to fire
			// both of its patterns while it is the only enemy left.
			play.Do ("touch 640 360", "drag 740 360", "wait 2.5", "lift", "wait 9");   // away from its rings
			Assert.Equal ("Enemy_Boss1 x1", play.Show ("enemies"));
			// The live bullets are told apart only by scale, so both patterns must be in flight at
			// the same moment.
			var bullets = Engine.Objects.Where (o => o.activeInHierarchy && o.GetComponent<B_Bullet> () != null).ToList ();
			Assert.Contains (bullets, b => b.transform.localScale.x == 3);     // spokes
			Assert.Contains (bullets, b => b.transform.localScale.x == 1.5f);  // rings
			int score = GameControl.score;
			// Life 0 kills the boss on the next frame. The show call clears the sound list, so
			// Heard returns only the death: five B_explode, then B_die. The death also pays a 150
			// bonus and moves to stage 2 with kills, boss and progress reset.
			Enemy_Boss1.B1_life = 0;
			play.Do ("show", "wait 1.5");
			Assert.Equal ("B_explode, B_explode, B_explode, B_explode, B_explode, B_die", Heard (play, "B_"));
			Assert.Equal (score + 150, GameControl.score);
			Assert.Equal ("2", play.Show ("stage"));
			Assert.Equal ("0", play.Show ("kills"));
			Assert.Equal ("none", play.Show ("boss"));
			Assert.Equal ("0%", play.Show ("progress"));
		}
	}

	/// <summary>
	/// Walking speed rises as life falls, with 150 giving 4 and 90 giving 5. The bar values match
	/// life / 300 − 1: 150 gives −0.5 and 90 gives −0.7, both compared to two decimal places.
	/// </summary>
	[Theory]
	[InlineData (150, 4, -0.5f)]
	[InlineData (90, 5, -0.7f)]
	public void Boss1WalksFasterAndItsBarEmptiesAsItsLifeFalls (float life, float speed, float bar)
	{
		using (var play = new Play ().Playing ()) {
			GameControl.kills = 60;
			play.Do ("wait 0.1");
			Enemy_Boss1.B1_life = life;
			play.Do ("wait 1");
			Assert.Equal (speed, play.Scene.GameControl.Boss1.rigidbody2D.velocity.magnitude, 2);
			Assert.Equal (bar, play.Scene.GameControl.B_Life1.ClipRect.x, 2);
		}
	}

	/// <summary>
	/// Stage 2 waits for 90 kills and stage 3 for 120, paying 300 or 500 points and 2 or 3 diamonds
	/// on the boss's death.
	/// </summary>
	[Theory]
	[InlineData (2, 90, "Boss2 390", 300, 2)]
	[InlineData (3, 120, "Boss3 600", 500, 3)]
	public void EachBossComesOnceKillsReachItsThresholdAndPaysOnDeath (int stage, int threshold, string boss, int bonus, int diamonds)
	{
		using (var play = new Play ().Playing ()) {
			GameControl.stage = stage;
			GameControl.kills = threshold - 1;
			play.Do ("wait 0.2");
			Assert.Equal ("none", play.Show ("boss"));
			// Kills jump from threshold − 1 straight to threshold + 1, so the boss must come even
			// when the count never equals the threshold.
			GameControl.kills = threshold + 1;      // two kills in one frame step past it
			play.Do ("wait 0.2");
			Assert.Equal (boss, play.Show ("boss"));
			int score = GameControl.score, owned = GameControl.diamondsN;
			SetBossLife (stage, 0);
			play.Do ("wait 1.2");
			Assert.Equal (score + bonus, GameControl.score);
			// Dropped diamonds are either collected into GameControl.diamondsN or still lying as
			// live Pre_diamonds, so the two are added together.
			Assert.Equal (diamonds, GameControl.diamondsN - owned + Play.Live<Pre_diamonds> ().Length);
			Assert.Equal ((stage + 1).ToString (), play.Show ("stage"));
			Assert.Equal ("0", play.Show ("kills"));
		}
	}

	/// <summary>
	/// Both rows start from level 0. With 2 lives the boss's death adds one life, reaching 3. With
	/// 3 lives nothing is added and the count stays 3. Level and lives are set after the boss is
	/// out and just before its life is zeroed.
	/// </summary>
	[Theory]
	[InlineData (0, 2, "3")]
	[InlineData (0, 3, "3")]
	public void ABossGivesALifeOnlyWhileFewerThanThreeAboveTheBoughtLevel (int level, int lives, string after)
	{
		using (var play = new Play ().Playing ()) {
			GameControl.kills = 60;
			play.Do ("wait 0.2");
			Shop.Lv_life = level;
			Shop.P_life = lives;
			Enemy_Boss1.B1_life = 0;
			play.Do ("wait 1.2");
			Assert.Equal ("2", play.Show ("stage"));
			Assert.Equal (after, play.Show ("lives"));
		}
	}

	[Theory]
	[InlineData (1, 60, "Boss1 300")]
	[InlineData (2, 90, "Boss2 390")]
	[InlineData (3, 120, "Boss3 600")]
	public void ABossKilledInOneGameIsHitAndKilledAgainInTheNext (int stage, int threshold, string boss)
	{
		using (var play = new Play ().Playing ()) {
			// The same stage is played twice, with NextGame between the two games. This checks
			// that a boss killed in the first game can be hurt and killed again in the second.
			for (int game = 1; game <= 2; game++) {
				GameControl.stage = stage;
				GameControl.kills = threshold;
				play.Do ("wait 0.2");
				var gc = play.Scene.GameControl;
				// stage − 1 picks Boss1, Boss2 or Boss3, which is then placed 5 units above the
				// duck.
				new[] { gc.Boss1, gc.Boss2, gc.Boss3 } [stage - 1].transform.position = PlayerControl.player_P + new Vector3 (0, 5, 0);
				play.Do ("wait 1");
				// Once the boss has taken damage, its shown life is no longer the full value.
				Assert.NotEqual (boss, play.Show ("boss"));     // the duck's shots hit it
				SetBossLife (stage, 0);
				play.Do ("wait 1.5");
				Assert.Equal ((stage + 1).ToString (), play.Show ("stage"));
				play.NextGame ();
			}
		}
	}

	[Fact]
	public void ABombLandingTwoKillsAt59StillBringsTheBoss ()
	{
		using (var play = new Play ().Playing ()) {
			// 59 is one short of the Boss1 threshold. A bomb that kills both sharks at once lifts
			// kills past 60 without ever landing on it, and the boss must still come.
			GameControl.kills = 59;
			play.Do ("click Skill_BombOnClick", "wait 1");
			SharksAtTheDuck (play);
			play.Do ("wait 0.5");
			Assert.True (GameControl.kills > 60);
			Assert.Equal ("Boss1 300", play.Show ("boss"));
		}
	}

	[Fact]
	public void Boss2RoamsReleasesSmallUfosAndEightOrbitingUfosWhenLow ()
	{
		// The tutorial is marked done and 100 diamonds are given, so the fuhuo_Y clicks can pay
		// for a revive if the duck falls during the long waits.
		using (var play = new Play ().Playing ("teachover=1", "diamonds=100")) {
			GameControl.stage = 2;
			GameControl.kills = 90;
			play.Do ("wait 8.5");
			Assert.Contains ("Enemy_UFO_s x1", play.Show ("enemies"));
			// Boss2 must have left this fixed point by the time it roams.
			Assert.NotEqual (new Vector3 (21.41134f, 15.88054f, -0.01f), play.Scene.GameControl.Boss2.transform.position);
			// At life 100, eight Enemy_UFO objects parented to Boss2's transform must be live
			// around it.
			Enemy_Boss2.B2_life = 100;
			play.Do ("wait 4.2", "click fuhuo_Y");
			Assert.Equal (8, Engine.Objects.Count (o => o.activeInHierarchy && o.GetComponent<Enemy_UFO> () != null
				&& o.transform.parent == play.Scene.GameControl.Boss2.transform));
		}
	}

	[Fact]
	public void Boss3FiresAimedFansDropsMissilesAndSummonsTortoises ()
	{
		using (var play = new Play ().Playing ()) {
			GameControl.stage = 3;
			GameControl.kills = 120;
			// After 2.2 s exactly one missile is live, with its ground mark shown and its body
			// above local y 20.
			play.Do ("wait 2.2");
			var missile = Engine.Objects.Single (o => o.activeInHierarchy && o.GetComponent<Missile> () != null).GetComponent<Missile> ();
			Assert.True (missile.mark.renderer.enabled && missile.missile.transform.localPosition.y > 20);
			// At 1.5 s later smoke is live. 1.5 s after that, the explosion is shown with its
			// collider on, alongside nine boss bullets. 5.5 s more bring a tortoise.
			play.Do ("wait 1.5");
			Assert.True (Play.Live<Smoke> ().Length > 0);
			play.Do ("wait 1.5");
			Assert.True (missile.explode.renderer.enabled && missile.collider2D.enabled);
			Assert.Equal (9, Play.Live<B_Bullet> ().Length);
			play.Do ("wait 5.5");
			Assert.Contains ("Enemy_Tortoise", play.Show ("enemies"));
		}
	}

	// ---- Stage 4 ----

	[Fact]
	public void Stage4IsEndlessWithAllFourKindsFasterAsKillsRise ()
	{
		using (var play = new Play ().Playing ("teachover=1", "diamonds=100")) {
			GameControl.stage = 3;
			GameControl.kills = 120;
			// Killing Boss3 at the end of stage 3 moves the game to stage 4, which has no progress
			// bar.
			play.Do ("wait 0.2");
			Enemy_Boss3.B3_life = 0;
			play.Do ("wait 1.2");
			Assert.Equal ("4", play.Show ("stage"));
			Assert.Equal ("none", play.Show ("progress"));
			var seen = "";
			// Thirty one-second steps gather every show output, and each of the four enemy kinds
			// must appear somewhere in it.
			for (int i = 0; i < 30; i++)
				seen += play.Do ("wait 1", "click fuhuo_Y", "show");
			foreach (var kind in new[] { "Enemy_Shark", "Enemy_Octopus", "Enemy_Lapras", "Enemy_Ghost" })
				Assert.Contains (kind, seen);
			// shark_CD is a private instance field, so it is read by reflection. At 600 kills it
			// must be shorter than before, and still no boss comes.
			var sharkCD = typeof(GameControl).GetField ("shark_CD", BindingFlags.NonPublic | BindingFlags.Instance);
			float slow = (float)sharkCD.GetValue (play.Scene.GameControl);
			GameControl.kills = 600;
			play.Do ("wait 0.1");
			Assert.True ((float)sharkCD.GetValue (play.Scene.GameControl) < slow);
			Assert.Equal ("none", play.Show ("boss"));
		}
	}

	// ---- Diamonds ----

	[Fact]
	public void ABossDiamondPickedUpAddsOneAndIsSaved ()
	{
		using (var play = new Play ().Playing ("teachover=1", "diamonds=5")) {
			GameControl.kills = 60;
			// Boss1 dies next to the duck, so the duck picks up the dropped diamond: 5 becomes 6,
			// and a relaunch still shows the saved 6.
			play.Do ("wait 11");     // Boss1 walks up to the duck
			Enemy_Boss1.B1_life = 0;
			play.Do ("wait 1.5");
			Assert.Equal ("6", play.Show ("diamonds"));
			play.Launch ();
			Assert.Equal ("6", play.Show ("diamonds"));
		}
	}

	// ---- Bomb ----

	[Fact]
	public void TheBombGrowsBlastsTheEnemiesInReachAndUsesACharge ()
	{
		using (var play = new Play ().Playing ()) {
			// A game starts with 3 bombs, so one click leaves 2 and places a Skill_Bomb on the
			// duck.
			play.Do ("click Skill_BombOnClick");
			Assert.Equal ("2", play.Show ("bombs"));
			var bomb = Engine.Objects.Single (o => o.activeInHierarchy && o.GetComponent<Skill_Bomb> () != null);
			Assert.Equal (PlayerControl.player_P, bomb.transform.position);
			play.Do ("wait 1");
			// After 1 s the bomb has grown past scale 2.4, and the two sharks spawned beside the
			// duck are gone within 0.5 s.
			Assert.True (bomb.transform.localScale.x > 2.4f);
			var sharks = SharksAtTheDuck (play);
			play.Do ("wait 0.5");
			Assert.All (sharks, s => Assert.False (s.gameObject.activeSelf));
			Assert.Contains ("Bo_explode", play.Show ("sounds"));
			// The three later clicks meet two remaining charges. The count ends at 0 and no bomb
			// stays live, so the last click, made with no charge left, places nothing.
			play.Do ("wait 1", "click Skill_BombOnClick", "click Skill_BombOnClick", "wait 2", "click Skill_BombOnClick");
			Assert.Equal ("0", play.Show ("bombs"));
			Assert.Empty (Play.Live<Skill_Bomb> ());
		}
	}

	[Fact]
	public void EveryBombBlastHitsWhicheverFrameItComesIn ()
	{
		using (var play = new Play ().Playing ()) {
			GameControl.kills = 60;
			play.Do ("wait 0.2");
			var boss = play.Scene.GameControl.Boss1;
			// The sharks are recycled so the duck's shots have nothing to aim at.
			foreach (var shark in Play.Live<Enemy_Shark> ())
				shark.Recycle ();     // nothing else for the duck to aim at
			// Six bombs go off in six frames in a row, followed by 84 steps of 0.0167 s. The
			// expected 258 means 300 − 258 = 42 damage, which is 7 for each of the six bombs
			// whatever frame each one lands in.
			Button.bomb_num = 6;
			for (int i = 0; i < 90; i++) {     // bombs in six frames in a row: every phase of the frames against the 0.02 s steps
				boss.transform.position = PlayerControl.player_P + new Vector3 (0, 11, 0);   // in reach, out of the duck's aim
				play.Do (i < 6 ? "click Skill_BombOnClick" : "wait 0.0167");
			}
			Assert.Equal ("Boss1 258", play.Show ("boss"));
		}
	}

	// ---- Time-stop ----

	[Fact]
	public void TimeStopHaltsEnemiesClearsBulletsAndRunsItsOverlayForTenSeconds ()
	{
		using (var play = new Play ().Playing ()) {
			var shark = play.Scene.GameControl.shark.Spawn (new Vector3 (17, 0, 0));
			play.Scene.GameControl.Boss1.GetComponent<Enemy_Boss1> ().B_bullet.Spawn (new Vector3 (5, 5, 0));
			play.Scene.GameControl.Boss3.GetComponent<Enemy_Boss3> ().missile.Spawn (new Vector3 (-5, 5, 0));
			// One click plays S_timeA and Time_reduce, takes the charges from 3 to 2, opens the
			// stoptime panel and clears every boss bullet and missile.
			play.Do ("show", "click Skill_TimeOnClick", "wait 0.1");
			Assert.Equal ("S_timeA, Time_reduce", Heard (play, "S_timeA", "Time"));
			Assert.Equal ("2", play.Show ("timestops"));
			Assert.Contains ("stoptime", play.Show ("panels"));
			Assert.Equal (0, Play.Live<B_Bullet> ().Length + Play.Live<Missile> ().Length);
			var overlay = play.Scene.CameraControl.stoptime;
			Assert.InRange (overlay.renderer.material.color.a, 0.01f, 0.9f);   // fading in
			var at = shark.transform.position;
			// A second click during the stop uses no charge, and 2 s later the shark has not
			// moved.
			play.Do ("click Skill_TimeOnClick", "wait 2");
			Assert.Equal ("2", play.Show ("timestops"));
			Assert.Equal (at, shark.transform.position);
			// At about 5 s the loop sound still plays. By 8 s the overlay is fading out, and by
			// 10.6 s the end sounds have played, the panel has closed and Button.Skill_Time is
			// false.
			play.Do ("wait 3");
			Assert.True (EffectMusicController.Instance.loopSource.isPlaying);
			play.Do ("wait 3");
			Assert.InRange (overlay.renderer.material.color.a, 0.01f, 0.5f);   // fading out
			play.Do ("wait 2.5");
			Assert.Equal ("Time_stop, Time_recover", Heard (play, "S_timeA", "Time"));
			Assert.DoesNotContain ("stoptime", play.Show ("panels"));
			Assert.False (Button.Skill_Time);
		}
	}

	[Fact]
	public void HomeDuringATimeStopEndsItAndSilencesItsLoop ()
	{
		using (var play = new Play ().Playing ()) {
			// Going home 3.5 s into a stop must stop the loop sound.
			play.Do ("click Skill_TimeOnClick", "wait 3.5", "click PauseOnClick", "click HomeOnClick", "wait 3");
			Assert.False (EffectMusicController.Instance.loopSource.isPlaying);
			// In the new game the second click comes 7.5 s into a fresh stop, still inside its ten
			// seconds. It must use no charge, so the count stays at 2.
			play.Do ("click Start_OnClick", "wait 4.5", "click youhui_close", "click tejia_close", "wait 0.1",
				"click Skill_TimeOnClick", "wait 7.5", "click Skill_TimeOnClick");
			Assert.Equal ("2", play.Show ("timestops"));
		}
	}

	// ---- Hit ----

	[Fact]
	public void AHitTakesAHeartAndGivesASixSecondShieldWithSpeed ()
	{
		using (var play = new Play ().Playing ()) {
			play.Scene.GameControl.shark.Spawn (PlayerControl.player_P);
			play.Do ("wait 0.05");
			Assert.Equal ("2", play.Show ("lives"));
			// The hit moves the camera off its rest position of (0, 0, −10), and the bubble shows
			// the shield.
			Assert.NotEqual (Vector3.zero, Camera.main.transform.position - new Vector3 (0, 0, -10));
			Assert.True (play.Scene.PlayerControl.Bubble.renderer.enabled);
			Shop.Lv_speed = 2;     // bought while shielded: the price follows the level, the speed keeps the shield's +3
			play.Do ("wait 0.05");
			Assert.Contains ("speed 2 240", play.Show ("shop"));
			// P_speed reads 10 while the shield lasts and 9 once it is gone.
			Assert.Equal (10f, Shop.P_speed);
			// This second shark lands 0.1 s into the shield and takes no heart.
			play.Scene.GameControl.shark.Spawn (PlayerControl.player_P);
			play.Do ("wait 3");
			Assert.Equal ("2", play.Show ("lives"));
			// About 3 s of the 6 s shield have passed, so the gauge clip's y reads −0.5 to one
			// decimal.
			Assert.Equal (-0.5f, play.Scene.PlayerControl.invincible_time.ClipRect.y, 1);
			play.Do ("wait 3.1");
			Assert.False (play.Scene.PlayerControl.Bubble.renderer.enabled);
			Assert.Equal (9f, Shop.P_speed);
			// Once the shield is off, a boss bullet on the duck takes a heart.
			play.Scene.GameControl.Boss1.GetComponent<Enemy_Boss1> ().B_bullet.Spawn (PlayerControl.player_P);
			play.Do ("wait 0.05");
			Assert.Equal ("1", play.Show ("lives"));
		}
	}

	// ---- Revive ----

	[Fact]
	public void AtNoLivesTheGamePausesAndAPaidReviveRefillsThreeHearts ()
	{
		using (var play = new Play ().Playing ("teachover=1", "diamonds=7")) {
			// With 7 diamonds, losing the last heart pauses the game at timescale 0 and asks for
			// 2. Accepting leaves 5 diamonds, refills 3 hearts, resumes time and closes the panel.
			// The relaunch shows the 5 was saved.
			LoseTheLastHeart (play);
			Assert.Contains ("fuhuo", play.Show ("panels"));
			Assert.Equal ("0", play.Show ("timescale"));
			Assert.Equal ("2", play.Scene.PlayerControl.needn_T.text);
			play.Do ("click fuhuo_Y");
			Assert.Equal ("5", play.Show ("diamonds"));
			Assert.Equal ("3", play.Show ("lives"));
			Assert.Equal ("1", play.Show ("timescale"));
			Assert.DoesNotContain ("fuhuo", play.Show ("panels"));
			play.Launch ();
			Assert.Equal ("5", play.Show ("diamonds"));    // the payment is saved
		}
	}

	/// <summary>
	/// The price doubles from 2 with each revive. After one revive the next costs 4, leaving 100 −
	/// 2 − 4 = 94. After three it costs 16, leaving 100 − 2 − 4 − 8 − 16 = 70.
	/// </summary>
	[Theory]
	[InlineData (1, "4", "94")]
	[InlineData (3, "16", "70")]
	public void TheRevivePriceDoublesWithEachRevive (int revives, string price, string left)
	{
		using (var play = new Play ().Playing ("teachover=1", "diamonds=100")) {
			for (int i = 0; i < revives; i++) {
				LoseTheLastHeart (play);
				play.Do ("click fuhuo_Y", "wait 6.1");     // past the shield of the hit
			}
			LoseTheLastHeart (play);
			Assert.Equal (price, play.Scene.PlayerControl.needn_T.text);
			play.Do ("click fuhuo_Y");
			Assert.Equal (left, play.Show ("diamonds"));
		}
	}

	[Fact]
	public void AReviveWithTooFewDiamondsOpensThePayPanelAndStaysPaused ()
	{
		// One diamond cannot pay the price of 2. Nothing is taken, time stays at 0, and the pay
		// panel opens beside the revive panel.
		using (var play = new Play ().Playing ("teachover=1", "diamonds=1")) {
			LoseTheLastHeart (play);
			play.Do ("click fuhuo_Y", "wait 1");
			Assert.Equal ("1", play.Show ("diamonds"));
			Assert.Equal ("0", play.Show ("timescale"));
			Assert.Equal ("Pay_S, fuhuo", play.Show ("panels"));
		}
	}

	// ---- Game over ----

	[Fact]
	public void DecliningTheReviveEndsTheGameOnTheBoardWithTheFinalScore ()
	{
		using (var play = new Play ().Playing ()) {
			LoseTheLastHeart (play);
			GameControl.score = 40;
			// Declining sets timescale back to 1 so the duck's death can play out.
			play.Do ("click fuhuo_N", "wait 0.2");
			Assert.Equal ("1", play.Show ("timescale"));
			Assert.True (play.Scene.PlayerControl.die.renderer.enabled);
			play.Do ("wait 0.5");
			Assert.Contains ("endboard", play.Show ("panels"));
			// 0.7 s in, the end board is still growing. By 1.2 s it has reached 4 × 4, and the
			// score of 40 shows both as the final score and as the record.
			Assert.InRange (play.Scene.Button.endboard.transform.localScale.x, 0.1f, 3.9f);
			play.Do ("wait 0.5");
			Assert.Equal (new Vector3 (4, 4, 1), play.Scene.Button.endboard.transform.localScale);
			Assert.Equal ("40", play.Show ("final"));
			Assert.Equal ("40", play.Show ("record"));
		}
	}

	[Fact]
	public void DecliningTheReviveInALaterGameEndsItOnce ()
	{
		// The loss comes in the second game. Declining must play P_die and GameOverA once each and
		// leave Shop.P_life at −1.
		using (var play = new Play ().Playing ().NextGame ()) {
			LoseTheLastHeart (play);
			play.Do ("show", "click fuhuo_N", "wait 1");
			Assert.Equal ("P_die, GameOverA", Heard (play, "P_die", "GameOverA"));
			Assert.Equal (-1, Shop.P_life);
		}
	}

	/// <summary>
	/// A saved record of 30 is beaten by 40 and replaced, while a saved 100 stands. Either way
	/// PlayerPrefs holds the shown record after a relaunch.
	/// </summary>
	[Theory]
	[InlineData ("record=30", "40")]
	[InlineData ("record=100", "100")]
	public void TheRecordIsSavedWhenBeatenAndKeptAfterARelaunch (string saved, string record)
	{
		using (var play = new Play ().Playing ("teachover=1", saved)) {
			LoseTheLastHeart (play);
			GameControl.score = 40;
			play.Do ("click fuhuo_N", "wait 1");
			Assert.Equal (record, play.Show ("record"));
			play.Launch ();
			Assert.Equal (int.Parse (record), PlayerPrefs.GetInt ("record"));
		}
	}
}
