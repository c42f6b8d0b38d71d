/*
 * Shows a full-screen image ad on a plane. On start it posts the game id and platform to a URL,
 * parses the JSON reply into ad_all, picks an ad index by weight and downloads that ad's picture.
 * A repeating check every half second shows the plane once the picture is loaded, if the
 * start-time window and the show interval allow it. Mouse clicks are raycast against the plane,
 * which opens the ad's link, or the close button, which hides it. Static fields keep the ad list,
 * shown ids, textures and last show time across instances.
 */
using UnityEngine;
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine.UI;
using UnityScript.Lang;

[System.Serializable]
public class lduniad : MonoBehaviour
{
	public string game_id = "w2tank";
	public UICamera uicamera;
	public GameObject ad_plane;
	public GameObject close_button;
	public bool in_show = false; //状态

	public string lduniad_url;
	public float start_time;
	public bool showed = false;
	public Texture2D ad_tex = null;
	public int cur_ad_id = 0;
	[System.NonSerialized]
	static public ad_all ad_info_cache;
	[System.NonSerialized]
	static public int[] showed_ad_id;
	[System.NonSerialized]
	static public float last_show_time = 0f;
	[System.NonSerialized]
	static public Texture2D[] tex_cache;
	[System.NonSerialized]
	static public bool not_first_lunch = false;


	public string game_platform;
	public ad_all ad_info_cache_watch;
	public int[] showed_ad_id_watch;
	
	public virtual void Start ()
	{
		Main ();
		lduniad_url = String.Empty;
		start_time = Time.time;
		showed = false;
		uicamera = (UICamera)FindObjectOfType(typeof(UICamera));
		ad_tex = null;
		if (Application.platform == RuntimePlatform.Android) {
			game_platform = "android";
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			game_platform = "ios";
		} else if (Application.platform == RuntimePlatform.WindowsEditor) {
			game_platform = "android";
		} else if (Application.platform == RuntimePlatform.WindowsPlayer) {
			game_platform = "android";
		}
		// 99 is the "nothing chosen" sentinel used by get_next_show_ad_id, so seeding with it
		// keeps the array non-null without matching any real index below 99.
		if (showed_ad_id == null) {
			showed_ad_id = new int[1];
			showed_ad_id [0] = 99;
		}
		if (showed_ad_id != null) {
			showed_ad_id_watch = showed_ad_id;
		}
		// A cached list means an earlier instance already downloaded it, so only the picture is
		// fetched.
		if (ad_info_cache != null) {
			if (ad_info_cache.ad_info.Length > 0) {
				ad_info_cache_watch = ad_info_cache;
				get_next_show_ad_id ();
				StartCoroutine (download_ad_tex ());
			}
		} else {
			StartCoroutine (download_ad ());
		}
	}
	
	public virtual IEnumerator  mark_lunch ()
	{
		yield return new WaitForSeconds (6f);
		not_first_lunch = true;
	}
	
	public virtual void  check_show_ad ()
	{
		//读配置间隔
		float time_space = 200f;
		if (ad_info_cache != null) {
			time_space = ad_info_cache.time_space;
		}
		// && binds before ||, so the ad may show only within 3 s of start after the first launch,
		// or within 6 s on the first launch.
		if (!(Time.time - start_time > 3f) && not_first_lunch || (!not_first_lunch && !(Time.time - start_time > 6f))) {
			// A last_show_time of zero means nothing has been shown yet, so the interval check is
			// skipped.
			if (Time.time - last_show_time > time_space || last_show_time == 0f) {
				if (!showed && ad_tex && ad_info_cache != null) {
					// Pictures narrower than 700 are not shown; another download is started
					// instead.
					if (ad_tex.width >= 700) {
						last_show_time = Time.time;
						show_ad ();
					} else {
						StartCoroutine (download_ad_tex ());//full size
					}
				}
			}
		}
	}
	
	public virtual IEnumerator  download_ad ()
	{
		WWWForm wwwform = new WWWForm ();
		wwwform.AddField ("game_id", game_id);
		wwwform.AddField ("platform", game_platform);
		WWW www = new WWW (lduniad_url, wwwform);
		yield return www;
		if (string.IsNullOrEmpty (www.error)) {
			print (www.text);
			ad_all ad_show = JsonUtility.FromJson<ad_all> (www.text);
			if (ad_show != null && ad_show.ad_info.Length > 0) {
				ad_info_cache_watch = ad_show;
				ad_info_cache = ad_show;
				get_next_show_ad_id ();
				// One slot per ad, so download_ad_tex can reuse pictures by index.
				tex_cache = new Texture2D[ad_info_cache.ad_info.Length];
				StartCoroutine (download_ad_tex ());
			}
		}
	}
	
	public virtual void  get_next_show_ad_id ()
	{
		cur_ad_id = 99;
		float roll_id = UnityEngine.Random.value;
		if (ad_info_cache == null) {
			return;
		}
		float sum_weight = 0f;
		float sum_weight_roll = 0f;
		// On the first load every ad takes part in the weighted pick.
		if (last_show_time == 0f) {
			//这是首次加载的
			//check only first
			for (int i = 0; i < ad_info_cache.ad_info.Length; i++) {
				sum_weight += ad_info_cache.ad_info [i].weight;
			}
			for (int i = 0; i < ad_info_cache.ad_info.Length; i++) {
				sum_weight_roll += ad_info_cache.ad_info [i].weight;
				// Cumulative weight walk: with weights 1 and 3 (sum 4) and roll 0.5, index 0
				// reaches 0.25 and is skipped, and index 1 reaches 1.0 and is chosen unless it is
				// already in showed_ad_id.
				if (roll_id > (sum_weight_roll / sum_weight)) {
					continue;//small weight
				}

				if (RuntimeServices.op_Member (i, showed_ad_id)) {
					//hava been showed still waitting
				} else {
					cur_ad_id = i;
					break;
				}
			}
			// Every candidate in range was already shown, so fall back to a uniform random index.
			if (cur_ad_id == 99) {
				cur_ad_id = UnityEngine.Random.Range (0, ad_info_cache.ad_info.Length);
			}
			return;
		} else {
			//非首次加载

			//check only first
			for (int i = 0; i < ad_info_cache.ad_info.Length; i++) {
				// Later loads leave ads with only_first set to 1 out of the weight sum.
				if (ad_info_cache.ad_info [i].only_first == 0) {
					sum_weight += ad_info_cache.ad_info [i].weight;
				}
			}
			for (int i = 0; i < ad_info_cache.ad_info.Length; i++) {
				if (ad_info_cache.ad_info [i].only_first == 0) {
					sum_weight_roll += ad_info_cache.ad_info [i].weight;
				}
				if (roll_id > (sum_weight_roll / sum_weight)) {
					continue;//small weight
				}
				if (ad_info_cache.ad_info [i].only_first == 0) {
					if (RuntimeServices.op_Member (i, showed_ad_id)) {
					} else {
						cur_ad_id = i;
						break;
					}
				}
			}
			if (cur_ad_id == 99) {
				// Up to three re-rolls try to avoid only_first ads; after the third an only_first
				// ad may still be chosen.
				cur_ad_id = UnityEngine.Random.Range (0, ad_info_cache.ad_info.Length);
				if (ad_info_cache.ad_info [cur_ad_id].only_first == 1) {
					cur_ad_id = UnityEngine.Random.Range (0, ad_info_cache.ad_info.Length);
				}
				if (ad_info_cache.ad_info [cur_ad_id].only_first == 1) {
					cur_ad_id = UnityEngine.Random.Range (0, ad_info_cache.ad_info.Length);
				}
				if (ad_info_cache.ad_info [cur_ad_id].only_first == 1) {
					cur_ad_id = UnityEngine.Random.Range (0, ad_info_cache.ad_info.Length);
				}
			}
			return;
		}
	}
	
	public virtual IEnumerator  download_ad_tex ()
	{
		if (ad_info_cache.ad_info != null && !tex_cache [cur_ad_id]) {
			WWW www = new WWW (ad_info_cache.ad_info [cur_ad_id].pic);
			yield return www;
			// Only pictures wider than 760 are stored; on failure ad_tex keeps its previous value.
			if (string.IsNullOrEmpty (www.error) && www.texture && www.texture.width > 760) {
				ad_tex = www.texture;
				tex_cache [cur_ad_id] = ad_tex;
			}
		} else if (tex_cache [cur_ad_id]) {
			ad_tex = tex_cache [cur_ad_id];
			print ("use cache tex!");
		}
	}
	
	//显示Banner广告
	public virtual void  show_ad ()
	{
		ad_plane.GetComponent<Renderer>().material.mainTexture = ad_tex;
		if (uicamera) {
			uicamera.enabled = true;
		}
		ad_plane.SetActive(false);
		in_show = true;
		showed = true;
		//add to set 
		if (!RuntimeServices.op_Member (cur_ad_id, showed_ad_id)) {
			// The static array is grown by conversion to record the id, so the weighted pick skips
			// this ad next time.
			UnityScript.Lang.Array array = new UnityScript.Lang.Array (showed_ad_id);
			array.Add (cur_ad_id);
			showed_ad_id = (int[])array.ToBuiltin (typeof(int));
		}
		//show time ++
		ad_info_cache.ad_info [cur_ad_id].showed_time = ad_info_cache.ad_info [cur_ad_id].showed_time + 1;
	}
	
	//打开广告页的超链接
	public virtual void  open_ad ()
	{
		Application.OpenURL (ad_info_cache.ad_info [cur_ad_id].url);
		close_ad ();
	}
	
	public virtual void  close_ad ()
	{
		if (uicamera) {
			uicamera.enabled = true;
		}
		in_show = false;
		ad_plane.SetActive(false);
	}
	
	public virtual void  Update ()
	{
		if (!in_show) {
			return;
		}
		if (!Input.GetMouseButtonUp (0)) {
			return;
		}
		//check touch ad to remove ad plane
		Ray ray = GetComponent<Camera> ().ScreenPointToRay (Input.mousePosition);
		RaycastHit hit = new RaycastHit ();
		// The ray runs 100 units from this object's Camera.
		if (Physics.Raycast (ray, out hit, 100)) {
			//check collider
			if (hit.collider.gameObject == ad_plane) {
				open_ad ();	
			} else if (hit.collider.gameObject == close_button) {
				close_ad ();
			}
		}
	}
	
	/// <summary>
	/// The first check runs after 1 s, then every 0.5 s. check_show_ad is called by its name, so
	/// renaming it breaks the schedule.
	/// </summary>
	public virtual void  Main ()
	{
		//use invoke repeating to check
		InvokeRepeating ("check_show_ad", 1f, 0.5f);
	}
}
