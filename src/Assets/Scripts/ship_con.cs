/*
 * Drives one ship each frame. Update steers toward ship_dir, eases speed, turns every turret
 * toward cam_dir (or toward the locked fire_dir while a volley runs) and moves forward; LateUpdate
 * then levels the heading and bobs the hull, or sinks and spins it once hp_con reaches zero hp.
 * Start must run first, because it caches hp_con and the network view, seeds hp from ship_armor
 * and collects the turrets and hidden shell templates. player_fire, do_missile and do_sheild are
 * the actions; each is gated by hp and a timer or counter, and each runs as a coroutine.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using System.Collections.Generic;
using Boo.Lang;

[Serializable]
public class ship_con : MonoBehaviour
{
		public GameObject sheild;
		/// <summary>
		/// The single instance made in Start; it is parented to the ship and switched on and off by
		/// do_sheild.
		/// </summary>
		public GameObject sheild_clone;
		
		public bool in_sheild;
		public int sheild_count;
		public GameObject missile;
		public int missile_count;
		/// <summary>
		/// Time.time of the last missile salvo, read by the cooldown check in do_missile.
		/// </summary>
		public float lastmissile;
		public GameObject paotai_root;
		public float max_ship_speed = 3;
		/// <summary>
		/// Truncated to int when copied onto each shell and missile.
		/// </summary>
		public float ship_damage;
		/// <summary>
		/// Becomes max hp in Start after truncation, so 150.7 gives 150.
		/// </summary>
		public float ship_armor;
		public float ship_reload;
		public float max_ship_rotate = 0.3f;
		/// <summary>
		/// Bob amplitude used in LateUpdate; ship_float_speed is its frequency, which Start
		/// randomizes.
		/// </summary>
		public float ship_float = 0.06f;
		public float ship_float_speed = 2;
		public AudioClip ship_fire_audio;
		
		public float ship_cur_speed;
		/// <summary>
		/// Desired heading; a zero vector makes the ship coast to a stop.
		/// </summary>
		public Vector3 ship_dir;
		public Vector3 cam_dir;
		
		public GameObject[] paotai_all;
		public GameObject[] paodan_all;
		
		/// <summary>
		/// True while a volley coroutine runs; it blocks a second volley and makes turrets track
		/// fire_dir.
		/// </summary>
		public bool fireing;
		public hp_con hp_con;
		/// <summary>
		/// Spin rate per axis, in degrees per second, applied while sinking.
		/// </summary>
		public Vector3 chengmo_dir;
		public Vector3 fire_dir;
		public bool ismine;
		public uLink.NetworkView ulinknetworkview;
		public ai_con ai_con;
		public float last_fire;
		
		public virtual void Start ()
		{
				// The instance takes the prefab's rotation but the ship's position; parenting
				// keeps it following the ship.
				sheild_clone = (GameObject)UnityEngine.Object.Instantiate(sheild, transform.position, sheild.transform.rotation);
				sheild_clone.transform.parent = transform;
				sheild_clone.SetActive(false);
				// -20 lets the first shot pass the reload checks when ship_reload is under 20
				// seconds (under 17 for missiles, which add 3).
				last_fire = -20f;
				lastmissile = -20f;
				ai_con = (ai_con)gameObject.GetComponent("ai_con");
				hp_con = (hp_con)gameObject.GetComponent("hp_con");
				ulinknetworkview = (uLink.NetworkView)gameObject.GetComponent(typeof(uLink.NetworkView));
				hp_con.max_hp = (int)ship_armor;
				hp_con.cur_hp = hp_con.max_hp;
				ismine = ulinknetworkview.isMine;
				cam_dir = Vector3.forward;
				ship_float_speed *= UnityEngine.Random.Range(0.91f, 1.11f);
				if (paotai_root != null) {
						// Enumerating a Transform yields only its direct children, so the array
						// size matches childCount.
						paotai_all = new GameObject[paotai_root.transform.childCount];
						int i = 0;
						System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(paotai_root.transform);
						while (enumerator.MoveNext()) {
								object iter = enumerator.Current;
								Transform trans = (Transform)iter;
								paotai_all[i] = trans.gameObject;
								UnityRuntimeServices.Update(enumerator, trans);
								i++;
						}
						// Each collider found under the turret root becomes a hidden shell
						// template on the ship's layer, so every clone inherits that layer.
						Component[] cols = paotai_root.transform.GetComponentsInChildren(typeof(Collider));
						paodan_all = new GameObject[cols.Length];
						int j = 0;
						for (int k = 0; k < cols.Length; k++) {
							Component c = cols[k];
							c.gameObject.layer = this.gameObject.layer;
							this.paodan_all[j] = c.gameObject;
							this.paodan_all[j].SetActive(false);
							this.paodan_all[j].GetComponent<Collider>().enabled = true;
							j++;
						}
				}
				chengmo_dir = new Vector3(UnityEngine.Random.Range(-3.2f, 3.2f), 0, UnityEngine.Random.Range(-3.2f, 3.2f));
		}
		
		public virtual void Update ()
		{
				if (hp_con.cur_hp <= 0) {
						return;
				}
				if (in_sheild) {
						Vector3 sheild_pos = sheild_clone.transform.position;
						sheild_pos.y = 0.1f;
						sheild_clone.transform.position = sheild_pos;
				}
				if (ship_dir == Vector3.zero) {
						ship_cur_speed = UnityEngine.Mathf.Lerp(ship_cur_speed, 0, UnityEngine.Time.deltaTime * 0.5f);
				} else {
						// The turn rate scales with the speed fraction: at half speed the ship
						// turns half as fast, and a stopped ship cannot turn.
						transform.forward = UnityEngine.Vector3.Lerp(transform.forward, ship_dir, UnityEngine.Time.deltaTime * max_ship_rotate * (ship_cur_speed / max_ship_speed));
						// At 60 fps the factor is about 0.008, so speed closes under 1% of its gap
						// each frame.
						ship_cur_speed = UnityEngine.Mathf.Lerp(ship_cur_speed, max_ship_speed, UnityEngine.Time.deltaTime * 0.5f);
				}
				if (paotai_root != null) {
						for (int k = 0; k < this.paotai_all.Length; k++) {
							GameObject paotai = this.paotai_all[k];
							if (this.fireing) {
								// This overwrite persists after the volley, so turrets keep facing
								// fire_dir until something else sets cam_dir.
								this.cam_dir = this.fire_dir;
							}
							// The factor of 15 gives about 0.25 per frame at 60 fps, so turrets
							// snap round quickly.
							paotai.transform.forward = Vector3.Lerp(paotai.transform.forward, this.cam_dir, Time.deltaTime * 15f);
						}
				}
				transform.Translate(transform.forward * ship_cur_speed * UnityEngine.Time.deltaTime, Space.World);
		}
		
		public virtual void LateUpdate ()
		{
				// Levelling here runs after Update, so any tilt left by the Lerp is removed before
				// rendering.
				if (hp_con.cur_hp > 0) {
						Vector3 flat_forward = transform.forward;
						flat_forward.y = 0;
						transform.forward = flat_forward;
						Vector3 float_pos = transform.position;
						// With the default values, y swings between -0.11 and 0.01.
						float_pos.y = UnityEngine.Mathf.Sin(UnityEngine.Time.time * ship_float_speed) * ship_float - 0.05f;
						transform.position = float_pos;
				} else {
						Vector3 sink_pos = transform.position;
						// Sinks 0.2 units per second.
						sink_pos.y -= UnityEngine.Time.deltaTime * 0.2f;
						transform.position = sink_pos;
						transform.localEulerAngles += (UnityEngine.Time.deltaTime * chengmo_dir);
				}
		}
		
		public virtual IEnumerator ship_fire ()
		{
				if (!fireing && hp_con.cur_hp > 0) {
						fireing = true;
						// The aim is snapshotted so that every shell in this volley uses one
						// direction.
						fire_dir = cam_dir;
						GameObject[] paodans = paodan_all;
						for (int i = 0; i < paodans.Length; i++) {
								GameObject paodan = paodans[i];
								// The clone spawns 4 units ahead of its template.
								GameObject clone_paodan = (GameObject)UnityEngine.Object.Instantiate(paodan, paodan.transform.position + paodan.transform.forward * 4, paodan.transform.rotation);
								clone_paodan.layer = gameObject.layer;
								clone_paodan.SetActive(true);
								paodan_con paodan_con = (paodan_con)clone_paodan.GetComponent("paodan_con");
								paodan_con.damage = (int)ship_damage;
								paotai_root.GetComponent<ParticleEmitter>().Emit(paodan.transform.position, Vector3.zero, UnityEngine.Random.Range(2.2f, 5.1f), UnityEngine.Random.Range(0.18f, 0.33f), Color.white, UnityEngine.Random.Range(0, 360), 0);
								if (ship_fire_audio != null && !(UnityEngine.Random.value <= 0)) {
										// A stored "sound" value of 1 gives volume 0, and 0 gives
										// full volume.
										AudioSource.PlayClipAtPoint(ship_fire_audio, transform.position, 1 - UnityEngine.PlayerPrefs.GetInt("sound"));
								}
								// The random gap of 0.01–0.15 s means a volley of n shells can
								// take up to n×0.15 s before fireing clears.
								yield return new UnityEngine.WaitForSeconds(UnityEngine.Random.Range(0.01f, 0.15f));
						}
						fireing = false;
				}
		}
		
		public virtual void player_fire ()
		{
				// With ship_reload 2 and last_fire 10, calls before time 12 are ignored; last_fire
				// still advances if ship_fire then declines.
				if (UnityEngine.Time.time - last_fire < ship_reload) {
						return;
				}
				last_fire = UnityEngine.Time.time;
				StartCoroutine(ship_fire());
		}
		
		public virtual IEnumerator do_missile ()
		{
				// The cooldown is ship_reload plus 3 seconds, so a reload of 2 waits 5 seconds
				// between salvos.
				if (!(UnityEngine.Time.time < lastmissile + ship_reload + 3) && hp_con.cur_hp > 0) {
						lastmissile = UnityEngine.Time.time;
						GameObject[] enemy_all = UnityEngine.GameObject.FindGameObjectsWithTag("Player");
						GameObject[] plane_all = UnityEngine.GameObject.FindGameObjectsWithTag("air");
						// This buffer is sized for every tagged object; only those on other layers
						// are kept, planes first, then the list is trimmed to c.
						GameObject[] total_enemy = new GameObject[enemy_all.Length + plane_all.Length];
						int c = 0;
						for (int k = 0; k < plane_all.Length; k++) {
								if (plane_all[k].layer != gameObject.layer) {
										total_enemy[c] = plane_all[k];
										c++;
								}
						}
						for (int k = 0; k < enemy_all.Length; k++) {
								if (enemy_all[k].layer != gameObject.layer) {
										total_enemy[c] = enemy_all[k];
										c++;
								}
						}
						GameObject[] final_enemy_all = new GameObject[c];
						for (int d = 0; d < c; d++) {
								final_enemy_all[d] = total_enemy[d];
						}
						for (int i = 0; i < missile_count; i++) {
								GameObject clone_paodan = (GameObject)UnityEngine.Object.Instantiate(missile, missile.transform.position + new Vector3(0, 1, 0), missile.transform.rotation);
								clone_paodan.layer = gameObject.layer;
								// The yaw offset is 18×(i−10): missile 0 gets −180, missile 10
								// gets 0 and missile 19 gets +162, so 20 missiles fan a full
								// circle.
								float angle_y = clone_paodan.transform.localEulerAngles.y + (18 * (i - 10));
								UnityEngine.Vector3 euler = clone_paodan.transform.localEulerAngles;
								euler.y = angle_y;
								clone_paodan.transform.localEulerAngles = euler;
								clone_paodan.SetActive(true);
								paodan_con paodan_con = (paodan_con)clone_paodan.GetComponent("paodan_con");
								paodan_con.damage = (int)ship_damage;
								// The first missiles each take a distinct target in order, extra
								// missiles pick targets at random, and with no enemies the target
								// is left unset.
								if (final_enemy_all.Length > 0) {
										if (i < final_enemy_all.Length) {
												paodan_con.target = final_enemy_all[i];
										} else {
												paodan_con.target = final_enemy_all[UnityEngine.Random.Range(0, final_enemy_all.Length)];
										}
								}
								yield return new UnityEngine.WaitForSeconds(0.05f);
						}
				}
		}
		
		public virtual IEnumerator do_sheild ()
		{
				// Each activation uses one charge and lasts 5 seconds.
				if (!in_sheild && sheild_count > 0 && hp_con.cur_hp > 0) {
						sheild_count--;
						sheild_clone.SetActive(true);
						in_sheild = true;
						yield return new UnityEngine.WaitForSeconds(5);
						in_sheild = false;
						sheild_clone.SetActive(false);
				}
		}
		
		public virtual void Main ()
		{
		}
}
