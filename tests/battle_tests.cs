/*
 * Drives battles through typed commands, then checks the results in Engine.objects, PlayerPrefs,
 * component fields and the text that show prints. Most tests start from to_battle. It wipes the
 * engine, writes the chosen ship, saved progress and upgrade levels into PlayerPrefs, reloads the
 * hangar and clicks a stage and a mission button. It then waits through loading into the
 * battlefield. Enemies are found by their hp_con components. A sunk ship's tag turns to "dead", so
 * it drops out of enemies().
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class battle_tests
{
	static string show() { return play.run("show"); }

	// From the hangar, as the player goes: the chosen ship, a mission button, loading, the battle.
	static ingame to_battle(int stage, int mission, int ship = 0, int progress = 72, int upgrades = 0, bool android = false)
	{
		play.boot("mainbar", android);
		PlayerPrefs.SetInt("ship_id", ship);
		PlayerPrefs.SetInt("mission", progress);
		foreach (string part in new[] { "speed", "armor", "damage", "reload" }) {
			PlayerPrefs.SetInt("shiplv" + ship + part, upgrades);
		}
		play.load("mainbar");
		// stage is zero-based and mission is written with two digits: to_battle(1, 6) clicks
		// ui_stage_02, then ui_mission_06. The 3.1 seconds cover the loading scene, and the assert
		// below checks the battlefield was reached.
		play.run("click ui_stage_0" + (stage + 1), "click ui_mission_" + mission.ToString("00"), "wait 3.1");
		Assert.Equal("battlefield", Application.loadedLevelName);
		// The tests count enemies and read ingame only after these further 2.2 seconds.
		play.run("wait 2.2");
		return play.find<ingame>();
	}

	static hp_con player() { return Engine.objects.Select(g => g.GetComponent<hp_con>()).First(h => h && h.is_player); }
	/// <summary>
	/// An enemy is a ship that is not the player's and still carries the tag "Player". Once it
	/// sinks, its tag becomes "dead", so the list shrinks as ships go down.
	/// </summary>
	static hp_con[] enemies() { return Engine.objects.Select(g => g.GetComponent<hp_con>()).Where(h => h && !h.is_player && h.tag == "Player").ToArray(); }

	static void sink_all()
	{
		// 100000 damage is far above every hp these tests meet (the boss has 12000), so each
		// listed enemy is sunk.
		foreach (hp_con e in enemies()) e.GetDamage(100000);
	}

	[Fact]
	public void the_tutorial_runs_its_panels_with_a_live_ship_then_returns_to_the_hangar()
	{
		play.boot();
		play.load("help");
		Assert.Contains("help_1_welcome", show());
		// Entering the tutorial has already set the saved "help" flag to 1.
		Assert.Equal(1, PlayerPrefs.GetInt("help"));
		play.run("wait 4");
		Assert.Contains("help_2_steer", show());
		Assert.Contains("ship heavy_cruiser [yours] hp 12000/12000", show());
		Assert.Equal(2, Engine.objects.Count(g => g.tag == "air"));
		play.run("axis 0 1", "wait 9");
		Assert.True(player().transform.position.z > 5);
		Assert.Contains("help_4_fire", show());
		play.run("wait 24");
		Assert.Contains("help_7_battle", show());
		play.run("wait 6");
		Assert.Equal("loading", Application.loadedLevelName);
		play.run("wait 1.1");
		Assert.Equal("mainbar", Application.loadedLevelName);
	}

	[Fact]
	public void a_mission_spawns_the_chosen_ship_and_its_waves_with_a_boss_last()
	{
		ingame game = to_battle(1, 6, ship: 2, upgrades: 2);
		ship_con mine = player().GetComponent<ship_con>();
		// Ship 2 with all parts at upgrade level 2 must reach 6 × 1.14 = 6.84 speed, checked to
		// three decimals.
		Assert.Equal(6f * 1.14f, mine.max_ship_speed, 3);
		Assert.Equal(5928, player().max_hp);
		Assert.Equal(3, mine.missile_count);
		// The mission holds six ships: five from ids 1 and 2, and id 5 last.
		Assert.Equal(6, game.ship_born.ai_ship_id.Length);
		Assert.All(game.ship_born.ai_ship_id.Take(5), id => Assert.InRange(id, 1, 2));
		Assert.Equal(5, game.ship_born.ai_ship_id[5]);
		Assert.Equal(2, enemies().Length);
		Assert.Equal(18, enemies()[0].GetComponent<ai_con>().ai_level);
		Assert.Contains("ships_sunk: 0 / 6", show());

		sink_all();
		play.run("wait 1");
		// Two sunk ships of six count in the label before the next group appears.
		Assert.Contains("ships_sunk: 2 / 6", show());
		Assert.Empty(enemies());
		play.run("wait 1.1");
		// 1.1 seconds later four more appear, so 2 + 4 = 6 ships in all; the last of them is the
		// boss.
		Assert.Equal(4, enemies().Length);
		hp_con boss = enemies().Last();
		Assert.True(boss.GetComponent<ai_con>().is_boss);
		Assert.Equal(38, boss.GetComponent<ai_con>().ai_level);
		Assert.Equal(12000, boss.max_hp);
		Assert.Equal(1.5f, boss.transform.localScale.x);
		// The two aircraft counted here are the ones tagged "air" on layer 9.
		Assert.Equal(2, Engine.objects.Count(g => g.tag == "air" && g.layer == 9));
		Assert.Contains("hp 12000/12000", show().Split('\n').Single(l => l.Contains("boss")));
	}

	[Fact]
	public void keyboard_steers_on_windows()
	{
		to_battle(0, 1);
		play.run("axis 1 0", "wait 6");
		Assert.True(player().transform.position.x > 3);
	}

	[Fact]
	public void touch_steers_with_the_left_half_and_aims_with_the_right_half_on_android()
	{
		to_battle(0, 1, android: true);
		// The screen is 1280 wide after reset, so x = 300 is in the left half. Dragging there from
		// y 300 to 420 steers, while x = 1000 → 1100 below is in the right half and turns the
		// camera.
		play.run("touch 300 300 began", "touch 300 420 moved", "wait 6", "touch 300 420 ended");
		Assert.True(player().transform.position.z > 5);
		Transform cam = Camera.main.transform;
		Assert.True(cam.forward.x < 0.05f);
		play.run("touch 1000 360 began", "touch 1100 360 moved", "wait 0.5", "touch 1100 360 ended", "wait 0.1");
		Assert.True(cam.forward.x > 0.3f);
		Vector3 aim = player().GetComponent<ship_con>().cam_dir;
		// The ship's aim direction must follow the camera's forward x to two decimals.
		Assert.Equal(cam.forward.x, aim.x, 2);
	}

	[Fact]
	public void the_guns_fire_shells_that_hit_and_the_button_returns_after_the_reload()
	{
		to_battle(0, 1);
		hp_con enemy = enemies()[0];
		// The enemy is frozen 40 units straight ahead of the player, so the shells can be counted
		// without it moving away.
		enemy.GetComponent<ai_con>().enabled = false;
		enemy.GetComponent<ship_con>().max_ship_speed = 0;
		enemy.transform.position = player().transform.position + new Vector3(0, 0, 40);
		play.run("key space", "wait 0.2");
		Assert.Equal(2, Engine.objects.Count(g => g.GetComponent<paodan_con>() && g.activeInHierarchy));
		play.run("wait 1");
		// The enemy starts at 480 hp, and two shells of 110 leave 480 − 220 = 260.
		Assert.Equal(480 - 2 * 110, enemy.cur_hp);
		play.run("wait 1.4", "click do_fire");
		// The fire button stays hidden while the guns reload.
		Assert.DoesNotContain("do_fire", show());
		play.run("wait 1");
		// The second volley takes 260 − 220 = 40, and the button is back 1.5 seconds later.
		Assert.Equal(40, enemy.cur_hp);
		play.run("wait 1.5");
		Assert.Contains("do_fire", show());
	}

	[Fact]
	public void missiles_seek_the_enemies_and_the_shield_stops_their_shells_for_five_seconds()
	{
		to_battle(0, 1, ship: 1);
		hp_con enemy = enemies()[0];
		play.run("click do_missile");
		Assert.DoesNotContain("do_missile", show());
		play.run("wait 6");
		// Two missiles of 150 leave 480 − 300 = 180, and the missile button has come back by then.
		Assert.Equal(480 - 2 * 150, enemy.cur_hp);
		Assert.Contains("do_missile", show());

		ship_con gun = enemy.GetComponent<ship_con>();
		enemy.transform.position = player().transform.position + new Vector3(0, 0, 30);
		float hp = player().cur_hp;
		play.run("click do_sheild", "wait 0.2");
		Assert.Contains("shields_left: 0", show());
		Assert.True(player().GetComponent<ship_con>().in_sheild);
		// The enemy's fire coroutine is started directly, so the shots do not depend on the AI
		// deciding to shoot.
		gun.StartCoroutine(gun.ship_fire());
		play.run("wait 1.5");
		Assert.Equal(hp, player().cur_hp);
		Assert.True(play.find<explosion_manager>().hit_sheild.GetComponent<ParticleEmitter>().emitted > 0);
		play.run("wait 4");
		// After 0.2 + 1.5 + 4 = 5.7 seconds the five-second shield is gone; with "shields_left: 0"
		// its button stays hidden.
		Assert.False(player().GetComponent<ship_con>().in_sheild);
		Assert.DoesNotContain("do_sheild", show());
		gun.StartCoroutine(gun.ship_fire());
		play.run("wait 1.5");
		Assert.True(player().cur_hp < hp);

		to_battle(0, 6, ship: 1);
		play.run("click do_missile", "wait 0.2");
		GameObject[] targets = Engine.objects.Select(g => g.GetComponent<paodan_con>()).Where(p => p && p.target).Select(p => p.target).ToArray();
		// In mission 6, each missile's target must match each enemy, in the same order.
		Assert.Equal(enemies().Select(e => e.gameObject), targets);
	}

	[Fact]
	public void damage_smokes_below_65_and_30_percent_and_at_zero_the_ship_sinks_and_counts()
	{
		ingame game = to_battle(0, 1);
		hp_con enemy = enemies()[0];
		// Tracing 480 hp: 100 damage leaves 380 (79%), so no smoke yet. Another 100 leaves 280
		// (58%, below 65%), which starts the small smoke. Another 200 leaves 80 (17%, below 30%),
		// which starts the big smoke. The last 200 goes below zero and sinks the ship.
		enemy.GetDamage(100);
		Assert.False(enemy.smork_small.GetComponent<ParticleEmitter>().emit);
		enemy.GetDamage(100);
		Assert.True(enemy.smork_small.GetComponent<ParticleEmitter>().emit);
		enemy.GetDamage(200);
		Assert.True(enemy.smork_big.GetComponent<ParticleEmitter>().emit);
		enemy.GetDamage(200);
		Assert.Equal("dead", enemy.tag);
		Assert.False(enemy.GetComponent<Collider>().enabled);
		Assert.Equal(1, game.killed);
		play.run("wait 0.1");
		Assert.Contains(Engine.objects, g => g.GetComponent<smork_trail>() && g.GetComponent<Rigidbody>().drag > 0);
		play.run("wait 2.9");
		// Three seconds after sinking, the hull has gone below −0.5 in y.
		Assert.True(enemy.transform.position.y < -0.5f);
		Assert.Contains("ships_sunk: 1 / 2", show());
		Assert.Contains("[enemy, down]", show());
	}

	[Fact]
	public void aircraft_hunt_the_enemy_fire_and_are_reborn_from_their_mother_ship()
	{
		to_battle(0, 1, ship: 5);
		hp_con enemy = enemies()[0];
		enemy.GetComponent<ai_con>().enabled = false;
		enemy.transform.position = new Vector3(0, 0, 60);
		air_ai[] planes = Engine.objects.Select(g => g.GetComponent<air_ai>()).Where(a => a).ToArray();
		Assert.Equal(2, planes.Length);
		play.run("wait 2");
		Assert.Equal(enemy.gameObject, planes[0].enemy);
		play.run("wait 18");
		Assert.True(enemy.cur_hp < enemy.max_hp);

		planes[0].GetDamage(500);
		Assert.Equal("dead", planes[0].tag);
		// 5.1 seconds after being shot down, a plane whose mother ship is alive comes back with
		// 300 hp and its collider enabled.
		play.run("wait 5.1");
		Assert.Equal("air", planes[0].tag);
		Assert.Equal(300, planes[0].cur_hp);
		Assert.True(planes[0].GetComponent<Collider>().enabled);

		// With its mother ship destroyed, the second plane stays "dead" after the same wait.
		Object.Destroy(planes[1].mother);
		planes[1].GetDamage(500);
		play.run("wait 5.1");
		Assert.Equal("dead", planes[1].tag);
	}

	[Fact]
	public void ai_ships_close_in_on_the_player_and_fire()
	{
		to_battle(0, 1);
		hp_con enemy = enemies()[0];
		float before = Vector3.Distance(enemy.transform.position, player().transform.position);
		play.run("wait 30");
		Assert.True(Vector3.Distance(enemy.transform.position, player().transform.position) < before);
		Assert.True(player().cur_hp < player().max_hp);
	}

	[Fact]
	public void marks_follow_the_enemies_on_screen_and_hide_when_they_are_behind()
	{
		to_battle(0, 1);
		hp_con enemy = enemies()[0];
		enemy.GetComponent<ai_con>().enabled = false;
		enemy.transform.position = new Vector3(20, 0, 80);
		play.run("wait 0.6");
		Camera cam = Camera.main;
		Vector3 at = cam.WorldToViewportPoint(enemy.transform.position);
		// The mark's printed x must equal the enemy's viewport x to two decimals.
		Assert.Contains("mark enemy_mark on screen at (" + at.x.ToString("f2"), show());
		enemy.transform.position = new Vector3(0, 0, -60);
		play.run("wait 0.1");
		// Once the enemy is behind the camera, no mark line is printed.
		Assert.DoesNotContain("mark enemy_mark", show());
	}

	[Fact]
	public void a_win_reports_the_kills_and_rewards_unlocks_the_next_mission_and_can_be_doubled()
	{
		to_battle(0, 1, progress: 0);
		sink_all();
		// The 2.1 seconds let the second group appear before it is sunk as well; 9.5 seconds later
		// the win report is up.
		play.run("wait 2.1");
		sink_all();
		play.run("wait 9.5");
		string s = show();
		Assert.Contains("report_sunk: 2", s);
		Assert.Contains("report_rewards: 950", s);
		Assert.Contains("victory", s);
		Assert.Equal(950, PlayerPrefs.GetInt("money"));
		// The win pays 950 and moves saved progress from 0 to 1. Doubling pays 950 again, making
		// 1900, and removes the double button.
		Assert.Equal(1, PlayerPrefs.GetInt("mission"));
		play.run("click ClickBtnDouble");
		Assert.Equal(1900, PlayerPrefs.GetInt("money"));
		Assert.Contains("report_rewards: 1900", show());
		Assert.DoesNotContain("ClickBtnDouble", show());
		play.run("click ClickBtnNext", "wait 1.1");
		Assert.Equal("mainbar", Application.loadedLevelName);
		// After a win the hangar shows offer_2500; after the loss below it does not.
		Assert.Contains("offer_2500", show());
		Assert.DoesNotContain("mission_02_locked", show());
	}

	[Fact]
	public void a_loss_reports_the_smaller_reward_and_returns_to_the_hangar()
	{
		to_battle(2, 1, progress: 24);
		player().GetDamage(100000);
		play.run("wait 6");
		Assert.Contains("defeat", show());
		Assert.Contains("report_rewards: 250", show());
		Assert.Equal(250, PlayerPrefs.GetInt("money"));
		// A loss pays 250 and leaves saved progress at 24.
		Assert.Equal(24, PlayerPrefs.GetInt("mission"));
		play.run("wait 4.6");
		Assert.Equal("mainbar", Application.loadedLevelName);
		Assert.DoesNotContain("offer_2500", show());
	}

	[Fact]
	public void quitting_a_battle_goes_through_loading_to_the_hangar()
	{
		to_battle(0, 1);
		play.run("click ui_quit", "wait 2");
		// Quitting clears ingame.is_mission before loading leads to the hangar.
		Assert.False(ingame.is_mission);
		Assert.Equal("loading", Application.loadedLevelName);
		play.run("wait 1.1");
		Assert.Equal("mainbar", Application.loadedLevelName);
	}

	[Fact]
	public void rewards_grow_with_stage_and_boss_missions_and_a_replay_pays_the_small_reward()
	{
		ingame game = to_battle(1, 6, progress: 17);
		// The first call pays (1800 + 900 + 800) × 3 / 2 = 5250 and raises saved progress from 17
		// to 18. Calling it again pays only 150 and leaves progress at 18.
		Assert.Equal((1800 + 900 + 800) * 3 / 2, game.rewards_count(0));
		Assert.Equal(18, PlayerPrefs.GetInt("mission"));
		Assert.Equal(150, game.rewards_count(0));
		Assert.Equal(18, PlayerPrefs.GetInt("mission"));
		ingame.cur_mission = 12;
		// With cur_mission set to 12, the reward is (1800 + 1800 + 800) × 2 = 8800.
		Assert.Equal((1800 + 1800 + 800) * 2, game.rewards_count(0));
	}
}
