// The start's scene builders for the sea battles: "battlefield" (a mission) and "help" (the
// tutorial), with the prefabs that the scripts instantiate: ships, aircraft, explosions, smoke
// trails and screen marks. Numbers come from the game's data file; art is a blank placeholder.
using System.Linq;
using System.Text;
using UnityEngine;
using static menus;

public static class battle
{
	/// <summary>
	/// Both scenes share build; the only difference is the in_help flag, which the tutorial scene
	/// passes as true.
	/// </summary>
	public static void fill()
	{
		scene("battlefield", () => build(false));
		scene("help", () => build(true));
	}

	/// <summary>
	/// Panel names for the tutorial, in order; build makes one inactive panel per name, so this
	/// order is the order of help.help_all.
	/// </summary>
	static string[] tutorial = { "help_1_welcome", "help_2_steer", "help_3_aim", "help_4_fire", "help_5_missile", "help_6_shield", "help_7_battle" };

	/// <summary>
	/// A clip holding only a name and no audio data; the name is all that tells clips apart.
	/// </summary>
	static AudioClip clip(string name) { return new AudioClip { name = name }; }

	/// <summary>
	/// Builds the battle scene in one pass from game_data.get(), which reads the data file only on
	/// first use. The ship table feeds both ship_data and the prefab arrays, so their indexes line
	/// up.
	/// </summary>
	static void build(bool in_help)
	{
		game_data data = game_data.get();
		GameObject ui = obj("ui");
		ingame game = obj("ingame").AddComponent<ingame>();
		game.inhelp = in_help;
		game.win_audio02 = game.gameObject.AddComponent<AudioSource>();
		game.lose_audio = clip("lose");
		game.win_audio = clip("win");
		game.report_sound = clip("report");
		game.music = obj("music");
		config_contrl config = obj("config").AddComponent<config_contrl>();
		config.audiosource = game.music.AddComponent<AudioSource>();
		config.lights = obj("sun").AddComponent<Light>();

		GameObject cam = obj("main_camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam_con cc = cam.AddComponent<cam_con>();
		cc.skybox_all = new[] { new Material { name = "sky_day" }, new Material { name = "sky_dusk" } };
		mark_con marks = cam.AddComponent<mark_con>();
		// boss_mark is a plain child of the camera, unlike the other three marks, which are made
		// into prefabs; show() later walks the camera's children to report marks.
		marks.boss_mark = obj("boss_mark", cam);
		marks.enemy_mark = Engine.prefab(obj("enemy_mark"));
		marks.enemy_air_mark = Engine.prefab(obj("enemy_air_mark"));
		marks.player_air_mark = Engine.prefab(obj("player_air_mark"));

		GameObject controls = obj("controls", ui);
		// The control bar starts 200 below its rest position and slides up to zero as soon as the
		// scene starts. The report bar below starts 600 down with its tween off, so it stays out
		// of view until the tween is enabled.
		game.uibar_tween = tween(controls, new Vector3(0, -200, 0), Vector3.zero, true);
		game.button_all = panel("battle_buttons", controls, true);
		// The fire, missile and shield buttons send to the camera, where cam_con sits; the quit
		// button sends to the ingame object instead.
		cc.button_fire = button("do_fire", cam, game.button_all);
		cc.button_missile = button("do_missile", cam, game.button_all);
		cc.button_sheild = button("do_sheild", cam, game.button_all);
		cc.sheild_count_uilabel = label("shields_left", game.button_all);
		button("ui_quit", game.gameObject, game.button_all);
		GameObject score = obj("score_bar", ui);
		game.score_bar_tween = tween(score, new Vector3(0, 200, 0), Vector3.zero, true);
		game.mission_uilabel = label("ships_sunk", score);

		GameObject final_bar = obj("report_bar", ui);
		game.final_score_bar_tween = tween(final_bar, new Vector3(0, -600, 0), Vector3.zero, false);
		game.report = panel("report", final_bar, false);
		game.ship_killed = panel("report_sunk", game.report, false);
		game.ship_killed_uilabel = label("report_sunk", game.ship_killed);
		game.rewards = panel("report_rewards", game.report, false);
		game.rewards_uilabel = label("report_rewards", game.rewards);
		game.money_mark = panel("coin_mark", game.report, false);
		game.win_mark = panel("victory", game.report, false);
		game.lose_mark = panel("defeat", game.report, false);
		game.BtnDoubleObj = button("ClickBtnDouble", game.gameObject, final_bar);
		game.BtnNextObj = button("ClickBtnNext", game.gameObject, final_bar);

		ship_born born = obj("ship_born").AddComponent<ship_born>();
		// ingame and cam_con share this one ship_born.
		game.ship_born = cc.ship_born = born;
		born.ship_data = born.gameObject.AddComponent<ship_data>();
		born.ship_data.shipData = data.ships;
		born.stage_info = data.stages;
		// Select(ship) uses the index overload, so each prefab's id is its index in data.ships and
		// ship_all[i] matches ships[i].
		born.ship_all = data.ships.Select(ship).ToArray();
		// The first ship is skipped, so aircraft_all[i] belongs to ships[i + 1] and the array is
		// one shorter than ship_all; a ship with no aircraft gives a null entry.
		born.aircraft_all = data.ships.Skip(1).Select(d => d.ship_aircraft_count > 0 ? aircraft(d) : null).ToArray();

		explosion_manager em = obj("explosions").AddComponent<explosion_manager>();
		em.tag = "explo";
		em.hit_sheild = emitter("hit_shield", em.gameObject);
		em.hit_small = emitter("hit_small", em.gameObject);
		em.explosion_small = emitter("explosion_small", em.gameObject);
		em.explosion_big = obj("explosion_big", em.gameObject);
		em.explosion_mid = obj("explosion_mid", em.gameObject);
		em.smoke_big = obj("smoke_big", em.gameObject);
		em.spark = obj("spark", em.gameObject);
		// The two trails differ only in force: 300 for the big one, 150 for the small one.
		em.smoke_trail = smoke_trail("smoke_trail", em.gameObject, 300);
		em.smoke_trail_small = smoke_trail("smoke_trail_small", em.gameObject, 150);
		em.hitsound = clip("hit");
		em.hitSound_b = clip("hit_b");
		em.sheildsound = clip("shield");

		// Only the tutorial gets a help object; its panels start inactive and go through panel, so
		// host.panels lists them too.
		if (in_help) {
			help h = obj("help").AddComponent<help>();
			h.help_all = tutorial.Select(n => panel(n, ui, false)).ToArray();
		}
	}

	static GameObject emitter(string name, GameObject parent)
	{
		GameObject go = obj(name, parent);
		go.AddComponent<ParticleEmitter>();
		return go;
	}

	/// <summary>
	/// Each trail gets a Rigidbody and a TrailRenderer; the renderer is handed to smork_trail,
	/// while the Rigidbody is only attached.
	/// </summary>
	static GameObject smoke_trail(string name, GameObject parent, float force)
	{
		GameObject go = obj(name, parent);
		smork_trail trail = go.AddComponent<smork_trail>();
		trail.force = force;
		go.AddComponent<Rigidbody>();
		trail.trailRenderer = go.AddComponent<TrailRenderer>();
		return go;
	}

	/// <summary>
	/// Every collider made through here is a trigger, so hulls, shells and aircraft report overlaps
	/// instead of blocking one another.
	/// </summary>
	static T collider<T>(GameObject go) where T : Collider
	{
		T c = go.AddComponent<T>();
		c.isTrigger = true;
		return c;
	}

	/// <summary>
	/// Turret shells are made active with speed 50; the missile template is made inactive with
	/// speed 25. Both get a 0.4 radius.
	/// </summary>
	static GameObject shell(string name, GameObject parent, float speed, bool active)
	{
		GameObject go = obj(name, parent, active);
		paodan_con p = go.AddComponent<paodan_con>();
		p.speed = speed;
		collider<SphereCollider>(go).radius = 0.4f;
		return go;
	}

	// A ship prefab: hull, turrets each holding a shell, missile and shield templates, smoke.
	static GameObject ship(ship_info d, int id)
	{
		// The object name is the ship name in lower case with spaces as underscores, so "Big Ship"
		// becomes big_ship.
		GameObject root = obj(d.ship_name.ToLower().Replace(' ', '_'));
		// Every ship gets the Player tag, whichever side it ends up on; show() tells sides apart
		// by layer instead.
		root.tag = "Player";
		ship_con sc = root.AddComponent<ship_con>();
		hp_con hp = root.AddComponent<hp_con>();
		root.AddComponent<ai_con>();
		root.AddComponent<uLink.NetworkView>();
		BoxCollider hull = collider<BoxCollider>(root);
		// The hull grows one unit per index: ship 0 is 8 long, ship 3 is 11 long.
		hull.size = new Vector3(3, 3, 8 + id);
		hull.center = new Vector3(0, 1, 0);
		sc.ship_fire_audio = clip("gun");
		sc.paotai_root = obj("turrets", root);
		sc.paotai_root.AddComponent<ParticleEmitter>();
		sc.paotai_root.transform.localPosition = new Vector3(0, 1.5f, 0);
		for (int i = 0; i < d.ship_fire_count; i++) {
			GameObject turret = obj("turret", sc.paotai_root);
			// Turrets are spread evenly along z from -(3 + id/2) to +(3 + id/2), each in the
			// middle of its slot. For id 0 and two turrets: 0.25 * 6 - 3 = -1.5 and 0.75 * 6 - 3 =
			// 1.5. A ship_fire_count of zero gives no turrets.
			turret.transform.localPosition = new Vector3(0, 0, (i + 0.5f) / d.ship_fire_count * (6 + id) - (3 + id / 2f));
			shell("shell", turret, 50, true).transform.localPosition = new Vector3(0, 0, 1);
		}
		// The missile is an inactive template 2 units above the hull.
		sc.missile = shell("missile", root, 25, false);
		sc.missile.transform.localPosition = new Vector3(0, 2, 0);
		// The shield starts inactive; sheild_con gets the bubble, made as the shield's child.
		sc.sheild = obj("shield", root, false);
		sc.sheild.AddComponent<sheild_con>().sheild_obj = obj("shield_bubble", sc.sheild);
		hp.smork_small = emitter("smoke_small", root);
		hp.smork_big = emitter("smoke_big", root);
		return Engine.prefab(root);
	}

	static GameObject aircraft(ship_info mother)
	{
		GameObject root = obj("aircraft_of_" + mother.ship_name.ToLower().Replace(' ', '_'));
		root.tag = "air";
		air_ai a = root.AddComponent<air_ai>();
		// Aircraft damage scales with the carrier: a ship_damage of 400 gives 20 + 20 = 40.
		a.damage = 20 + mother.ship_damage / 20;
		a.speed = 16;
		a.max_hp = 300;
		a.rot = 1.5f;
		a.body = obj("body", root);
		a.body.AddComponent<AudioSource>();
		// Two guns, left and right, each an emitter with a Renderer added by the loop.
		a.weapon_fire = new[] { emitter("gun_left", root), emitter("gun_right", root) };
		foreach (GameObject gun in a.weapon_fire) {
			gun.AddComponent<Renderer>();
		}
		collider<SphereCollider>(root).radius = 1.2f;
		return Engine.prefab(root);
	}

	// The battle part of the screen: each ship and aircraft, and the marks placed on screen.
	public static void show(StringBuilder s)
	{
		// Lists each active object that holds hp_con or air_ai. Layer 8 is shown as yours and 9 as
		// enemy; a ship also shows boss and shield state, and the dead tag shows as down.
		foreach (GameObject go in Engine.objects.Where(g => g.activeInHierarchy && (g.GetComponent<hp_con>() || g.GetComponent<air_ai>()))) {
			hp_con hp = go.GetComponent<hp_con>();
			air_ai air = go.GetComponent<air_ai>();
			Vector3 p = go.transform.position;
			// hp_con wins when an object has both, and then hp comes from hp_con; otherwise it
			// comes from air_ai. "(Clone)" is dropped from names.
			s.AppendLine((hp ? "ship " : "aircraft ") + go.name.Replace("(Clone)", "") + " [" + (go.layer == 8 ? "yours" : go.layer == 9 ? "enemy" : "none")
				+ (hp && go.GetComponent<ai_con>().is_boss ? ", boss" : "") + (hp && go.GetComponent<ship_con>().in_sheild ? ", shield up" : "")
				+ (go.tag == "dead" ? ", down" : "") + "] hp "
				+ (hp ? hp.cur_hp + "/" + hp.max_hp : air.cur_hp + "/" + air.max_hp) + " at " + p);
		}
		Camera cam = Camera.main;
		// Marks are the camera's children; one still at the camera's local origin counts as not
		// placed and is skipped. Positions are viewport coordinates, where 0 to 1 spans the
		// screen, with two decimals.
		if (cam && cam.GetComponent<mark_con>()) {
			foreach (Transform mark in cam.transform) {
				if (mark.localPosition != Vector3.zero) {
					Vector3 v = cam.WorldToViewportPoint(mark.position);
					s.AppendLine("mark " + mark.name.Replace("(Clone)", "") + " on screen at (" + v.x.ToString("f2") + ", " + v.y.ToString("f2") + ")");
				}
			}
		}
	}
}
