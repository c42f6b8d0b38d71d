/*
 * Drives the launch, loading and hangar scenes through play's command strings and checks the
 * outcome in the printed screen dump, PlayerPrefs values and static game state. Each test boots a
 * fresh engine, so the coin balance starts at zero, as the store and free-coin tests expect. The
 * show helper returns the dump that the show command prints, listing visible buttons, panels and
 * labels.
 */
using UnityEngine;
using Xunit;

public class hangar_tests
{
	static string show() { return play.run("show"); }

	[Fact]
	public void launch_screen_starts_the_sdk_and_its_start_button_loads_the_logo()
	{
		play.boot();
		Assert.True(MyAdAndPayTool.IsVideoReady());
		Assert.Contains("buttons: Btn_start", show());
		Assert.Contains("panels: load_screen", show());
		play.run("click Btn_start");
		Assert.Equal("logo", Application.loadedLevelName);
	}

	[Fact]
	public void loading_waits_a_second_then_loads_its_level()
	{
		play.boot();
		// Set before the scene loads, because the loading scene is expected to use this static as
		// its destination after its one-second wait.
		loading.levelname = "mainbar";
		play.load("loading");
		play.run("wait 0.9");
		Assert.Equal("loading", Application.loadedLevelName);
		play.run("wait 0.2");
		Assert.Equal("mainbar", Application.loadedLevelName);
	}

	[Fact]
	public void settings_toggle_music_sound_shadow_graphic_and_control()
	{
		play.boot("mainbar");
		config_contrl config = play.find<config_contrl>();
		play.run("click ui_music", "click ui_sound", "click ui_shadow", "click ui_graphic", "wait 1.1");
		Assert.Contains("ui_music [off], ui_sound [off], ui_shadow [on]", show());
		// Music switched off is stored as 1, which is why the ad tests check for 0 to show that
		// music is left on.
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.Equal(0f, config.audiosource.volume);
		Assert.Equal(LightShadows.Hard, config.lights.shadows);
		// The first graphic click gives MID at 896 x 504; the next gives 448 x 252 and the one
		// after returns to 1280 x 720.
		Assert.Contains("screen: 896 x 504", show());
		Assert.Contains("graphic: MID", show());
		play.run("click ui_graphic");
		Assert.Contains("screen: 448 x 252", show());
		play.run("click ui_graphic", "click ui_music");
		Assert.Contains("screen: 1280 x 720", show());
		Assert.Contains("ui_music [on]", show());

		// The assertions expect control to rest at 2.0 after many presses up and at 0.1 after many
		// presses down, so the value must stop at both ends.
		for (int i = 0; i < 15; i++) play.run("click ui_control_add");
		Assert.Contains("control: 2.0", show());
		for (int i = 0; i < 25; i++) play.run("click ui_control_sub");
		Assert.Contains("control: 0.1", show());
	}

	[Fact]
	public void ships_are_browsed_bought_and_upgraded_to_level_five()
	{
		play.boot("mainbar");
		play.run("click ui_next_ship");
		string s = show();
		Assert.Contains("ship_name: CORVETTE", s);
		Assert.Contains("price: 6000", s);
		Assert.Contains("armor_bar: 0.12", s);
		Assert.Contains("ui_buy_ship", s);

		// With zero coins against the 6000 price, buying opens the not-enough-coins dialog; its
		// free button is expected to add 1000 coins and its close button to dismiss it.
		play.run("click ui_buy_ship");
		Assert.Contains("not_enough_coins", show());
		play.run("click BtnNotCoinStore");
		Assert.Contains(", store", show());
		play.run("click ui_buy_ship", "click BtnNotCoinFree");
		Assert.Contains("coins: 1000", show());
		play.run("click ui_buy_ship", "click BtnNotCoinClose");
		Assert.DoesNotContain("not_enough_coins", show());

		PlayerPrefs.SetInt("money", 100000);
		play.run("click ui_buy_ship");
		// 100000 minus the 6000 price shown above.
		Assert.Equal(94000, PlayerPrefs.GetInt("money"));
		Assert.Equal(1, PlayerPrefs.GetInt("ship_id"));
		Assert.Contains("ui_upgrade_speed", show());
		// Two steps past the bought ship reach one that stays locked, the ship between them can be
		// bought, and two steps back return to the bought ship for upgrading.
		play.run("click ui_next_ship", "click ui_next_ship");
		Assert.Contains("ship_locked", show());
		play.run("click ui_previouse_ship");
		Assert.Contains("ui_buy_ship", show());
		play.run("click ui_previouse_ship");

		// Speed level n costs 450 * n, so five levels cost 450 + 900 + 1350 + 1800 + 2250 = 6750,
		// after which the upgrade button is gone.
		for (int level = 1; level <= 5; level++) {
			int money = PlayerPrefs.GetInt("money");
			play.run("click ui_upgrade_speed");
			Assert.Equal(money - 450 * level, PlayerPrefs.GetInt("money"));
		}
		Assert.Equal(5, PlayerPrefs.GetInt("shiplv1speed"));
		s = show();
		Assert.DoesNotContain("ui_upgrade_speed", s);
		Assert.Contains("speed: 6.4 + 2.2", s);
		play.run("click ui_upgrade_armor", "click ui_upgrade_damage", "click ui_upgrade_reload");
		// Each of the other three stats costs 450 for its first level: 94000 - 6750 - 1350 =
		// 85900.
		Assert.Equal(94000 - 450 * 15 - 3 * 450, PlayerPrefs.GetInt("money"));
		Assert.Contains("reload: 2.8 - 0.2 s", show());
		Assert.Contains("damage_level: 2", show());
	}

	[Fact]
	public void video_ads_unlock_the_second_and_third_ships()
	{
		play.boot("mainbar");
		// Two videos unlock the next ship, after which the counter resets to a target of four for
		// the third ship, counted whichever ad button is used.
		play.run("click ClickBtnAdBuyShip");
		Assert.Contains("videos_watched: 1/2", show());
		play.run("click ClickBtnAdBuyShip");
		Assert.Equal(1, PlayerPrefs.GetInt("ship_id"));
		Assert.Contains("videos_watched: 0/4", show());
		play.run("click ui_next_ship", "click ui_next_ship", "click ClickBtnAdBuyShip02");
		Assert.Contains("videos_watched_here: 1/4", show());
		play.run("click ClickBtnAdBuyShip", "click ClickBtnAdBuyShip", "click ClickBtnAdBuyShip");
		Assert.Equal(2, PlayerPrefs.GetInt("ship_id"));
		Assert.DoesNotContain("ClickBtnAdBuyShip", show());
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
	}

	[Fact]
	public void stages_show_locks_and_marks_and_an_open_mission_goes_to_battle()
	{
		play.boot("mainbar");
		// With mission at 13, stage one shows as complete and stage two as 8.33 %, that is one of
		// twelve missions, with mission two open and three locked.
		PlayerPrefs.SetInt("mission", 13);
		play.run("click ui_stage_02");
		string s = show();
		Assert.Contains("stage: STAGE 02", s);
		Assert.Contains("stage_01_done: 100.00 %", s);
		Assert.Contains("stage_02_done: 8.33 %", s);
		Assert.Contains("mission_01_complete, mission_03_locked", s);
		Assert.DoesNotContain("mission_02_locked", s);

		// A locked mission only plays the "no" sound and stays in the hangar.
		play.run("click ui_mission_03", "wait 2.1");
		Assert.Equal("mainbar", Application.loadedLevelName);
		Assert.Contains("no", AudioSource.played);
		play.run("click ui_mission_02", "wait 2");
		Assert.True(ingame.is_mission);
		// Stage two is stored as index 1, while the mission number stays 2.
		Assert.Equal(1, ingame.cur_stage);
		Assert.Equal(2, ingame.cur_mission);
		Assert.Equal("loading", Application.loadedLevelName);
		play.run("wait 1.1");
		Assert.Equal("battlefield", Application.loadedLevelName);
	}

	[Fact]
	public void rating_yes_gives_5000_coins_at_the_next_hangar_start_and_no_gives_none()
	{
		play.boot("mainbar");
		play.run("click ui_go_rating");
		// Only the last line of the dump is checked, so the rating prompt must be gone from it.
		Assert.DoesNotContain("rating", show().Split('\n')[^1]);
		play.load("mainbar");
		Assert.Equal(5000, PlayerPrefs.GetInt("money"));
		// Declining after a reward grants nothing more, so the balance stays at 5000.
		play.run("click ui_no_rating");
		play.load("mainbar");
		Assert.Equal(5000, PlayerPrefs.GetInt("money"));
	}

	[Fact]
	public void help_goes_through_loading_to_the_tutorial_and_quit_ends_the_program()
	{
		play.boot("mainbar");
		play.run("click ui_go_help", "wait 2");
		Assert.Equal("loading", Application.loadedLevelName);
		play.run("wait 1.1");
		Assert.Equal("help", Application.loadedLevelName);
		play.load("mainbar");
		// Quitting waits two seconds: not yet at 1.9, done by 2.1.
		play.run("click ui_quit", "wait 1.9");
		Assert.False(Engine.quitting);
		play.run("wait 0.2");
		Assert.True(Engine.quitting);
	}

	[Fact]
	public void the_store_waits_for_an_answer_and_an_unpaid_purchase_adds_nothing()
	{
		play.boot("mainbar");
		play.run("click BtnNotCoinStore", "click ui_do_iap 1");
		// Without a paid answer the store is shown waiting for a second and then adds no coins.
		Assert.Contains("waiting_for_store", show());
		play.run("wait 1");
		Assert.DoesNotContain("waiting_for_store", show());
		Assert.Equal(0, PlayerPrefs.GetInt("money"));

		MyAdAndPayTool.pay_in_test(true);
		play.run("click ui_do_iap 1", "wait 1");
		Assert.Equal(29000, PlayerPrefs.GetInt("money"));
		// Items 6 and 7 together add 1279000 - 29000 = 1250000, and item 6 is expected to leave
		// the list once bought while item 8 stays.
		play.run("click ui_do_iap 6", "wait 1", "click ui_do_iap 7", "wait 1");
		Assert.Equal(1279000, PlayerPrefs.GetInt("money"));
		Assert.Contains("ui_do_iap 8", show());
		Assert.DoesNotContain("ui_do_iap 6", show());
	}

	[Fact]
	public void free_coins_play_a_video_and_count_down_from_the_saved_dates()
	{
		play.boot();
		// Dates are saved as DateTime.ToString text, so the hangar must parse them back; a claim
		// ten seconds old leaves a countdown in the 20s.
		PlayerPrefs.SetString("freetime", System.DateTime.Now.AddSeconds(-10).ToString());
		PlayerPrefs.SetString("setmultitime", System.DateTime.Now.AddHours(-2).ToString());
		// A multiplier date two hours old is expected to reset nextmulti to 0 within the first
		// timer tick.
		PlayerPrefs.SetInt("nextmulti", 2);
		play.load("mainbar");
		play.run("wait 1.1");
		Assert.Equal(0, PlayerPrefs.GetInt("nextmulti"));
		Assert.Matches("free_coins_in: FREE COINS IN:2[345] s", show());
		play.run("click ui_free_coin");
		Assert.Equal(1000, PlayerPrefs.GetInt("money"));
		Assert.Contains("coins_received: 1000", show());
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
		play.run("wait 1.5");
		Assert.DoesNotContain("coins_received", show());
		// Moving the last claim thirty seconds back ends the countdown by the next tick.
		PlayerPrefs.SetString("freetime", System.DateTime.Now.AddSeconds(-30).ToString());
		play.run("wait 1");
		Assert.DoesNotContain("free_coins_in", show());
	}

	[Fact]
	public void after_a_won_mission_the_hangar_offers_2500_coins_for_a_video()
	{
		play.boot();
		// The flag for a won mission triggers one full-screen ad and the 2500 offer on the next
		// hangar load.
		MyAdAndPayTool.isSucessToMain = true;
		play.load("mainbar");
		Assert.Equal(1, MyAdAndPayTool.full_screen_ads);
		Assert.Contains("offer_2500", show());
		play.run("click BtnCoin2500Sure");
		Assert.Equal(2500, PlayerPrefs.GetInt("money"));
		Assert.DoesNotContain("offer_2500", show());
		// The flag is consumed, so a second load offers nothing.
		play.load("mainbar");
		Assert.DoesNotContain("offer_2500", show());
		MyAdAndPayTool.isSucessToMain = true;
		play.load("mainbar");
		play.run("click BtnCoin2500Close");
		Assert.DoesNotContain("offer_2500", show());
		Assert.Equal(2500, PlayerPrefs.GetInt("money"));
	}

	[Fact]
	public void the_house_ad_asks_for_its_list_gets_no_answer_and_shows_nothing()
	{
		play.boot("mainbar");
		// After seven seconds the house ad is expected to have asked for its list and, with no
		// answer, to hold no cache and show nothing.
		play.run("wait 7");
		lduniad ad = play.find<lduniad>();
		Assert.Equal("android", ad.game_platform);
		Assert.Null(lduniad.ad_info_cache);
		Assert.False(ad.in_show);
		Assert.DoesNotContain("house_ad", show());
	}
}
