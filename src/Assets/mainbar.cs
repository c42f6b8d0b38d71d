/*
 * Runs the main menu scene: browsing, buying and upgrading ships, the settings toggles, stage and
 * mission selection, and coin rewards from purchases and rewarded videos. Nearly all state lives
 * in PlayerPrefs. The keys most methods read and write are "money", "ship_id" (the highest owned
 * ship index), "mission" (the count of cleared missions) and the per-ship "shiplv<id><stat>"
 * upgrade levels. Start reads that state and calls refresh_mission, refresh_ship and
 * refresh_config to paint the UI, and the methods that change money or ship ownership call
 * refresh_ship afterwards. Going to a mission or to help reverses the dangban1 and dangban2
 * tweens, waits two seconds, then loads the "loading" scene with loading.levelname set to the
 * target scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class mainbar : MonoBehaviour
{
    /// <summary>
    /// Panel that ui_go_rating and ui_no_rating hide once the player answers.
    /// </summary>
    public GameObject rating_bar;

    public UILabel fire_count_uilabel;
    public UILabel missile_count_uilabel;
    public UILabel air_count_uilabel;
    public UILabel sheild_count_uilabel;

    /// <summary>
    /// Camera whose x position Update eases toward the entry in cam_pos_x for the shown ship.
    /// </summary>
    public GameObject cam;
    /// <summary>
    /// Target camera x for each ship index. ship_id can reach 8, so the array needs entries 0
    /// through 8.
    /// </summary>
    public float[] cam_pos_x;

    public UISprite music_spirte;
    public UISprite sound_spirte;
    public UISprite shadow_spirte;
    public UILabel graphic_uilabel;
    public UILabel contrl_uilabel;
    public UILabel money_uilabel;

    public GameObject speed_button;
    public GameObject armor_button;
    public GameObject damage_button;
    public GameObject reload_button;
    public GameObject speed_bar;
    public GameObject armor_bar;
    public GameObject reload_bar;
    public GameObject damage_bar;
    public GameObject ship_back_button;
    public GameObject ship_upgrade_button;
    public GameObject ship_upgrade_bar;
    public GameObject ship_buy_button;
    public GameObject ship_lock;
    public GameObject ship_price_bar;
    public UILabel ship_name_uilabel;
    public UILabel ship_speed_uilabel;
    public UILabel ship_armor_uilabel;
    public UILabel ship_damage_uilabel;
    public UILabel ship_reload_uilabel;
    public UILabel speed_level_uilabel;
    public UILabel armor_level_uilabel;
    public UILabel damage_level_uilabel;
    public UILabel reload_level_uilabel;
    public UILabel speed_price_uilabel;
    public UILabel armor_price_uilabel;
    public UILabel damage_price_uilabel;
    public UILabel reload_price_uilabel;
    public UILabel ship_price_uilabel;

    /// <summary>
    /// Index of the ship currently on screen, kept in 0..8 by the next/previous buttons. It may be
    /// higher than the saved "ship_id", which marks the highest ship actually owned.
    /// </summary>
    public int ship_id;
    /// <summary>
    /// Stats table that every ship-related method indexes with ship_id.
    /// </summary>
    public ship_data ship_data;

    /// <summary>
    /// One-based mission number within the stage, set by ui_mission_NN just before go_mission
    /// copies it to ingame.cur_mission.
    /// </summary>
    public int mission;
    /// <summary>
    /// Zero-based stage index 0..5, set by ui_stage_NN. Each stage holds 12 missions.
    /// </summary>
    public int stage;
    public GameObject dangban1;
    public GameObject dangban2;
    public GameObject state_bar;
    public UILabel mission_stage_uilabel;
    public UILabel[] stage_complete;
    public GameObject mission_bar;
    /// <summary>
    /// ui_mission_NN reads the active state of these objects as the lock test, so refresh_mission
    /// must have run for the current stage first.
    /// </summary>
    public GameObject[] mission_lock;
    /// <summary>
    /// Tick markers per mission slot, set by refresh_mission.
    /// </summary>
    public GameObject[] mission_complete;

    /// <summary>
    /// Refusal clip played by the buy, upgrade and locked-mission handlers.
    /// </summary>
    public AudioClip no_audio;

    #region 增加赚钱音效

    public GameObject LoadDateObj; //加载钱界面

    public GameObject GetMoneyObj;
    public UILabel GetMoneyLabel;

    /// <summary>
    /// How long, in real seconds, GetMoneyObj stays visible after ShowGetMoney.
    /// </summary>
    [Header("显示奖励的时间")]
    public float ShowGetCurrencyTime = 1.5f;
    #endregion

    #region 增加看广告升级飞船

    /// <summary>
    /// Ad button whose target ship is myShipId, chosen by CheckBtnAdBuyShip regardless of which
    /// ship is on screen.
    /// </summary>
    public GameObject BtnAdBuyShipObj;
    public UILabel WatchLabel;
    public UISprite shipIcon;

    /// <summary>
    /// Second ad button tied to the ship on screen; refresh_ship shows it only while ship 1 or ship
    /// 2 is displayed and its ad count is unfinished.
    /// </summary>
    public GameObject BtnAdBuyShipObj02;
    public UILabel WatchLabel02;
    public UISprite shipIcon02;

    /// <summary>
    /// Ship (1 or 2) that a rewarded video from BtnAdBuyShipObj counts toward; CheckBtnAdBuyShip
    /// sets it.
    /// </summary>
    private int myShipId =1;
    #endregion

    #region 增加2.5万金币


    public GameObject Coin2500Obj;
    #endregion

    #region 增加金币不够提示

    public GameObject NotCoinObj;
    #endregion

    public Transform mainTrans;


    public GameObject IapBarObj;

    // Use this for initialization
    public virtual void Start()
    {

        // A ship id handed back by the game scene wins over the saved one. Ship 0 is
        // indistinguishable from "none" here, so it falls back to the saved "ship_id".
        if (ingame.player_ship_id != 0)
        {
            ship_id = ingame.player_ship_id;
        }
        else
        {
            ship_id = PlayerPrefs.GetInt("ship_id");
        }

        // A stored height of 0 marks a first launch. The native screen size is saved once, and
        // refresh_config and ui_graphic later scale it down from there, so later launches keep the
        // first resolution as the base.
        if (PlayerPrefs.GetInt("height") == 0)
        {
            PlayerPrefs.SetInt("height", Screen.height);
            PlayerPrefs.SetInt("width", Screen.width);
            PlayerPrefs.SetFloat("control", 1);

        }

        // Rating state 1 is written by ui_go_rating. The 5000 coin bonus is granted on the next
        // Start, and moving to state 2 stops it from being paid again.
        if (PlayerPrefs.GetInt("rating") == 1)
        {
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 5000);
            PlayerPrefs.SetInt("rating", 2);
        }

        // These run after ship_id is settled, because refresh_ship indexes ship_data and reads
        // per-ship levels with it.
        refresh_mission();
        refresh_ship();
        refresh_config();

        // A static flag set elsewhere; it is cleared before use, so the 2500 coin offer and the
        // full-screen ad happen once per set.
        if (MyAdAndPayTool.isSucessToMain)
        {
            MyAdAndPayTool.isSucessToMain = false;
            ShowCoin2500();
            ShowAD();
        }

        // The ad button starts hidden and CheckBtnAdBuyShip decides, from the saved ad counts,
        // whether to show it and for which ship.
        StartCoroutine(ShowBtnAd(true));
    }

    IEnumerator ShowBtnAd(bool ignoreTimeScale = true)
    {
        BtnAdBuyShipObj.SetActive(false);

        if (ignoreTimeScale)
        {
            float start = Time.realtimeSinceStartup;

            while (Time.realtimeSinceStartup < start)
            {
                yield return null;
            }
        }
        else
        {
            yield return new WaitForSeconds(0);
        }

        CheckBtnAdBuyShip();
    }
    // Update is called once per frame
    public virtual void Update()
    {
        // Lerp by 5·deltaTime each frame covers that fraction of the remaining gap. For example,
        // at deltaTime 0.02 the camera closes 10% of the distance per frame, giving a smooth ease
        // toward cam_pos_x[ship_id].
        cam.transform.position = new Vector3(Mathf.Lerp(cam.transform.position.x, cam_pos_x[ship_id], Time.deltaTime * 5.0f), cam.transform.position.y, cam.transform.position.z);

    }

    public virtual void ui_ad01()
    {
    }

    public virtual void ui_ad02()
    {
    }

    public virtual void ui_ad03()
    {
    }

    public virtual void ui_ad04()
    {
    }

    public virtual void ui_more_game()
    {
    }

    /// <summary>
    /// Storing 1 arms the one-time 5000 coin bonus that Start pays on the next visit.
    /// </summary>
    public virtual void ui_go_rating()
    {
        PlayerPrefs.SetInt("rating", 1);
        rating_bar.SetActive(false);
    }

    /// <summary>
    /// State 2 is the same value Start writes after paying, so declining and having been paid look
    /// alike afterwards.
    /// </summary>
    public virtual void ui_no_rating()
    {
        PlayerPrefs.SetInt("rating", 2);
        rating_bar.SetActive(false);
    }

    public virtual void ui_go_help()
    {
        StartCoroutine(go_help());
    }

    /// <summary>
    /// The two-second wait lets the reversed panel tweens play before the scene switch.
    /// </summary>
    public virtual IEnumerator go_help()
    {
        TweenPosition tween = (TweenPosition)dangban1.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        tween = (TweenPosition)dangban2.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        yield return new WaitForSeconds(2);
        loading.levelname = "help";
        Application.LoadLevel("loading");
    }


    /// <summary>
    /// Repaints the settings widgets from PlayerPrefs and reapplies the saved graphics resolution.
    /// </summary>
    public virtual void refresh_config()
    {
        // A value of 0 means on for music and sound, matching ui_music and ui_sound, which toggle
        // between 0 and 1.
        if (PlayerPrefs.GetInt("music") == 0)
        {
            music_spirte.spriteName = "on";
        }
        else
        {
            music_spirte.spriteName = "off";
        }

        if (PlayerPrefs.GetInt("sound") == 0)
        {
            sound_spirte.spriteName = "on";
        }
        else
        {
            sound_spirte.spriteName = "off";
        }

        // Graphic levels 0, 1 and 2 use 100%, 70% and 35% of the saved native size. For example, a
        // width of 1920 becomes 1344 at MID and 672 at LOW, truncated to int. Any other stored
        // value changes neither the label nor the resolution.
        if (PlayerPrefs.GetInt("graphic") == 0)
        {
            graphic_uilabel.text = "HIGH";
            Screen.SetResolution(PlayerPrefs.GetInt("width"), PlayerPrefs.GetInt("height"), true);
        }
        else if (PlayerPrefs.GetInt("graphic") == 1)
        {
            graphic_uilabel.text = "MID";
            Screen.SetResolution((int)(PlayerPrefs.GetInt("width") * 0.7f), (int)(PlayerPrefs.GetInt("height") * 0.7f), true);
        }
        else if (PlayerPrefs.GetInt("graphic") == 2)
        {
            graphic_uilabel.text = "LOW";
            Screen.SetResolution((int)(PlayerPrefs.GetInt("width") * 0.35f), (int)(PlayerPrefs.GetInt("height") * 0.35f), true);
        }

        // Shadow is the reverse of music and sound: 0 shows "off" and 1 shows "on".
        if (PlayerPrefs.GetInt("shadow") == 0)
        {
            shadow_spirte.spriteName = "off";
        }
        else
        {
            shadow_spirte.spriteName = "on";
        }
        // Shown with one decimal, since the add and sub steps are 0.1.
        contrl_uilabel.text = PlayerPrefs.GetFloat("control").ToString("f1");
    }

    /// <summary>
    /// The tweens start immediately, and quit waits two seconds so they can play before the app
    /// closes.
    /// </summary>
    public virtual void ui_quit()
    {
        TweenPosition tween = (TweenPosition)dangban1.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        tween = (TweenPosition)dangban2.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        StartCoroutine(quit());
    }

    public virtual IEnumerator quit()
    {
        yield return new WaitForSeconds(2);
        Application.Quit();
    }

    /// <summary>
    /// Flips the saved flag and the sprite together, so the widget and PlayerPrefs stay in step
    /// without calling refresh_config.
    /// </summary>
    public virtual void ui_music()
    {
        if (PlayerPrefs.GetInt("music") == 0)
        {
            PlayerPrefs.SetInt("music", 1);
            music_spirte.spriteName = "off";
        }
        else
        {
            PlayerPrefs.SetInt("music", 0);
            music_spirte.spriteName = "on";
        }
    }

    public virtual void ui_sound()
    {
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            PlayerPrefs.SetInt("sound", 1);
            sound_spirte.spriteName = "off";
        }
        else
        {
            PlayerPrefs.SetInt("sound", 0);
            sound_spirte.spriteName = "on";
        }
    }

    /// <summary>
    /// Cycles HIGH → MID → LOW → HIGH and applies the new resolution at once, using the same scale
    /// factors as refresh_config.
    /// </summary>
    public virtual void ui_graphic()
    {
        if (PlayerPrefs.GetInt("graphic") == 0)
        {
            PlayerPrefs.SetInt("graphic", 1);
            Screen.SetResolution((int)(PlayerPrefs.GetInt("width") * 0.7f), (int)(PlayerPrefs.GetInt("height") * 0.7f), true);
            graphic_uilabel.text = "MID";
        }
        else if (PlayerPrefs.GetInt("graphic") == 1)
        {
            PlayerPrefs.SetInt("graphic", 2);
            Screen.SetResolution((int)(PlayerPrefs.GetInt("width") * 0.35f), (int)(PlayerPrefs.GetInt("height") * 0.35f), true);
            graphic_uilabel.text = "LOW";
        }
        else if (PlayerPrefs.GetInt("graphic") == 2)
        {
            PlayerPrefs.SetInt("graphic", 0);
            Screen.SetResolution(PlayerPrefs.GetInt("width"), PlayerPrefs.GetInt("height"), true);
            graphic_uilabel.text = "HIGH";
        }
    }

    public virtual void ui_shadow()
    {
        if (PlayerPrefs.GetInt("shadow") == 0)
        {
            PlayerPrefs.SetInt("shadow", 1);
            shadow_spirte.spriteName = "on";
        }
        else
        {
            PlayerPrefs.SetInt("shadow", 0);
            shadow_spirte.spriteName = "off";
        }
    }

    /// <summary>
    /// Raises the control value in 0.1 steps while it is below 2. Float addition can land slightly
    /// off a tenth, which the f1 label hides.
    /// </summary>
    public virtual void ui_control_add()
    {
        if (PlayerPrefs.GetFloat("control") >= 2)
        {

        }
        else
        {
            PlayerPrefs.SetFloat("control", PlayerPrefs.GetFloat("control") + 0.1f);
            contrl_uilabel.text = PlayerPrefs.GetFloat("control").ToString("f1");
        }
    }

    /// <summary>
    /// Lowers the control value in 0.1 steps while it is above 0.1, so it stays roughly within
    /// 0.1..2.
    /// </summary>
    public virtual void ui_control_sub()
    {
        if (PlayerPrefs.GetFloat("control") <= 0.1f)
        {

        }
        else
        {
            PlayerPrefs.SetFloat("control", PlayerPrefs.GetFloat("control") - 0.1f);
            contrl_uilabel.text = PlayerPrefs.GetFloat("control").ToString("f1");
        }
    }

    /// <summary>
    /// Repaints everything about the shown ship: buy, upgrade or lock state, stat texts, upgrade
    /// levels and prices, stat bars, money, weapon counts, and the ad button tied to the shown
    /// ship.
    /// </summary>
    public virtual void refresh_ship()
    {
        // Ships up to the saved "ship_id" are owned and can be upgraded.
        if (ship_id <= PlayerPrefs.GetInt("ship_id"))
        {
            ship_buy_button.SetActive(false);
            ship_upgrade_button.SetActive(true);
            ship_lock.SetActive(false);
            ship_price_bar.SetActive(false);
        }
        else if (ship_id == PlayerPrefs.GetInt("ship_id") + 1)
        {
            // Only the ship right after the highest owned one can be bought, so ships are unlocked
            // strictly in order.
            ship_buy_button.SetActive(true);
            ship_upgrade_button.SetActive(false);
            ship_lock.SetActive(false);
            ship_price_bar.SetActive(true);
        }
        else
        {
            // Ships two or more past the owned one show the lock only.
            ship_buy_button.SetActive(false);
            ship_upgrade_button.SetActive(false);
            ship_lock.SetActive(true);
            ship_price_bar.SetActive(false);
        }

        // Each upgrade level adds 7% of the base stat. For example, a base speed of 5.0 at level 2
        // shows "5.0 + 0.7". Reload is shown as base minus that bonus, since upgrades shorten it.
        ship_name_uilabel.text = ship_data.shipData[ship_id].ship_name;
        ship_speed_uilabel.text = ship_data.shipData[ship_id].ship_speed.ToString("f1") + " + " + (PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "speed") * ship_data.shipData[ship_id].ship_speed * 0.07f).ToString("f1");
        ship_armor_uilabel.text = ship_data.shipData[ship_id].ship_armor.ToString("f0") + " + " + (PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "armor") * ship_data.shipData[ship_id].ship_armor * 0.07f).ToString("f0");
        ship_damage_uilabel.text = ship_data.shipData[ship_id].ship_damage.ToString("f0") + " + " + (PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "damage") * ship_data.shipData[ship_id].ship_damage * 0.07f).ToString("f0");
        ship_reload_uilabel.text = ship_data.shipData[ship_id].ship_reload.ToString("f1") + " - " + (PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "reload") * ship_data.shipData[ship_id].ship_reload * 0.07f).ToString("f1") + " s";

        ship_price_uilabel.text = ship_data.shipData[ship_id].ship_price.ToString("f0");

        // Stored levels start at 0, but the label shows level + 1, so an unupgraded stat reads 1.
        speed_level_uilabel.text = (PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "speed") + 1).ToString("f0");
        armor_level_uilabel.text = (PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "armor") + 1).ToString("f0");
        damage_level_uilabel.text = (PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "damage") + 1).ToString("f0");
        reload_level_uilabel.text = (PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "reload") + 1).ToString("f0");

        // The next upgrade costs 7.5% of the ship price times (level + 1). For example, a 20000
        // price costs 1500 at level 0 and 4500 at level 2. The upgrade handlers repeat this
        // formula, so both must change together.
        speed_price_uilabel.text = (ship_data.shipData[ship_id].ship_price * 0.075f * ((PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "speed") + 1))).ToString("f0");
        armor_price_uilabel.text = (ship_data.shipData[ship_id].ship_price * 0.075f * ((PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "armor") + 1))).ToString("f0");
        damage_price_uilabel.text = (ship_data.shipData[ship_id].ship_price * 0.075f * ((PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "damage") + 1))).ToString("f0");
        reload_price_uilabel.text = (ship_data.shipData[ship_id].ship_price * 0.075f * ((PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "reload") + 1))).ToString("f0");

        // Bar widths are the upgraded stat scaled by fixed constants into local x scale. For
        // speed, an upgraded 5.7 gives (5.7 − 2) / 8.1 ≈ 0.457.
        float speed_value = ((ship_data.shipData[ship_id].ship_speed + PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "speed") * ship_data.shipData[ship_id].ship_speed * 0.07f) - 2f) / (10f - 1.9f);

        float armor_value = (ship_data.shipData[ship_id].ship_armor + PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "armor") * ship_data.shipData[ship_id].ship_armor * 0.07f) / 30000.1f;

        float damage_value = (ship_data.shipData[ship_id].ship_damage + PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "damage") * ship_data.shipData[ship_id].ship_damage * 0.07f) / 700.1f;

        // Reload is inverted so shorter reloads give longer bars. Base 2.0 at level 5 gives 2.0 −
        // 0.7 = 1.3, then (10.1 − 1.3) / 10.1 ≈ 0.871.
        float reload_value = (10.1f - (ship_data.shipData[ship_id].ship_reload - PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "reload") * ship_data.shipData[ship_id].ship_reload * 0.07f)) / 10.1f;

        speed_bar.transform.localScale = new Vector3(speed_value, speed_bar.transform.localScale.y, speed_bar.transform.localScale.z);
        armor_bar.transform.localScale = new Vector3(armor_value, armor_bar.transform.localScale.y, armor_bar.transform.localScale.z);
        damage_bar.transform.localScale = new Vector3(damage_value, damage_bar.transform.localScale.y, damage_bar.transform.localScale.z);
        reload_bar.transform.localScale = new Vector3(reload_value, reload_bar.transform.localScale.y, reload_bar.transform.localScale.z);

        money_uilabel.text = PlayerPrefs.GetInt("money").ToString();

        fire_count_uilabel.text = "* " + ship_data.shipData[ship_id].ship_fire_count.ToString();
        missile_count_uilabel.text = "* " + ship_data.shipData[ship_id].ship_missile_count.ToString();
        air_count_uilabel.text = "* " + ship_data.shipData[ship_id].ship_aircraft_count.ToString();
        sheild_count_uilabel.text = "* " + ship_data.shipData[ship_id].ship_sheild_count.ToString();

        // An upgrade button is hidden once its stat reaches stored level 5, shown as 6, which caps
        // each stat at five purchases.
        if (PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "speed") >= 5)
        {
            speed_button.SetActive(false);
        }
        else
        {
            speed_button.SetActive(true);
        }

        if (PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "armor") >= 5)
        {
            armor_button.SetActive(false);
        }
        else
        {
            armor_button.SetActive(true);
        }

        if (PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "damage") >= 5)
        {
            damage_button.SetActive(false);
        }
        else
        {
            damage_button.SetActive(true);
        }

        if (PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "reload") >= 5)
        {
            reload_button.SetActive(false);
        }
        else
        {
            reload_button.SetActive(true);
        }

        // The per-ship ad button shows progress as watched/needed: 2 videos for ship 1 and 4 for
        // ship 2. It disappears once the count is reached.
        if (ship_id == 1)
        {
            if (PlayerPrefs.GetInt("adship1", 0) >= 2)
            {
                BtnAdBuyShipObj02.SetActive(false);
            }
            else
            {
                BtnAdBuyShipObj02.SetActive(true);
                BtnAdBuyShipObj02.GetComponent<UISprite>().spriteName = "video1";
                WatchLabel02.text = PlayerPrefs.GetInt("adship1", 0) + "/" + 2;
            }
        }
        else if (ship_id == 2)
        {
            // Ship 2's video track is offered only after ship 1's two videos are done, the same
            // order CheckBtnAdBuyShip follows.
            if (PlayerPrefs.GetInt("adship1", 0) < 2)
            {
                BtnAdBuyShipObj02.SetActive(false);
            }
            else if (PlayerPrefs.GetInt("adship2", 0) >= 4)
            {

                BtnAdBuyShipObj02.SetActive(false);
            }
            else
            {
                BtnAdBuyShipObj02.SetActive(true);
                BtnAdBuyShipObj02.GetComponent<UISprite>().spriteName = "video2";
                WatchLabel02.text = PlayerPrefs.GetInt("adship2", 0) + "/" + 4;
            }
        }
        else
        {
            BtnAdBuyShipObj02.SetActive(false);
        }
    }

    /// <summary>
    /// The four upgrade handlers share one pattern: compare money with the price formula
    /// refresh_ship displays, deduct it, raise the stored level by one, and repaint. Because
    /// refresh_ship hides the button at level 5, the level is not checked again here.
    /// </summary>
    public virtual void ui_upgrade_speed()
    {
        if (PlayerPrefs.GetInt("money") >= ship_data.shipData[ship_id].ship_price * 0.075f * ((PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "speed") + 1)))
        {
            // Adding 0.5 before the int cast rounds to the nearest coin. For example, 2000 money
            // and a price of 1837.5 leaves (int)163.0 = 163.
            PlayerPrefs.SetInt("money", (int)(PlayerPrefs.GetInt("money") - ship_data.shipData[ship_id].ship_price * 0.075f * ((PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "speed") + 1)) + 0.5f));
            print(PlayerPrefs.GetInt("money") - ship_data.shipData[ship_id].ship_price * 0.075f * ((PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "speed") + 1)));
            PlayerPrefs.SetInt("shiplv" + ship_id.ToString() + "speed", PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "speed") + 1);
            refresh_ship();
        }
        else
        {
            // The volume is 1 − sound: sound 0 (on) plays at full volume, and sound 1 (off) plays
            // at zero.
            AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1 - PlayerPrefs.GetInt("sound"));

            // Shows the not-enough-coins panel, which offers the store or a free video.
            ShowNotCoinObj();
        }
    }

    public virtual void ui_upgrade_armor()
    {
        if (PlayerPrefs.GetInt("money") >= ship_data.shipData[ship_id].ship_price * 0.075f * ((PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "armor") + 1)))
        {
            PlayerPrefs.SetInt("money", (int)(PlayerPrefs.GetInt("money") - ship_data.shipData[ship_id].ship_price * 0.075f * ((PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "armor") + 1)) + 0.5f));
            PlayerPrefs.SetInt("shiplv" + ship_id.ToString() + "armor", PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "armor") + 1);
            refresh_ship();
        }
        else
        {
            AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1 - PlayerPrefs.GetInt("sound"));
            ShowNotCoinObj();
        }
    }

    public virtual void ui_upgrade_damage()
    {
        if (PlayerPrefs.GetInt("money") >= ship_data.shipData[ship_id].ship_price * 0.075f * ((PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "damage") + 1)))
        {
            PlayerPrefs.SetInt("money", (int)(PlayerPrefs.GetInt("money") - ship_data.shipData[ship_id].ship_price * 0.075f * ((PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "damage") + 1)) + 0.5f));
            PlayerPrefs.SetInt("shiplv" + ship_id.ToString() + "damage", PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "damage") + 1);
            refresh_ship();
        }
        else
        {
            AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1 - PlayerPrefs.GetInt("sound"));
            ShowNotCoinObj();
        }
    }

    public virtual void ui_upgrade_reload()
    {
        if (PlayerPrefs.GetInt("money") >= ship_data.shipData[ship_id].ship_price * 0.075f * ((PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "reload") + 1)))
        {
            PlayerPrefs.SetInt("money", (int)(PlayerPrefs.GetInt("money") - ship_data.shipData[ship_id].ship_price * 0.075f * ((PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "reload") + 1)) + 0.5f));
            PlayerPrefs.SetInt("shiplv" + ship_id.ToString() + "reload", PlayerPrefs.GetInt("shiplv" + ship_id.ToString() + "reload") + 1);
            refresh_ship();
        }
        else
        {
            AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1 - PlayerPrefs.GetInt("sound"));
            ShowNotCoinObj();
        }
    }

    /// <summary>
    /// Clamped to 8, so ship_data and cam_pos_x must cover indices 0..8.
    /// </summary>
    public virtual void ui_next_ship()
    {
        ship_id++;
        if (ship_id > 8)
        {
            ship_id = 8;
        }
        refresh_ship();
    }

    /// <summary>
    /// Clamped at 0 so the index never goes negative.
    /// </summary>
    public virtual void ui_previouse_ship()
    {
        ship_id--;
        if (ship_id < 0)
        {
            ship_id = 0;
        }
        refresh_ship();
    }

    /// <summary>
    /// The buy button is shown only when ship_id is one past the owned ship, so saving ship_id as
    /// the owned index advances ownership by exactly one.
    /// </summary>
    public virtual void ui_buy_ship()
    {
        if (PlayerPrefs.GetInt("money") >= ship_data.shipData[ship_id].ship_price)
        {
            PlayerPrefs.SetInt("ship_id", ship_id);
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - ship_data.shipData[ship_id].ship_price);
            refresh_ship();

            // Buying ship 1 or 2 with coins also marks its video track as finished, so neither ad
            // button offers it again.
            if (ship_id == 1)
            {
                PlayerPrefs.SetInt("adship1", 2);
                BtnAdBuyShipObj.SetActive(false);
                BtnAdBuyShipObj02.SetActive(false);
            }
            else if (ship_id == 2)
            {
                PlayerPrefs.SetInt("adship2", 4);
                BtnAdBuyShipObj.SetActive(false);
                BtnAdBuyShipObj02.SetActive(false);
            }
        }
        else
        {
            AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1 - PlayerPrefs.GetInt("sound"));
            ShowNotCoinObj();
        }
    }

    /// <summary>
    /// Snaps the shown ship back to the highest owned one when the player was viewing an unowned
    /// ship. It does not call refresh_ship itself.
    /// </summary>
    public virtual void ui_ship_back()
    {
        if (ship_id > PlayerPrefs.GetInt("ship_id"))
        {
            ship_id = PlayerPrefs.GetInt("ship_id");
        }
    }

    /// <summary>
    /// Each stage holds 12 missions numbered globally as stage·12 + i + 1, and the saved "mission"
    /// value is how many have been cleared.
    /// </summary>
    public virtual void refresh_mission()
    {
        // Produces "STAGE 01" through "STAGE 06" for stages 0..5.
        mission_stage_uilabel.text = "STAGE 0" + (stage + 1).ToString();
        for (int i = 0; i < 12; i++)
        {

            // A slot is complete when its global number is cleared. For example, with mission = 14
            // and stage 1, slots 0 and 1 (global 13 and 14) are complete.
            if (PlayerPrefs.GetInt("mission") >= i + stage * 12 + 1)
            {
                mission_complete[i].SetActive(true);
            }
            else
            {
                mission_complete[i].SetActive(false);
            }

            // Continuing the example, slot 2 (14 ≥ 14) is unlocked but not complete, so it is the
            // next playable mission, and slot 3 stays locked.
            if (PlayerPrefs.GetInt("mission") >= i + stage * 12)
            {
                mission_lock[i].SetActive(false);
            }
            else
            {
                mission_lock[i].SetActive(true);
            }
        }

        // Each of the six stage labels shows the share of its 12 missions cleared. With mission =
        // 14, stage 1 reads "100.00 %", stage 2 reads "16.67 %", and the rest read "0.00 %".
        for (int j = 0; j < 6; j++)
        {
            float temp = Mathf.Clamp(PlayerPrefs.GetInt("mission") - 12 * j, 0, 12);
            temp = temp / 12 * 100;
            stage_complete[j].text = temp.ToString("f2") + " %";
        }
    }

    /// <summary>
    /// Hands the chosen stage, mission and ship to the game scene through static ingame fields
    /// before loading. These fields outlive the scene change, which is how Start sees
    /// player_ship_id on return.
    /// </summary>
    public virtual IEnumerator go_mission()
    {
        TweenPosition tween = (TweenPosition)dangban1.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        tween = (TweenPosition)dangban2.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        ingame.is_mission = true;
        ingame.cur_stage = stage;
        ingame.cur_mission = mission;
        ingame.player_ship_id = ship_id;
        yield return new WaitForSeconds(2);
        loading.levelname = "battlefield";
        Application.LoadLevel("loading");
        
    }

    /// <summary>
    /// The stage buttons change only the stage index and repaint the mission grid; nothing is
    /// saved.
    /// </summary>
    public virtual void ui_stage_01()
    {
        stage = 0;
        refresh_mission();
    }

    public virtual void ui_stage_02()
    {
        stage = 1;
        refresh_mission();
    }

    public virtual void ui_stage_03()
    {
        stage = 2;
        refresh_mission();
    }

    public virtual void ui_stage_04()
    {
        stage = 3;
        refresh_mission();
    }

    public virtual void ui_stage_05()
    {
        stage = 4;
        refresh_mission();
    }

    public virtual void ui_stage_06()
    {
        stage = 5;
        refresh_mission();
    }

    /// <summary>
    /// Each mission button checks its own lock marker, plays the refusal clip if locked, and
    /// otherwise reverses the mission and stage panel tweens, records its mission number and starts
    /// go_mission. The twelve handlers differ only in slot index and mission number.
    /// </summary>
    public virtual void ui_mission_01()
    {
        if (mission_lock[0].activeSelf)
        {
            AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1 - PlayerPrefs.GetInt("sound"));
            return;
        }

        TweenPosition tween = (TweenPosition)mission_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        tween = (TweenPosition)state_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        mission = 1;
        StartCoroutine(go_mission());
    }

    public virtual void ui_mission_02()
    {
        if (mission_lock[1].activeSelf)
        {
            AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1 - PlayerPrefs.GetInt("sound"));
            return;
        }

        TweenPosition tween = (TweenPosition)mission_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        tween = (TweenPosition)state_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        mission = 2;
        StartCoroutine(go_mission());
    }

    public virtual void ui_mission_03()
    {
        if (mission_lock[2].activeSelf)
        {
            AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1 - PlayerPrefs.GetInt("sound"));
            return;
        }

        TweenPosition tween = (TweenPosition)mission_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        tween = (TweenPosition)state_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        mission = 3;
        StartCoroutine(go_mission());
    }

    public virtual void ui_mission_04()
    {
        if (mission_lock[3].activeSelf)
        {
            AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1 - PlayerPrefs.GetInt("sound"));
            return;
        }

        TweenPosition tween = (TweenPosition)mission_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        tween = (TweenPosition)state_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        mission = 4;
        StartCoroutine(go_mission());
    }

    public virtual void ui_mission_05()
    {
        if (mission_lock[4].activeSelf)
        {
            AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1 - PlayerPrefs.GetInt("sound"));
            return;
        }

        TweenPosition tween = (TweenPosition)mission_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        tween = (TweenPosition)state_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        mission = 5;
        StartCoroutine(go_mission());
    }

    public virtual void ui_mission_06()
    {
        if (mission_lock[5].activeSelf)
        {
            AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1 - PlayerPrefs.GetInt("sound"));
            return;
        }

        TweenPosition tween = (TweenPosition)mission_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        tween = (TweenPosition)state_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        mission = 6;
        StartCoroutine(go_mission());
    }

    public virtual void ui_mission_07()
    {
        if (mission_lock[6].activeSelf)
        {
            AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1 - PlayerPrefs.GetInt("sound"));
            return;
        }

        TweenPosition tween = (TweenPosition)mission_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        tween = (TweenPosition)state_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        mission = 7;
        StartCoroutine(go_mission());
    }

    public virtual void ui_mission_08()
    {
        if (mission_lock[7].activeSelf)
        {
            AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1 - PlayerPrefs.GetInt("sound"));
            return;
        }

        TweenPosition tween = (TweenPosition)mission_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        tween = (TweenPosition)state_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        mission = 8;
        StartCoroutine(go_mission());
    }

    public virtual void ui_mission_09()
    {
        if (mission_lock[8].activeSelf)
        {
            AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1 - PlayerPrefs.GetInt("sound"));
            return;
        }

        TweenPosition tween = (TweenPosition)mission_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        tween = (TweenPosition)state_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        mission = 9;
        StartCoroutine(go_mission());
    }

    public virtual void ui_mission_10()
    {
        if (mission_lock[9].activeSelf)
        {
            AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1 - PlayerPrefs.GetInt("sound"));
            return;
        }

        TweenPosition tween = (TweenPosition)mission_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        tween = (TweenPosition)state_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        mission = 10;
        StartCoroutine(go_mission());
    }

    public virtual void ui_mission_11()
    {
        if (mission_lock[10].activeSelf)
        {
            AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1 - PlayerPrefs.GetInt("sound"));
            return;
        }

        TweenPosition tween = (TweenPosition)mission_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        tween = (TweenPosition)state_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        mission = 11;
        StartCoroutine(go_mission());
    }

    public virtual void ui_mission_12()
    {
        if (mission_lock[11].activeSelf)
        {
            AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1 - PlayerPrefs.GetInt("sound"));
            return;
        }

        TweenPosition tween = (TweenPosition)mission_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        tween = (TweenPosition)state_bar.GetComponent(typeof(TweenPosition));
        tween.PlayReverse();
        mission = 12;
        StartCoroutine(go_mission());
    }

    /// <summary>
    /// Adds coins for a purchase or reward type. Types 10 and 11 are the video rewards and also
    /// show the coin popup. A type with no case, such as 9, adds nothing, but the UI is still
    /// repainted.
    /// </summary>
    public virtual void finish_iab(int type)
    {
        switch (type)
        {
            case 0:
                PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 10000);
                break;

            case 1:
                PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 29000);
                break;

            case 2:
                PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 60000);
                break;

            case 3:
                PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 125000);
                break;


            case 4:
                PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 310000);
                break;

            case 5:
                PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 650000);
                break;

            case 6:
                PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 250000);
                break;

            case 7:
                PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 1000000);
                break;

            case 8:
                PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 2500000);
                break;

            case 10:
                PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 1000);
                ShowGetMoney(1000);
                break;

            case 11:
                PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 2500);
                ShowGetMoney(2500);
                break;
        }
        refresh_ship();
    }

    /// <summary>
    /// Sets the popup amount and starts a timer that hides it again after ShowGetCurrencyTime.
    /// </summary>
    public void ShowGetMoney(int num)
    {
        GetMoneyLabel.text = num.ToString();
        StartCoroutine(ShowGetCurrencyDelay(true));
    }

    /// <summary>
    /// With ignoreTimeScale, the wait uses real time, so the popup still closes while
    /// Time.timeScale is 0. Overlapping calls each hide the object on their own timer: a second
    /// popup at 1 s is hidden by the first timer at 1.5 s.
    /// </summary>
    private IEnumerator ShowGetCurrencyDelay(bool ignoreTimeScale = true)
    {
        GetMoneyObj.SetActive(true);

        if (ignoreTimeScale)
        {
            float start = Time.realtimeSinceStartup;

            while (Time.realtimeSinceStartup < start + ShowGetCurrencyTime)
            {
                yield return null;
            }
        }
        else
        {
            yield return new WaitForSeconds(ShowGetCurrencyTime);
        }

        GetMoneyObj.SetActive(false);
    }



    /// <summary>
    /// Counts one rewarded video toward myShipId. Reaching 2 for ship 1 or 4 for ship 2 saves that
    /// ship as the owned "ship_id" and repaints both the ad button and the ship view.
    /// </summary>
    public void ClickBtnAdBuyShip()
    {
        Debug.Log("aaaaaaaaaaa");

        // The music preference is set to 1, which the settings treat as off, for the length of the
        // video. Both the success and failure callbacks restore it, but only when it was 0 before,
        // so a player who had music off keeps it off.
        var oldNum = PlayerPrefs.GetInt("music", 0);
        if (oldNum == 0)
        {
            PlayerPrefs.SetInt("music", 1);
        }

        MyAdAndPayTool.ShowVideo(MyAdAndPayTool.AdShowType.VideoAd03, () =>
        {
            if (myShipId == 1)
            {
                int num = PlayerPrefs.GetInt("adship1", 0);
                num += 1;
                PlayerPrefs.SetInt("adship1", num);
                WatchLabel.text = num + "/" + 2;
                if (num >= 2)
                {
                    // After saving, CheckBtnAdBuyShip moves the button to the next ship's track or
                    // hides it.
                    PlayerPrefs.SetInt("ship_id", myShipId);
                    CheckBtnAdBuyShip();
                    refresh_ship();
                }
            }
            else if (myShipId == 2)
            {
                int num = PlayerPrefs.GetInt("adship2", 0);
                num += 1;
                PlayerPrefs.SetInt("adship2", num);
                WatchLabel.text = num + "/" + 4;
                if (num >= 4)
                {
                    PlayerPrefs.SetInt("ship_id", myShipId);
                    CheckBtnAdBuyShip();
                    refresh_ship();
                }
            }

            if (oldNum == 0)
            {
                PlayerPrefs.SetInt("music", 0);
            }

        }, () =>
        {
            if (oldNum == 0)
            {
                PlayerPrefs.SetInt("music", 0);
            }
        });
    }

    /// <summary>
    /// Picks which ship the general ad button works toward, in order: ship 1 until 2 videos, then
    /// ship 2 until 4, then hidden. It sets myShipId, which ClickBtnAdBuyShip relies on, so it must
    /// run before that button can be used.
    /// </summary>
    private void CheckBtnAdBuyShip()
    {

        if (PlayerPrefs.GetInt("adship1", 0) < 2)
        {
            BtnAdBuyShipObj.SetActive(true);
            BtnAdBuyShipObj.GetComponent<UISprite>().spriteName = "video1"; WatchLabel.text = PlayerPrefs.GetInt("adship1", 0) + "/" + 2;
            myShipId = 1;
        }
        else if (PlayerPrefs.GetInt("adship2", 0) < 4)
        {
            // Shows ship 2's progress only after ship 1's track is finished.
            BtnAdBuyShipObj.SetActive(true);
            BtnAdBuyShipObj.GetComponent<UISprite>().spriteName = "video2";WatchLabel.text = PlayerPrefs.GetInt("adship2", 0) + "/" + 4;
            myShipId = 2;
        }
        else
        {
            BtnAdBuyShipObj.SetActive(false);
        }
    }


    /// <summary>
    /// Same counting as ClickBtnAdBuyShip, but keyed on the ship on screen rather than myShipId. It
    /// updates both progress labels so the two buttons agree.
    /// </summary>
    public void ClickBtnAdBuyShip02()
    {
        Debug.Log("aaaaaaaaaaa");

        MyAdAndPayTool.ShowVideo(MyAdAndPayTool.AdShowType.VideoAd03, () =>
        {
            if (ship_id == 1)
            {
                int num = PlayerPrefs.GetInt("adship1", 0);
                num += 1;
                PlayerPrefs.SetInt("adship1", num);
                WatchLabel02.text = num + "/" + 2; WatchLabel.text = num + "/" + 2;
                if (num >= 2)
                {
                    PlayerPrefs.SetInt("ship_id", ship_id);
                    CheckBtnAdBuyShip();
                    refresh_ship();
                }
            }
            else if (ship_id == 2)
            {
                int num = PlayerPrefs.GetInt("adship2", 0);
                num += 1;
                PlayerPrefs.SetInt("adship2", num);
                WatchLabel02.text = num + "/" + 4;
                WatchLabel.text = num + "/" + 4;
                if (num >= 4)
                {
                    PlayerPrefs.SetInt("ship_id", ship_id);
                    CheckBtnAdBuyShip();
                    refresh_ship();
                }
            }
        }, null);
    }


    /// <summary>
    /// Closes the 2500 coin offer without a reward.
    /// </summary>
    public void BtnCoin2500Close()
    {
        Coin2500Obj.SetActive(false);
    }

    /// <summary>
    /// Plays a rewarded video, and on success finish_iab(11) adds 2500 coins and shows the popup.
    /// The offer panel closes right away, without waiting for the video result.
    /// </summary>
    public void BtnCoin2500Sure()
    {
        var oldNum = PlayerPrefs.GetInt("music", 0);
        if (oldNum == 0)
        {
            PlayerPrefs.SetInt("music", 1);
        }

        MyAdAndPayTool.ShowVideo(MyAdAndPayTool.AdShowType.VideoAd04, () =>
        {
            finish_iab(11);

            if (oldNum == 0)
            {
                PlayerPrefs.SetInt("music", 0);
            }

        }, () =>
        {
            if (oldNum == 0)
            {
                PlayerPrefs.SetInt("music", 0);
            }
        });

        Coin2500Obj.SetActive(false);
    }

    private void ShowCoin2500()
    {
        if (UnityEngine.Random.value <= 1f)
        {
            Coin2500Obj.SetActive(true);
        }
    }


    public void Finish()
    {
    }

    /// <summary>
    /// Requests a full-screen ad from the ad helper, called from Start after the static flag set
    /// elsewhere.
    /// </summary>
    public void ShowAD()
    {
        MyAdAndPayTool.ShowFullScreenAd(MyAdAndPayTool.AdShowType.TableScreenAd01, 0f, true);
    }

    public void ui_do_restore()
    {
        Debug.Log("ssssssss");
    }
    /// <summary>
    /// Opened by the buy and upgrade handlers when money falls short of the price.
    /// </summary>
    public void ShowNotCoinObj()
    {
        NotCoinObj.SetActive(true);
    }

    public void BtnNotCoinClose()
    {
        NotCoinObj.SetActive(false);
    }

    /// <summary>
    /// Swaps the no-coins prompt for the purchase panel.
    /// </summary>
    public void BtnNotCoinStore()
    {
        NotCoinObj.SetActive(false);
        IapBarObj.SetActive(true);
    }

    /// <summary>
    /// Plays a rewarded video that grants 1000 coins through finish_iab(10), muting music during
    /// the video in the same way as ClickBtnAdBuyShip.
    /// </summary>
    public void BtnNotCoinFree()
    {


        var oldNum = PlayerPrefs.GetInt("music", 0);
        if (oldNum == 0)
        {
            PlayerPrefs.SetInt("music", 1);
        }

        MyAdAndPayTool.ShowVideo(MyAdAndPayTool.AdShowType.VideoAd02, () =>
        {
            finish_iab(10);

            if (oldNum == 0)
            {
                PlayerPrefs.SetInt("music", 0);
            }

        }, () =>
        {
            if (oldNum == 0)
            {
                PlayerPrefs.SetInt("music", 0);
            }
        });

        NotCoinObj.SetActive(false);
    }
    public virtual void Main()
    {
    }
}
