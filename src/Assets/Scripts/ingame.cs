/*
 * Runs one battle scene: it spawns the mission's enemy ships through ship_born, counts kills
 * reported through ai_dead, and ends the battle on the last kill or on the player's death. Both
 * endings go through battle_report, a timed coroutine that hides the battle UI, plays a win or
 * lose sound, reveals the report rows one by one and credits coins through rewards_count. The
 * battle_finish flag lets only the first ending run. Afterwards the double-reward and next buttons
 * appear, or the game returns to "mainbar" through the loading scene, depending on
 * MyAdAndPayTool.isSucessToMain.
 */
using System;
using System.Collections;
using UnityEngine;


[System.Serializable]
public class ingame : MonoBehaviour
{
	public bool inhelp = false;
	public GameObject button_all;
	public AudioClip lose_audio;
	public AudioClip win_audio;
    public AudioSource win_audio02;
	public GameObject music;
	public AudioClip report_sound;
	public GameObject money_mark;
	public GameObject lose_mark;
	public GameObject win_mark;
	public UILabel rewards_uilabel;
	public GameObject rewards;
	public UILabel ship_killed_uilabel;
	public GameObject ship_killed;
	public GameObject report;
	public UITweener final_score_bar_tween;
	public UITweener score_bar_tween;
	public UITweener uibar_tween;
	public UILabel mission_uilabel;
	/// <summary>
	/// Static fields keep their values across scene loads, so Start reads the mission and stage
	/// chosen before this scene opened.
	/// </summary>
	[NonSerialized] public static bool is_mission = false;
	[NonSerialized] public static int cur_stage = 0;
	[NonSerialized] public static int cur_mission = 0;
	[NonSerialized] public static int player_ship_id = 0;
	public ship_born ship_born;
	public int ai_count = 0;
	/// <summary>
	/// Kill count at which the second spawn, born_ai_last, is triggered; -1 once it has happened.
	/// </summary>
	public int first_wave = 0;
	public int killed = 0;
	/// <summary>
	/// Set by the first call to mission_complete or mission_failed so that a later call does
	/// nothing.
	/// </summary>
	public bool battle_finish = false;

    public GameObject BtnDoubleObj;
    public GameObject BtnNextObj;
	/// <summary>
	/// Last amount credited by rewards_count; ClickBtnDouble adds it a second time.
	/// </summary>
	private int awardCoin = 0;

	/// <summary>
	/// Unity runs Start as a coroutine, so the two-second ad wait below also delays spawning the
	/// enemies.
	/// </summary>
	public virtual IEnumerator Start()
	{
		Main();
		MyAdAndPayTool.isSucessToMain = false;
	    if (BtnDoubleObj != null)
	    {
		    BtnDoubleObj.SetActive(false);
		    BtnNextObj.SetActive(false);    
	    }
		MyAdAndPayTool.isFinish = false;
		ship_born.ingame = this;
		// Help mode never runs the ad check.
		if(!loading.showad&&!this.inhelp)
		{
			checkad();
		}
		if(loading.showad)
		{
			ad_setup();
			yield return new WaitForSeconds(2);
			ad_show();
		}
		// Help mode turns off mission logic and forces ship 5, so no enemies are spawned and no
		// kill counter appears.
		if(this.inhelp)
		{
			is_mission = false; 
			player_ship_id = 5;
		}
		if(is_mission)
		{
			killed = 0;
			ship_born.born_ai(cur_stage,cur_mission);
			// The total number of kills needed to win is the length of the spawned id array.
			ai_count = ship_born.ai_ship_id.Length;
			first_wave = ship_born.first_wave;
			refresh_ui();
			button_all.SetActive(true);
		}
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void ui_quit()
	{
		StartCoroutine( quit() );
	}
	
	public virtual IEnumerator quit()
	{
		ad_off();
		button_all.SetActive(false);
		is_mission = false;
		score_bar_tween.PlayReverse();
		uibar_tween.PlayReverse();	
		yield return new WaitForSeconds(2);
		loading.levelname = "mainbar";
		Application.LoadLevel("loading");
	}
	
	public virtual IEnumerator ai_dead()
	{
		killed++;
		refresh_ui();
		// When ai_count is 8 and first_wave is 4, the fourth kill spawns the last wave after 2
		// seconds and the eighth kill completes the mission.
		if(killed == ai_count)
		{
			mission_complete();
		}
		if(killed == first_wave)
		{
			yield return new WaitForSeconds(2);
			ship_born.born_ai_last();
			// Since killed only grows, setting -1 keeps the second wave from spawning again.
			first_wave = -1;
		}
	}
	
	public virtual void player_dead()
	{
		if(is_mission)
		{
			mission_failed();
		}
	}
	
	public virtual void refresh_ui()
	{
		mission_uilabel.text = killed.ToString() + " / " + ai_count;
	}
	
	public virtual void mission_complete()
	{
		if( !battle_finish )
		{
			battle_finish = true;
			StartCoroutine( battle_report(0) );

            MyAdAndPayTool.isSucessToMain = true;
            MyAdAndPayTool.isFinish = true;
		}
	}
	
	public virtual void mission_failed()
	{
		if( !battle_finish )
		{
			battle_finish = true;
			StartCoroutine( battle_report(1));
			MyAdAndPayTool.isFinish = true;
		}
	}

	public virtual IEnumerator battle_report(int type_in)
	{
		ad_off();
		button_all.SetActive(false);
		music.GetComponent<AudioSource>().enabled = false;
		score_bar_tween.PlayReverse();
		uibar_tween.PlayReverse();	
		yield return new WaitForSeconds(1);
		final_score_bar_tween.PlayForward();
		if(type_in==0)
		{
			this.win_audio02.Play();
		}
		else if(type_in==1)
		{
			// The volume is 1 minus the stored "music" flag: a stored 1 gives silence and a stored
			// 0 gives full volume.
			AudioSource.PlayClipAtPoint(lose_audio,new Vector3(0,0,0),1 - PlayerPrefs.GetInt("music"));
		}
		yield return new WaitForSeconds(1.5f);
		report.SetActive(true);
		ui_report_sound();
		yield return new WaitForSeconds(0.3f);
		ship_killed.SetActive(true);
		ui_report_sound();
		yield return new WaitForSeconds(0.3f);
		ship_killed_uilabel.text = killed.ToString();
		ui_report_sound();
		yield return new WaitForSeconds(0.3f);
		rewards.SetActive(true);
		ui_report_sound();
		yield return new WaitForSeconds(0.3f);
		money_mark.SetActive(true);
		ui_report_sound();
		yield return new WaitForSeconds(0.3f);
		// rewards_count also writes money and mission progress to PlayerPrefs, so this line runs
		// only once per battle.
		rewards_uilabel.text = rewards_count(type_in).ToString();
		ui_report_sound();
		yield return new WaitForSeconds(1);
		if(type_in==0)
		{
			win_mark.SetActive(true);
		}
		else if(type_in==1)
		{
			lose_mark.SetActive(true);
		}
		is_mission = false;
		yield return new WaitForSeconds(3);

        show_ad_inter();
        yield return new WaitForSeconds(1.5f);
        // Only a completed mission sets isSucessToMain; after a failure the scene goes straight
        // back to the menu.
        if (MyAdAndPayTool.isSucessToMain)
        {
            if (BtnDoubleObj != null)
            {
                BtnDoubleObj.SetActive(true);
                BtnNextObj.SetActive(true);
            }
        }
        else
        {
            if (BtnDoubleObj != null)
            {
                BtnDoubleObj.SetActive(false);
                BtnNextObj.SetActive(false);
            }
            loading.levelname = "mainbar";
            Application.LoadLevel("loading");
        }

    }
	
	public virtual int rewards_count(int type_in)
	{
		// Example of a win on stage 1, mission 6: 1800 + 900 + 800 = 3500, multiplied by 1.5 to
		// give 5250.
		int rewards_count = 0;
		switch(type_in)
		{
			case 0:
			rewards_count = cur_stage * 1800 + cur_mission * 150 + 800;
			if(cur_mission==6)
			{
				rewards_count = (int)(rewards_count * 1.5f);
			}
			else if(cur_mission==12)
			{
				rewards_count = rewards_count * 2;
			}
			break;
			case 1:
			rewards_count = 50 + cur_stage * 100;
			break;
		}
		// The mission index is stage*12 + mission. If the stored progress is already at or past
		// it, a replay pays only the loss amount, for example 150 on stage 1.
		if(PlayerPrefs.GetInt("mission") >= cur_stage * 12 + cur_mission)
		{
			rewards_count = 50 + cur_stage * 100;
		}
		PlayerPrefs.SetInt("money",PlayerPrefs.GetInt("money") + rewards_count);
		// Progress only moves forward, and only on a win.
		if( type_in==0 && cur_stage * 12 + cur_mission > PlayerPrefs.GetInt("mission") )
		{
			PlayerPrefs.SetInt( "mission",cur_stage*12 + cur_mission );
		}

	    awardCoin = rewards_count;
        return rewards_count;
	}
	
	public virtual void ui_report_sound()
	{
		AudioSource.PlayClipAtPoint(report_sound,new Vector3(0,0,0),1 - PlayerPrefs.GetInt("sound"));
	}
	
	public virtual void checkad()
	{
		if(!loading.showad)
		{
			TimeSpan old_time = new TimeSpan();
			// Measures the time elapsed since a fixed date and turns ads on once it is more than
			// one second.
			old_time = DateTime.Now - DateTime.Parse("6/5/2014 1:00:00 AM");
			if(old_time.TotalSeconds>1)
			{
				loading.showad = true;
				PlayerPrefs.SetInt("ad",1);
			}
		}
		if( PlayerPrefs.GetInt("ad")==1)
		{
			loading.showad = true;
		}
		else
		{
			loading.showad = false;
		}
		// This last if/else sets the final value of showad from "didiap" alone, whatever the
		// earlier steps set.
		if( PlayerPrefs.GetInt("didiap")==0)
		{
			loading.showad = true;
		}
		else
		{
			loading.showad = false;
		}
	}
	
	public virtual void ad_show()
	{
		if(PlayerPrefs.GetInt("didiap")==0&&Screen.width<=1200)
		{
		}
	}
	
	public virtual void ad_off()
	{
	}
	
	public virtual void ad_new()
	{
		if(loading.showad)
		{
		}
	}
	
	public virtual void ad_setup()
	{
	}
	
	public virtual void show_ad_inter()
	{
        if (MyAdAndPayTool.IsVideoReady() && PlayerPrefs.GetInt("didiap") == 0)
        {
        }
    }

    public void ClickBtnDouble()
    {
	    bool old = false;
	    // The win music is paused while the video plays, and both callbacks resume it only if it
	    // was playing before.
	    if (win_audio02.isPlaying)
	    {
		    win_audio02.Pause();
		    old = true;
	    }
            MyAdAndPayTool.ShowVideo(MyAdAndPayTool.AdShowType.VideoAd05, () =>
            {
                // On success the stored award is added a second time, and the label shows the
                // doubled total.
                PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + awardCoin);
                rewards_uilabel.text = ""+(awardCoin*2);
                BtnDoubleObj.SetActive(false);
			    if (old)
			    {
				    win_audio02.Play();
			    }
            }, () =>
            {
			    if (old)
			    {
				    win_audio02.Play();
			    }
            });
    }

    public void ClickBtnNext()
    {
        loading.levelname = "mainbar";
        Application.LoadLevel("loading");
    }
	

	public virtual void Main()
	{
		// ad_new is called every 40 seconds, starting 40 seconds after the scene starts.
		InvokeRepeating("ad_new",40,40);
	}
}
