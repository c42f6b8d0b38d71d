// The start's scene builders for the menus: "story" (the launch screen), "logo", "loading" and
// "mainbar" (the hangar). Each creates the objects, adds the game's components and sets their
// fields as the scene in the editor held them. Missing art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The ship and stage tables, from the game's data file.
[Serializable]
public class game_data
{
	/// <summary>
	/// Filled by JsonUtility from the data file's ships and stages arrays; battle and hangar index
	/// these directly.
	/// </summary>
	public ship_info[] ships;
	public stage_info[] stages;

	/// <summary>
	/// Cache for get(); null until the first successful read.
	/// </summary>
	static game_data loaded;
	public static game_data get()
	{
		// Reads game_data.json from the application base directory on the first call and returns
		// the same object afterwards; ??= assigns only while loaded is null. If reading or parsing
		// throws, nothing is cached and the next call tries again.
		return loaded ??= JsonUtility.FromJson<game_data>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "game_data.json")));
	}
}

public static class menus
{
	/// <summary>
	/// Each builder runs only when the action stored by scene is called, not here.
	/// </summary>
	public static void fill()
	{
		scene("story", story);
		scene("logo", () => obj("logo").AddComponent<logo>());
		scene("loading", () => obj("loading").AddComponent<loading>());
		scene("mainbar", hangar);
	}

	/// <summary>
	/// Wraps the builder so host.panels and host.bars are emptied before each build; without that,
	/// objects from an earlier scene would stay listed. Registering a name again replaces the
	/// earlier builder.
	/// </summary>
	public static void scene(string name, Action builder)
	{
		Engine.scenes[name] = () => {
			host.panels.Clear();
			host.bars.Clear();
			builder();
		};
	}

	/// <summary>
	/// Parent is optional; with active false the object is created inactive, which panel and button
	/// pass through.
	/// </summary>
	public static GameObject obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		// Uses Unity's bool conversion of an object, so a null parent leaves the new object at the
		// root.
		if (parent) {
			go.transform.parent = parent.transform;
		}
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Like obj, but the object is also added to host.panels, which scene clears before every
	/// build.
	/// </summary>
	public static GameObject panel(string name, GameObject parent, bool active)
	{
		GameObject go = obj(name, parent, active);
		host.panels.Add(go);
		return go;
	}

	/// <summary>
	/// The text starts empty unless given.
	/// </summary>
	public static UILabel label(string name, GameObject parent, string text = "")
	{
		UILabel l = obj(name, parent).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	// An NGUI button: a collider that UICamera sends OnClick, and a ui_message to its handler.
	public static GameObject button(string message, GameObject target, GameObject parent, int value = 0, bool active = true)
	{
		GameObject go = obj(message, parent, active);
		go.AddComponent<BoxCollider>();
		ui_message m = go.AddComponent<ui_message>();
		m.target = target;
		m.message_name = message;
		m.values = value;
		return go;
	}

	public static UISprite sprite(GameObject go, string name)
	{
		UISprite s = go.AddComponent<UISprite>();
		s.spriteName = name;
		return s;
	}

	/// <summary>
	/// The object is moved to from at once, so a tween built with playing false holds its object at
	/// the start point, such as the report bar 600 below its rest position.
	/// </summary>
	public static TweenPosition tween(GameObject go, Vector3 from, Vector3 to, bool playing)
	{
		TweenPosition t = go.AddComponent<TweenPosition>();
		t.from = from;
		t.to = to;
		t.enabled = playing;
		go.transform.localPosition = from;
		return t;
	}

	/// <summary>
	/// The click action is bound at build time to a method of an object that already exists.
	/// </summary>
	static Button ugui_button(string name, GameObject parent, Action click)
	{
		GameObject go = obj(name, parent);
		Button b = go.AddComponent<Button>();
		b.onClick.AddListener(click);
		return b;
	}

	static Text text(string name, GameObject parent)
	{
		return obj(name, parent).AddComponent<Text>();
	}

	/// <summary>
	/// Arguments are read in pairs of duration and progress added, so the count must be even.
	/// loads(1, 0.3f, 1, 0.4f, 1, 0.3f) gives three steps of duration 1 adding 0.3, 0.4 and 0.3,
	/// which sum to 1; every step gets the same tip.
	/// </summary>
	static List<RandomLoad> loads(params float[] duration_and_add)
	{
		List<RandomLoad> list = new List<RandomLoad>();
		for (int i = 0; i < duration_and_add.Length; i += 2) {
			list.Add(new RandomLoad { duration = duration_and_add[i], addProcess = duration_and_add[i + 1], tips = "Loading the fleet..." });
		}
		return list;
	}

	/// <summary>
	/// Builds the launch screen: a notice, a load screen with progress bar and start button, a
	/// tappable story picture, and a second load view for tips. Every panel but load_progress
	/// starts inactive.
	/// </summary>
	static void story()
	{
		obj("camera").AddComponent<Camera>().tag = "MainCamera";
		StoryControl02 s = obj("story").AddComponent<StoryControl02>();
		GameObject canvas = obj("canvas");
		s.baRongBaChi = panel("notice", canvas, false);
		s.LoadResObj = panel("load_screen", canvas, false);
		s.LoadProcessObj = panel("load_progress", s.LoadResObj, true);
		s.LoadProcess = obj("progress_bar", s.LoadProcessObj).AddComponent<Image>();
		s.LoadProcess.fillAmount = 0;
		s.LoadImage = obj("spinner", s.LoadProcessObj).transform;
		s.LoadText = text("progress", s.LoadProcessObj);
		s.Loadtip = text("tip", s.LoadProcessObj);
		s.Btn_start = ugui_button("Btn_start", s.LoadResObj, s.ClickStartBtn).gameObject;
		s.loadProcessList = loads(1, 0.3f, 1, 0.4f, 1, 0.3f);
		// The delay lists add nothing to progress; each entry is only a 0.5 duration.
		s.delayTimeList = loads(0.5f, 0, 0.5f, 0);
		s.LoadTipsList = new List<string> { "Loading the fleet..." };
		s.StoryLineObj = panel("story_line", canvas, false);
		s.StorySprite = obj("story_picture", s.StoryLineObj).AddComponent<Image>();
		s.StorySprite.gameObject.AddComponent<Button>().onClick.AddListener(s.ClickStoryBtn);
		// Three blank sprites for the story pictures.
		s.StorySprites = new List<Sprite> { new Sprite(), new Sprite(), new Sprite() };
		s.LoadTipObj = panel("load_tip", canvas, false);
		s.LoadProcess02 = obj("progress_bar", s.LoadTipObj).AddComponent<Image>();
		s.LoadTipText02 = text("tip", s.LoadTipObj);
		s.LoadProcessText02 = text("progress", s.LoadTipObj);
		// Two steps of 0.5, reaching 1.
		s.loadProcessList02 = loads(1, 0.5f, 1, 0.5f);
		s.delayTimeList02 = loads(0.5f, 0);
		s.LoadTipsList02 = new List<string> { "Tip: raise the shield when the enemy fires." };
	}

	static void hangar()
	{
		game_data data = game_data.get();
		GameObject cam = obj("hangar_camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 4, -12);
		obj("ui_camera").AddComponent<UICamera>();
		GameObject ui = obj("ui");
		mainbar mb = obj("mainbar").AddComponent<mainbar>();
		mb.cam = cam;
		mb.mainTrans = ui.transform;
		// One camera x per ship, 12 apart: ship 0 at 0, ship 2 at 24, so the array length follows
		// the ship table.
		mb.cam_pos_x = Enumerable.Range(0, data.ships.Length).Select(i => i * 12f).ToArray();
		mb.ship_data = obj("ship_data").AddComponent<ship_data>();
		mb.ship_data.shipData = data.ships;
		mb.no_audio = new AudioClip { name = "no" };
		// Buttons below send to mainbar unless another target is named.
		GameObject target = mb.gameObject;

		config_contrl config = obj("config").AddComponent<config_contrl>();
		config.audiosource = obj("music").AddComponent<AudioSource>();
		config.lights = obj("light").AddComponent<Light>();

		mb.dangban1 = obj("shutter_top", ui);
		// The two shutters start together at zero and slide apart, 400 up and 400 down, as soon as
		// the scene starts.
		tween(mb.dangban1, Vector3.zero, new Vector3(0, 400, 0), true);
		mb.dangban2 = obj("shutter_bottom", ui);
		tween(mb.dangban2, Vector3.zero, new Vector3(0, -400, 0), true);

		mb.money_uilabel = label("coins", ui);
		button("ui_go_help", target, ui);
		button("ui_quit", target, ui);

		GameObject settings = panel("settings", ui, true);
		mb.music_spirte = sprite(button("ui_music", target, settings), "on");
		mb.sound_spirte = sprite(button("ui_sound", target, settings), "on");
		mb.shadow_spirte = sprite(button("ui_shadow", target, settings), "off");
		// The graphic label sits inside its button, while the control label sits beside its two
		// buttons.
		mb.graphic_uilabel = label("graphic", button("ui_graphic", target, settings));
		button("ui_control_sub", target, settings);
		mb.contrl_uilabel = label("control", settings);
		button("ui_control_add", target, settings);

		GameObject ship = panel("ship", ui, true);
		button("ui_previouse_ship", target, ship);
		button("ui_next_ship", target, ship);
		mb.ship_back_button = button("ui_ship_back", target, ship);
		mb.ship_name_uilabel = label("ship_name", ship);
		mb.ship_speed_uilabel = label("speed", ship);
		mb.ship_armor_uilabel = label("armor", ship);
		mb.ship_damage_uilabel = label("damage", ship);
		mb.ship_reload_uilabel = label("reload", ship);
		mb.speed_bar = bar("speed_bar", ship);
		mb.armor_bar = bar("armor_bar", ship);
		mb.damage_bar = bar("damage_bar", ship);
		mb.reload_bar = bar("reload_bar", ship);
		mb.fire_count_uilabel = label("guns", ship);
		mb.missile_count_uilabel = label("missiles", ship);
		mb.air_count_uilabel = label("aircraft", ship);
		mb.sheild_count_uilabel = label("shields", ship);
		mb.ship_lock = panel("ship_locked", ship, false);
		mb.ship_price_bar = panel("ship_price", ship, false);
		mb.ship_price_uilabel = label("price", mb.ship_price_bar);
		mb.ship_buy_button = button("ui_buy_ship", target, ship, 0, false);
		// One panel serves as both upgrade bar and upgrade button; upgrade() parents its buttons
		// under mb.ship_upgrade_button, so this line must come before those calls.
		mb.ship_upgrade_bar = mb.ship_upgrade_button = panel("upgrades", ship, false);
		// Each call fills three mainbar fields through out parameters.
		upgrade("speed", mb, out mb.speed_button, out mb.speed_level_uilabel, out mb.speed_price_uilabel);
		upgrade("armor", mb, out mb.armor_button, out mb.armor_level_uilabel, out mb.armor_price_uilabel);
		upgrade("damage", mb, out mb.damage_button, out mb.damage_level_uilabel, out mb.damage_price_uilabel);
		upgrade("reload", mb, out mb.reload_button, out mb.reload_level_uilabel, out mb.reload_price_uilabel);
		mb.BtnAdBuyShipObj = button("ClickBtnAdBuyShip", target, ui);
		sprite(mb.BtnAdBuyShipObj, "video1");
		mb.WatchLabel = label("videos_watched", mb.BtnAdBuyShipObj);
		mb.shipIcon = sprite(obj("ship_icon", mb.BtnAdBuyShipObj), "ship");
		mb.BtnAdBuyShipObj02 = button("ClickBtnAdBuyShip02", target, ship);
		sprite(mb.BtnAdBuyShipObj02, "video1");
		mb.WatchLabel02 = label("videos_watched_here", mb.BtnAdBuyShipObj02);
		mb.shipIcon02 = sprite(obj("ship_icon", mb.BtnAdBuyShipObj02), "ship");

		mb.state_bar = panel("stages", ui, true);
		tween(mb.state_bar, new Vector3(-300, 0, 0), Vector3.zero, true);
		mb.mission_stage_uilabel = label("stage", mb.state_bar);
		// Six stage buttons named ui_stage_01 to ui_stage_06; the "0" is written in, so this
		// naming holds only up to nine.
		mb.stage_complete = new UILabel[6];
		for (int i = 0; i < 6; i++) {
			mb.stage_complete[i] = label("stage_0" + (i + 1) + "_done", button("ui_stage_0" + (i + 1), target, mb.state_bar));
		}
		mb.mission_bar = panel("missions", ui, true);
		tween(mb.mission_bar, new Vector3(300, 0, 0), Vector3.zero, true);
		mb.mission_lock = new GameObject[12];
		mb.mission_complete = new GameObject[12];
		// Twelve mission buttons numbered 01 to 12; each starts with its lock panel active and its
		// complete panel inactive.
		for (int i = 0; i < 12; i++) {
			string n = (i + 1).ToString("00");
			GameObject b = button("ui_mission_" + n, target, mb.mission_bar);
			mb.mission_lock[i] = panel("mission_" + n + "_locked", b, true);
			mb.mission_complete[i] = panel("mission_" + n + "_complete", b, false);
		}

		mb.rating_bar = panel("rating", ui, true);
		button("ui_go_rating", target, mb.rating_bar);
		button("ui_no_rating", target, mb.rating_bar);
		mb.LoadDateObj = panel("waiting_for_store", ui, false);
		mb.GetMoneyObj = panel("coins_received", ui, false);
		mb.GetMoneyLabel = label("coins_received", mb.GetMoneyObj);
		mb.Coin2500Obj = panel("offer_2500", ui, false);
		button("BtnCoin2500Sure", target, mb.Coin2500Obj);
		button("BtnCoin2500Close", target, mb.Coin2500Obj);
		mb.NotCoinObj = panel("not_enough_coins", ui, false);
		button("BtnNotCoinClose", target, mb.NotCoinObj);
		button("BtnNotCoinStore", target, mb.NotCoinObj);
		button("BtnNotCoinFree", target, mb.NotCoinObj);

		mb.IapBarObj = panel("store", ui, false);
		iab_con iab = obj("iab").AddComponent<iab_con>();
		iab.mainbar = mb;
		// Nine product ids; pack button i carries value i, so it matches iab_id[i], and indexes 6
		// to 8 are the three one-time packs.
		iab.iab_id = new[] { "coins_10000", "coins_29000", "coins_60000", "coins_125000", "coins_310000", "coins_650000", "coins_250000_once", "coins_1000000_once", "coins_2500000_once" };
		// A second object named BtnNotCoinStore, sending to mainbar from the top of the ui rather
		// than from the not-enough-coins panel.
		iab.iab_button = button("BtnNotCoinStore", target, ui);
		// Pack buttons send to iab_con's object, while restore goes to mainbar.
		GameObject[] packs = Enumerable.Range(0, 9).Select(i => button("ui_do_iap", iab.gameObject, mb.IapBarObj, i)).ToArray();
		iab.button_one_2499 = packs[6];
		iab.button_one_9999 = packs[7];
		iab.button_one_19999 = packs[8];
		button("ui_do_restore", target, mb.IapBarObj);

		free_coin_con free = obj("free_coins").AddComponent<free_coin_con>();
		free.mainbar = mb;
		// The free-coin button sends to free_coin_con's object.
		free.free_coin_button = button("ui_free_coin", free.gameObject, ui);
		free.next_time_uilabel = label("free_coins_in", ui);

		// The house ad is a panel under the camera, inactive at start, with a renderer and
		// collider; its close button has only a collider.
		lduniad ad = cam.AddComponent<lduniad>();
		ad.ad_plane = panel("house_ad", cam, false);
		ad.ad_plane.AddComponent<Renderer>();
		ad.ad_plane.AddComponent<BoxCollider>();
		ad.close_button = obj("house_ad_close", ad.ad_plane);
		ad.close_button.AddComponent<BoxCollider>();
	}

	static void upgrade(string part, mainbar mb, out GameObject button_object, out UILabel level, out UILabel price)
	{
		button_object = button("ui_upgrade_" + part, mb.gameObject, mb.ship_upgrade_button);
		level = label(part + "_level", button_object);
		price = label(part + "_price", button_object);
	}

	/// <summary>
	/// Like obj, but listed in host.bars, which scene clears before each build.
	/// </summary>
	static GameObject bar(string name, GameObject parent)
	{
		GameObject go = obj(name, parent);
		host.bars.Add(go);
		return go;
	}
}
