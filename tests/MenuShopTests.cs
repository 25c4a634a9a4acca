/*
 * Checks the title, start path, tutorial, home, pause, sound, shop, level stars, diamond exchange,
 * pay panel, sharing and quitting through Play, and then the price and cap rules of every upgrade
 * row. Tests launch with saved preferences given as "key=value" strings and drive the scene with
 * Do commands. They check Show output, static fields such as GameControl.money and the Shop
 * levels, and the preferences file at play.Prefs. Scene.Upgrades supplies each row's level,
 * buyability, price field name and click handler, and the price field is read by reflection.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Title, start, tutorial, home, pause, sound, shop, level stars, exchange, pay, share and quit.</summary>
public class MenuShopTests
{
	static void Tap (Play play)
	{
		// A touch and lift at the screen centre, each followed by 0.1 s, used to move the
		// tutorial's hints along.
		play.Do ("touch 640 360", "wait 0.1", "lift", "wait 0.1");
	}

	/// <summary>Dies with the score given and declines the revive: the end board shows.</summary>
	static void Die (Play play, int score)
	{
		GameControl.score = score;
		// With no lives left, the 0.1 s wait opens the revive prompt. Declining and 3 s more let
		// the end board finish appearing.
		Shop.P_life = 0;
		play.Do ("wait 0.1", "click fuhuo_N", "wait 3");
		Assert.Contains ("endboard", play.Show ("panels"));
	}

	static string[] Stars (Play play)
	{
		// Only objects with a "(Clone)" name count, which leaves out the Lv_star objects that were
		// not instantiated. Each star is written as its parent row's name and its local y to one
		// decimal, then sorted, so spawn order does not matter; two power stars give "power -0.2"
		// and "power -0.4".
		return Engine.Objects.Where (o => o.GetComponent<Lv_star> () != null && o.name.EndsWith ("(Clone)"))
			.Select (o => o.transform.parent.gameObject.name + " " + o.transform.localPosition.y.ToString ("0.0")).OrderBy (s => s).ToArray ();
	}

	// ---- one test a job ----

	[Theory]
	[InlineData ("sound=1", "on", "BG_title")]
	[InlineData ("sound=-1", "off", "none")]
	public void LaunchShowsTheTitleMusicIntroDuckAndSavedSound (string saved, string icon, string music)
	{
		// A saved sound of 1 plays BG_title and shows the on icon, while −1 plays nothing. The
		// yellow duck starts below half size and the duck at x 7, and after 2 s they reach scale 1
		// and x 1.
		using (var play = new Play ().Launch (saved)) {
			var cc = play.Scene.CameraControl;
			Assert.Equal (music, play.Show ("sounds"));
			Assert.Equal ("startboard", play.Show ("panels"));
			Assert.Equal (icon, play.Show ("sound"));
			Assert.True (cc.yellowduck.transform.localScale.x < 0.5f);
			Assert.Equal (7, cc.duck.transform.localPosition.x, 1);
			play.Do ("wait 2");
			Assert.Equal (1, cc.yellowduck.transform.localScale.x, 2);
			Assert.Equal (1, cc.duck.transform.localPosition.x, 2);
		}
	}

	[Fact]
	public void ReturningPlayerStartsThroughTheOfferPanels ()
	{
		using (var play = new Play ().Launch ("teachover=1")) {
			play.Do ("click Start_OnClick");
			// Before the 4 s start delay ends, the bomb and pause clicks are each refused with a
			// "cannot click … now" line. Replace drops carriage returns so the match holds on
			// either line ending.
			Assert.Equal ("cannot click Skill_BombOnClick now\ncannot click PauseOnClick now\n",
				play.Do ("click Skill_BombOnClick", "click PauseOnClick", "wait 4").Replace ("\r", ""));
			// A returning player sees the two offer panels in turn over Baffle. The empty Do
			// output then shows that every later click is accepted.
			Assert.Equal ("Baffle, youhui, libao", play.Show ("panels"));
			play.Do ("click youhui_close");
			Assert.Equal ("Baffle, tejia, libao", play.Show ("panels"));
			Assert.Equal ("", play.Do ("click tejia_close", "wait 0.1", "click Shop_OnClick", "click NewShop_close"));
			Assert.Equal ("none", play.Show ("panels"));
		}
	}

	[Fact]
	public void TutorialRunsItsSixHintsAndSavesTeachover ()
	{
		// No teachover is saved, so the tutorial runs. Each hint is matched by its opening words,
		// and the shark count is checked as it grows through 3, 1 and 6.
		using (var play = new Play ().Launch ()) {
			play.Do ("click Start_OnClick", "wait 4");
			Tap (play);
			Assert.Equal ("none", play.Show ("hint"));
			play.Do ("touch 640 360", "drag 800 360", "wait 2", "lift", "wait 0.1");
			Assert.StartsWith ("尽可能的躲避敌人", play.Show ("hint"));
			Tap (play);
			Assert.Equal ("Enemy_Shark x3", play.Show ("enemies"));
			play.Do ("wait 8");
			Assert.StartsWith ("敌人会随机掉落", play.Show ("hint"));
			Assert.Equal ("Enemy_Shark x1", play.Show ("enemies"));
			Tap (play);
			play.Do ("wait 8");
			Assert.StartsWith ("当敌人过多时", play.Show ("hint"));
			Assert.Equal ("Enemy_Shark x6", play.Show ("enemies"));
			for (int i = 0; i < 3; i++)
				Tap (play);
			play.Do ("wait 10");
			Assert.StartsWith ("进度条会根据", play.Show ("hint"));
			for (int i = 0; i < 4; i++)
				Tap (play);
			play.Do ("click Shop_OnClick");
			Assert.StartsWith ("升级攻击力", play.Show ("hint"));
			for (int i = 0; i < 8; i++)
				Tap (play);
			Assert.StartsWith ("再次点击购物车", play.Show ("hint"));
			// teachover is written only when the last hint is tapped away.
			Assert.DoesNotContain ("teachover", File.ReadAllText (play.Prefs));
			Tap (play);
			Assert.Equal ("none", play.Show ("hint"));
			Assert.Contains ("teachover=1", File.ReadAllText (play.Prefs));
			play.Do ("click NewShop_close");
			// With 8 lives the 16 s cannot end in a death. After the tutorial the game must run at
			// timescale 1 with kills rising and treasures out.
			Shop.P_life = 8;
			int kills = GameControl.kills;
			play.Do ("wait 16");
			Assert.Equal ("1", play.Show ("timescale"));
			Assert.True (GameControl.kills > kills);    // the waves go on
			Assert.NotEqual ("none", play.Show ("treasures"));
		}
	}

	[Fact]
	public void HomeFromTheEndBoardResetsEverything ()
	{
		using (var play = new Play ().Playing ()) {
			GameControl.kills = 59;
			// The duck reaches Boss1 with a bomb and a time-stop used, dies with score 3, and then
			// goes home.
			play.Do ("touch 640 360", "drag 700 400", "wait 14", "click Skill_BombOnClick", "click Skill_TimeOnClick");
			Assert.StartsWith ("Boss1", play.Show ("boss"));
			Die (play, 3);
			play.Do ("click HomeOnClick", "wait 3");
			var shown = play.Scene.Show ();
			// Each line gets "\n" appended, so "lives: 3" cannot match the start of a longer value
			// such as "lives: 30".
			foreach (var line in new[] { "score: score: 0", "money: 0", "lives: 3", "bombs: 3", "timestops: 3", "boss: none", "progress: 0%",
				"enemies: none", "coins: 0", "treasures: none", "followers: 0", "player: 0.0, 0.0", "panels: startboard", "timescale: 1" })
				Assert.Contains (line + "\n", shown);
			Assert.False (play.Scene.GameControl.Boss1.activeSelf);
			Assert.Equal (new Vector3 (0, 0, -10), Camera.main.transform.localPosition);
			Assert.DoesNotContain (Engine.Objects, o => o.activeInHierarchy && (o.GetComponent<Skill_Bomb> () != null || o.GetComponent<Pre_diamonds> () != null));
			play.Do ("click Start_OnClick", "wait 4", "click youhui_close", "click tejia_close", "wait 0.1");
			Assert.Equal ("none", play.Show ("panels"));
			Assert.Equal ("1", play.Show ("stage"));
		}
	}

	[Fact]
	public void PauseStopsTimeAndShowsThePanelUntilResumed ()
	{
		using (var play = new Play ().Playing ()) {
			play.Do ("click PauseOnClick");
			// Time.time must not move during a 1 s wait while paused. The pause sprite id is 3
			// while paused and 2 again after resuming.
			float t = Time.time;
			play.Do ("wait 1");
			Assert.Equal (t, Time.time);
			Assert.Equal ("pausetime", play.Show ("panels"));
			Assert.Equal ("0", play.Show ("timescale"));
			Assert.Equal (3, play.Scene.Button.pause.spriteId);
			play.Do ("click PauseTimeOnClick", "wait 0.1");
			Assert.Equal ("none", play.Show ("panels"));
			Assert.Equal ("1", play.Show ("timescale"));
			Assert.Equal (2, play.Scene.Button.pause.spriteId);
		}
	}

	[Fact]
	public void SoundToggleMutesSavesAndSurvivesARelaunch ()
	{
		using (var play = new Play ().Playing ()) {
			// Muting sets the music, effect and loop sources to mute and saves sound=-1. After a
			// relaunch the sound is still off and nothing plays. Turning it back on unmutes the
			// sources and saves sound=1.
			play.Do ("click MusicOnClick", "wait 0.1");
			Assert.Equal ("off", play.Show ("sound"));
			Assert.True (BackgroundMusicController.Instance.musicSource.mute);
			Assert.True (EffectMusicController.Instance.effectSource.mute && EffectMusicController.Instance.loopSource.mute);
			Assert.Contains ("sound=-1", File.ReadAllText (play.Prefs));
			play.Launch ();
			Assert.Equal ("off", play.Show ("sound"));
			Assert.Equal ("none", play.Show ("sounds"));
			play.Do ("click MusicOnClick", "wait 0.1");
			Assert.Equal ("on", play.Show ("sound"));
			Assert.False (BackgroundMusicController.Instance.musicSource.mute || EffectMusicController.Instance.effectSource.mute);
			Assert.Contains ("sound=1", File.ReadAllText (play.Prefs));
		}
	}

	[Fact]
	public void ShopOpensInPlayPagesSwitchesTabsAndBuys ()
	{
		using (var play = new Play ().Launch ("teachover=1")) {
			// The shop cannot open on the title screen. In play it opens on page 1 and sets
			// timescale to 0.
			Assert.StartsWith ("cannot click", play.Do ("click Shop_OnClick"));
			play.Do ("click Start_OnClick", "wait 4", "click youhui_close", "click tejia_close", "click Shop_OnClick");
			Assert.Equal ("newshop, NS_goods1", play.Show ("panels"));
			Assert.Equal ("0", play.Show ("timescale"));
			// With no money, buying power fails with Buy_fail and shows page 4. The paging clicks
			// that follow must end on page 3, and two ups come back to page 1.
			play.Do ("click s_powerOnClick");
			Assert.EndsWith ("Buy_fail", play.Show ("sounds"));
			Assert.Equal ("newshop, NS_goods4", play.Show ("panels"));
			play.Do ("click NS_downOnClick", "click NS_LVUPOnClick", "click NS_downOnClick", "click NS_downOnClick", "click NS_downOnClick");
			Assert.Equal ("newshop, NS_goods3", play.Show ("panels"));
			play.Do ("click NS_upOnClick", "click NS_upOnClick");
			Assert.Equal ("newshop, NS_goods1", play.Show ("panels"));
			// Level-0 power costs 80, so 100 leaves 20, gives level 1 and lights only the first
			// pip.
			GameControl.money = 100;
			play.Do ("wait 0.1", "click s_powerOnClick");
			Assert.Equal (20, GameControl.money);
			Assert.Equal (1, Shop.Lv_power);
			Assert.Equal ("Buy_success", play.Show ("sounds"));
			Assert.True (play.Scene.NewShop.power_lv [0].activeSelf);
			Assert.False (play.Scene.NewShop.power_lv [1].activeSelf);
			play.Do ("click NewShop_close", "wait 0.1");
			Assert.Equal ("none", play.Show ("panels"));
			Assert.Equal ("1", play.Show ("timescale"));
		}
	}

	[Fact]
	public void LevelStarsKeepTheirRowsAndGoWithHome ()
	{
		using (var play = new Play ().Playing ()) {
			GameControl.money = 1000;
			// 1000 money buys two power levels, one speed and one health. The stars keep their
			// rows and places after the shop is closed and reopened, health adds a fourth life,
			// and Home clears stars, lives and every level.
			play.Do ("wait 0.1", "click Shop_OnClick", "click s_powerOnClick", "click s_powerOnClick", "click s_speedOnClick",
				"click NS_downOnClick", "click s_lifeOnClick", "click NS_upOnClick");
			var bought = new[] { "health -0.4", "power -0.2", "power -0.4", "speed -0.4" };
			Assert.Equal (bought, Stars (play));
			Assert.Equal ("power x2, speed x1", play.Show ("stars"));
			play.Do ("click NewShop_close", "click Shop_OnClick");
			Assert.Equal (bought, Stars (play));
			Assert.Equal ("4", play.Show ("lives"));
			play.Do ("click NewShop_close", "click PauseOnClick", "click HomeOnClick", "wait 3");
			Assert.Empty (Stars (play));
			Assert.Equal ("3", play.Show ("lives"));
			Assert.Equal (0, Shop.Lv_power + Shop.Lv_speed + Shop.Lv_life);
		}
	}

	[Fact]
	public void ExchangeTradesDiamondsAndSavesThem ()
	{
		using (var play = new Play ().Playing ("teachover=1", "diamonds=3")) {
			// DiamondsOnClick trades 1 diamond for 200 and D400 trades 2 for 400, so 3 diamonds
			// give 600 and leave 0, which is saved. A further exchange with none opens the pay
			// panel over the shop.
			play.Do ("click Shop_OnClick", "click NS_exchangeOnClick", "click DiamondsOnClick", "click D400", "wait 0.1");
			Assert.Equal (600, GameControl.money);
			Assert.Equal ("0", play.Show ("diamonds"));
			Assert.Contains ("diamonds=0", File.ReadAllText (play.Prefs));
			play.Do ("click DiamondsOnClick");
			Assert.Equal ("newshop, NS_goods4, Pay_S", play.Show ("panels"));
		}
	}

	[Fact]
	public void PayPanelAsksBillingAndGrantsNothing ()
	{
		using (var play = new Play ().Playing ("teachover=1", "diamonds=2")) {
			play.Do ("click D_OnClick");
			Assert.Equal ("Pay_S", play.Show ("panels"));
			// Each of the six pay buttons prints a purchase line marked unpaid, and diamonds and
			// money stay as they were.
			var said = play.Do ("click Pay1jiao", "click Pay1yuan", "click Pay3yuan", "click Pay8yuan", "click Pay10yuan", "click Pay28yuan");
			Assert.Equal (6, Regex.Matches (said, @"purchase: YOUR_PAYCODE_\w+: unpaid").Count);
			Assert.Equal (2, GameControl.diamondsN);
			Assert.Equal (0, GameControl.money);
			play.Do ("click Pay_close");
			Assert.Equal ("none", play.Show ("panels"));
		}
	}

	/// <summary>
	/// Thirty shares each carry the score and a percentage. The bounds are 1–5 at 399 and 85–99 at
	/// 400, so the percentage jumps between those two scores, and the repeats check a spread of
	/// values against the bounds.
	/// </summary>
	[Theory]
	[InlineData (399, 1, 5)]
	[InlineData (400, 85, 99)]
	public void ShareSendsTheScoreAndAPercentage (int score, int low, int high)
	{
		using (var play = new Play ().Playing ()) {
			Die (play, score);
			var said = play.Do (Enumerable.Repeat ("click Share", 30).ToArray ());
			var shares = Regex.Matches (said, @"share: .*获得了(\d+)分.*全宇宙(\d+)%");
			Assert.Equal (30, shares.Count);
			foreach (Match m in shares) {
				Assert.Equal (score, int.Parse (m.Groups [1].Value));
				Assert.InRange (int.Parse (m.Groups [2].Value), low, high);
			}
		}
	}

	// ---- the rules they rest on ----

	/// <summary>All seven levels set alike; the money affords exactly the cheapest row(s) at that level.</summary>
	[Theory]
	[InlineData (0, 40, "power 0 80 no, speed 0 60 no, rate 0 55 no, range 0 40 buyable, health 0 50 no, lucky 0 50 no, timestop 0 50 no, indicator on")]
	[InlineData (1, 79, "power 1 160 no, speed 1 120 no, rate 1 110 no, range 1 80 no, health 1 100 no, lucky 1 110 no, timestop 1 100 no, indicator off")]
	[InlineData (2, 150, "power 2 320 no, speed 2 240 no, rate 2 220 no, range 2 150 buyable, health 2 200 no, lucky 2 180 no, timestop 2 150 buyable, indicator on")]
	[InlineData (3, 200, "power 3 560 no, speed 3 420 no, rate 3 380 no, range 3 200 buyable, health 3 350 no, lucky 3 240 no, timestop 3 200 buyable, indicator on")]
	[InlineData (4, 250, "power 4 880 no, speed 4 660 no, rate 4 610 no, range 4 300 no, health 4 550 no, lucky 4 350 no, timestop 4 250 buyable, indicator on")]
	[InlineData (5, 99999, "power 5 Max no, speed 5 Max no, rate 5 Max no, range 5 Max no, health 5 Max no, lucky 5 Max no, timestop 5 Max no, indicator off")]
	public void PricesAndAffordabilityFollowTheLevels (int level, int money, string shop)
	{
		using (var play = new Play ().Playing ()) {
			// All seven levels are set alike. The shop line lists each row's level, price and
			// whether it is buyable. At level 2 with 150 money, only range and timestop, both
			// priced 150, are buyable.
			Shop.Lv_power = Shop.Lv_speed = Shop.LV_fireCD = Shop.Lv_range = Shop.Lv_life = Shop.Lv_rate = Shop.Lv_timestop = level;
			GameControl.money = money;
			play.Do ("click Shop_OnClick", "wait 0.1");
			Assert.Equal (shop, play.Show ("shop"));
			foreach (var u in Scene.Upgrades) {
				// u.Price names the Shop field that holds the row's price text. The text must be
				// white when the row is buyable and red otherwise.
				var price = (tk2dTextMesh)typeof(Shop).GetField (u.Price).GetValue (play.Scene.Shop);
				Assert.Equal (u.Buyable () ? new Color (1, 1, 1, 1) : new Color (1, 0, 0, 1), price.color);
			}
		}
	}

	/// <summary>Each row from level 4 to the cap: it takes the price, lights its last pip and places its star at the top; then it fails and stays.</summary>
	[Theory]
	[InlineData ("power", 1, 880)]
	[InlineData ("speed", 1, 660)]
	[InlineData ("rate", 1, 610)]
	[InlineData ("range", 2, 300)]
	[InlineData ("health", 2, 550)]
	[InlineData ("lucky", 3, 350)]
	[InlineData ("timestop", 3, 250)]
	public void UpgradesStopAtLevelFive (string row, int page, int price)
	{
		using (var play = new Play ().Playing ()) {
			var u = Scene.Upgrades.Single (x => x.Row == row);
			// page is the shop page the row sits on, so down is clicked page − 1 times to reach
			// it.
			SetLevel (row, 4);
			GameControl.money = price + 1000;
			play.Do ("click Shop_OnClick");
			for (int p = 1; p < page; p++)
				play.Do ("click NS_downOnClick");
			play.Do ("wait 0.1");
			// Showing the sounds clears the list, so the check after the buy sees only
			// Buy_success.
			play.Show ("sounds");
			play.Do ("click " + u.Handler);
			// price + 1000 money takes the row from level 4 to level 5 and leaves exactly 1000.
			// The row's only star sits at y 0.4, health adds a fourth life, and timestop a fourth
			// charge.
			Assert.Equal ("Buy_success", play.Show ("sounds"));
			Assert.Equal (5, u.Level ());
			Assert.Equal (1000, GameControl.money);
			Assert.Equal (row + " 0.4", Stars (play).Single ());
			Assert.Equal (row == "health" ? "4" : "3", play.Show ("lives"));
			Assert.Equal (row == "timestop" ? 4 : 3, Button.time_num);
			// A buy at level 5 fails, takes no money and stays on the same page.
			play.Do ("click " + u.Handler);
			Assert.Equal ("Buy_fail", play.Show ("sounds"));
			Assert.Equal (5, u.Level ());
			Assert.Equal (1000, GameControl.money);
			Assert.Equal ("newshop, NS_goods" + page, play.Show ("panels"));
			Assert.Single (Stars (play));
		}
	}

	static void SetLevel (string row, int level)
	{
		// Row names map to Shop fields: rate is LV_fireCD, lucky is Lv_rate, and any name not
		// listed sets Lv_timestop.
		switch (row) {
		case "power": Shop.Lv_power = level; break;
		case "speed": Shop.Lv_speed = level; break;
		case "rate": Shop.LV_fireCD = level; break;
		case "range": Shop.Lv_range = level; break;
		case "health": Shop.Lv_life = level; break;
		case "lucky": Shop.Lv_rate = level; break;
		default: Shop.Lv_timestop = level; break;
		}
	}

	/// <summary>
	/// DiamondsOnClick trades 1 diamond for 200, D400 trades 2 for 400 and D1000 trades 5 for 1000.
	/// One diamond short, nothing is taken, money stays 0 and the pay panel opens. The saved file
	/// always holds the diamonds left.
	/// </summary>
	[Theory]
	[InlineData ("DiamondsOnClick", 1, 0, 200)]
	[InlineData ("DiamondsOnClick", 0, 0, 0)]
	[InlineData ("D400", 2, 0, 400)]
	[InlineData ("D400", 1, 1, 0)]
	[InlineData ("D1000", 5, 0, 1000)]
	[InlineData ("D1000", 4, 4, 0)]
	public void ExchangeRatesAndTooFewDiamonds (string handler, int diamonds, int left, int money)
	{
		using (var play = new Play ().Playing ("teachover=1", "diamonds=" + diamonds)) {
			play.Do ("click Shop_OnClick", "click NS_exchangeOnClick", "click " + handler);
			Assert.Equal (money, GameControl.money);
			Assert.Equal (left, GameControl.diamondsN);
			Assert.Contains ("diamonds=" + left, File.ReadAllText (play.Prefs));
			Assert.Equal (money == 0, play.Scene.Panels ["Pay_S"].activeSelf);
		}
	}

	[Fact]
	public void ShopAndPauseToggleBackAndPauseWaitsOutTheShop ()
	{
		using (var play = new Play ().Playing ()) {
			for (int i = 0; i < 2; i++) {
				// Pause while the shop is open leaves the shop showing. Closing the shop, by its
				// close button or by the cart, restores timescale 1 and sets Button.shop_a to −1;
				// after that a pause click opens the pause panel and a second one closes it.
				play.Do ("click Shop_OnClick", "click PauseOnClick");
				Assert.Equal ("newshop, NS_goods1", play.Show ("panels"));
				play.Do (i == 0 ? "click NewShop_close" : "click Shop_OnClick", "wait 0.1");    // the cart closes it too
				Assert.Equal ("none", play.Show ("panels"));
				Assert.Equal ("1", play.Show ("timescale"));
				Assert.Equal (-1, Button.shop_a);
				play.Do ("click PauseOnClick", "wait 0.1");
				Assert.Equal ("pausetime", play.Show ("panels"));
				play.Do ("click PauseOnClick", "wait 0.1");
				Assert.Equal ("none", play.Show ("panels"));
				Assert.Equal ("1", play.Show ("timescale"));
			}
		}
	}

	[Fact]
	public void EscapeQuits ()
	{
		using (var play = new Play ().Playing ()) {
			Assert.False (Engine.Quit);
			// The escape key sets Engine.Quit.
			play.Do ("key escape");
			Assert.True (Engine.Quit);
		}
	}
}
