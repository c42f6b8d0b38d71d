/*
 * Flies an aircraft unit that hunts the nearest object tagged Player on another layer, falls back
 * to its mother when no target exists, and respawns at the mother after being shot down. Two
 * repeating timers decide its behaviour: ai picks the target and sets action, and aim sets fire
 * when the nose points at the target. Update moves and steers every frame and starts do_fire while
 * fire is set.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public	class air_ai : MonoBehaviour
{
		
	public 	float damage;//"the per bullet damage"
	
		public float speed;
		
		public float max_hp;//"the maxium hp"
			
		public float cur_hp;
			
		public float rot;//"the rotation percent"
	
		public Vector3 dir;//private
			
		public 	int action;//private
			
		public 	float rand_height;//private

		public  GameObject enemy;//private
			
		public GameObject mother;//private
	
		public 	bool fire;//private
			
		public 	float lastfire;//private

		public 	GameObject[] weapon_fire;//"the weapon fire"
			
		public 	explosion_manager explosion_manager;//private
			
		public 	hp_con hp_con;//private
			
		public  GameObject body;//"the body"
			
		public 	bool in_reborn;//private
	
		private AudioSource audio;
	
	 
		public virtual 	void Start ()
	{
		Main();
		
		// Raises speed by up to 20% over the Inspector value and sets yaw to a whole degree from 0
		// to 179, so spawned units spread out.
		speed *= 1 + Random.value * 0.2f;
		
		int rand_r = Random.Range (0, 180);
		Vector3 rand_ang = transform.eulerAngles;	
		rand_ang.y = rand_r;
		transform.eulerAngles = rand_ang;
		
		
		cur_hp = max_hp;
		
		foreach (GameObject one in weapon_fire) {
			
			one.GetComponent <Renderer>().enabled = false;
			
		}
		
		
		GameObject o = GameObject.FindWithTag ("explo");
		
		if (o) {
			explosion_manager =(explosion_manager) o.GetComponent ("explosion_manager");
		}
		
	}
		
		
	public virtual 	void Update ()
	{

		// While alive, the unit always moves forward. Action 0 turns it toward the target raised
		// by rand_height, action 1 toward a point 6 units above the mother, and other actions get
		// no steering here.
		if (cur_hp > 0) {			//生命值大于0的情况下

			transform.Translate (transform.forward * Time.deltaTime * speed, Space.World);

			if (action == 0 && enemy) {//行动的状态 是0 并且有敌人

				//决定进行攻击的方向

				dir = (enemy.transform.position + new Vector3(0, rand_height, 0) - transform.position).normalized;
				//实际的朝向
				transform.forward = Vector3.Lerp (transform.forward, dir, Time.deltaTime * rot);

			} else if (action == 1 && mother) {//行动的状态如果是 1

				dir = (mother.transform.position + new Vector3(0, 6, 0) - transform.position).normalized;
				transform.forward = Vector3.Lerp (transform.forward, dir, Time.deltaTime * rot);

			}



			// Above height 2 the nose is eased level. At or below it, action becomes 3 and the
			// nose pitches up at 90 degrees per second.
			if (transform.position.y > 2) {
			
				Vector3 v = transform.forward;

				float y = Mathf.Lerp (v.y, 0, Time.deltaTime * rot);

				Vector3 new_v = transform.forward;
				new_v.y = y;

				transform.forward = new_v;
			
			} else {
			
				action = 3;

				transform.localEulerAngles = transform.localEulerAngles + new Vector3(-Time.deltaTime * 90, 0, 0);
			
			}
			//若开火 声音播放
			if (fire) {
				// Started every frame while fire is set; the 0.2 second gate in do_fire limits
				// this to at most five shots per second.
				StartCoroutine (	do_fire ());

				body.GetComponent <AudioSource> ().volume = 1;
				
			} else {
				body.GetComponent <AudioSource> ().volume = 0;
				
			}

		} else if (transform.position.y > -10) {//生命值为０时天空敌机掉到海里　Y降到-10

			// Shot down: the unit pitches nose-down at 30 degrees per second, spins at 600, sinks
			// one unit per second and drifts forward until y reaches -10, then stops moving.
			transform.eulerAngles = transform.eulerAngles + new Vector3(Time.deltaTime * 30, 0, 0);
												  
			transform.localEulerAngles = transform.localEulerAngles + new Vector3(0, 0, Time.deltaTime * 600);
			transform.position = transform.position - new Vector3(0, Time.deltaTime, 0);

			transform.Translate (transform.forward * Time.deltaTime * speed, Space.World);
			
		}

	}
	
	
	public virtual 	IEnumerator do_fire(  ) {
		
		// lastfire is set before the yield, so coroutines started on the next frames fail this
		// check. The muzzles flash for 0.05 s, then a 50.1 unit ray hurts only an other-layer
		// Player whose ship is not shielded.
		if (Time.time > lastfire + 0.2f	) {
						
						
						lastfire = Time.time;
						
						
						foreach (GameObject one in weapon_fire) {
								
								one.GetComponent <Renderer>().enabled = true;
								
						}					
						
						yield return new WaitForSeconds (0.05f);				
						
						
						foreach (GameObject one in weapon_fire) {
								
								one.GetComponent <Renderer>().enabled = false;
								
								
						}
						
						
						RaycastHit hit;
						if (Physics.Raycast (transform.position, transform.forward, out hit, 50.1f)) {
								
								if (hit.transform.tag == "Player" && hit.transform.gameObject.layer != gameObject.layer) {
										
										
										explosion_manager.do_hit_small (hit.transform.position + new Vector3 (2 - Random.value * 4, 3 - Random.value * 2, 2 - Random.value * 4));
										
										
										hp_con = hit.transform.GetComponent ("hp_con") as hp_con;
										
										
										if (hp_con) {
												
												if (!hp_con.ship_con.in_sheild) {
														
														
														hp_con.GetDamage ((int)damage);
												}
												
												
										}
										
								}
								
						}
						
				}
			
	}
		
	public virtual 	void ai ()
	{
			
			
		GameObject[] objs = GameObject.FindGameObjectsWithTag ("Player");
			
		
			
				// 99999 stands for nothing found yet, so the nearest other-layer Player becomes
				// enemy.
				float dist = 99999;
			
						enemy = null;
			
				for (int i = 0; i < objs.Length; i++) {
						GameObject obj = objs[i];
					
						if (obj.layer == gameObject.layer) {					//不对自己的阵营进攻
								
								objs[i] = null;
								
						} else {
							
							
								float next = Vector3.Distance (obj.transform.position, transform.position);
							
							
								if (next < dist) {
										enemy = obj;
										dist = next;
									
								}
							
							
					}
			
				}
			
				//attack or defeat?
			
				if (enemy) {
			
						// Both branches attack. In 30% of ticks the aim point is 3 to 13 units
						// above the target; otherwise it is 0.5 to 1.5 units above.
						if (Random.value <= 0.3f) {
								action = 0;
								rand_height = 3f + (Random.value * 10);
						} else {
								action = 0;
								rand_height = 0.5f + (Random.value * 1);
						}	
			
				} else if (mother) {
			
						dist = Vector3.Distance (mother.transform.position, transform.position);		
					
					
						if (dist < 30) {
					
								dir = (transform.forward + transform.right * Random.Range (-3.6f, 3.6f)).normalized;
								dir.y = Random.value;
								action = 2;
						} else {
					
								action = 1;
						}
				
			
				} else {
			
						// With neither target nor mother, the unit picks a random heading and
						// takes 500 damage each tick. A missing or sunken mother (y below -4) does
						// the same below.
						dir = (transform.forward + transform.right * Random.Range (-3.6f, 3.6f)).normalized;
						dir.y = Random.value;
						action = 2;
				
						GetDamage (500);
				}
			
			
				if (mother) {
			
						if (mother.transform.position.y < -4) {
				
								GetDamage (500);
						}
			
				} else {
			
						GetDamage (500);
				}
		
		
				if (transform.position.y < 2) {
			
						dir = (transform.forward + transform.right * Random.Range (-3.6f, 3.6f)).normalized;
						dir.y = 1f;
			
						action = 3;
				}
			
	}

	public virtual 	void aim ()
	{
			
			
		fire = false;
					
			
		if (cur_hp > 0)			
		if (enemy) {					
		
				float dot = Vector3.Dot (transform.forward, (enemy.transform.position - transform.position).normalized);
				// 0.95 is the cosine of about 18 degrees, so firing starts only inside that cone
				// around the nose.
				if (dot > 0.95f) {
					fire = true;
					foreach (GameObject one in weapon_fire) {
							
							one.GetComponent<ParticleEmitter> ().emit = true;
					}
				}
				
		}
					
			
		if (!fire) {
				
					foreach (GameObject one in weapon_fire) {
						
							one.GetComponent<ParticleEmitter> ().emit = false;
					}
			
		}	
			
	}
		
	public virtual 	void GetDamage (float damage_in )
	{
			
		// Damage is ignored once hp is at or below 0, so dead runs once per life.
		if (cur_hp > 0) {
				cur_hp -= damage_in;
						
				if (cur_hp <= 0) {
				
						dead ();
				}
			
		}
	}
		
		
		
	public virtual 	void dead (  )
	{
			
			
		explosion_manager.do_smoke_trail_small (3, transform.position);
			
			
		GetComponent<Collider>().enabled = false;
		gameObject.tag = "dead";
			
		if (!in_reborn) {
				StartCoroutine (reborn ());
		}
			
	}
		
	public virtual 	IEnumerator reborn (  ) {
			
		in_reborn = true;
		yield return new WaitForSeconds (5);			
			
		// After 5 seconds the unit reappears at the mother with a random yaw, full hp, its
		// collider and its "air" tag. Without a mother, in_reborn stays true and the unit stays
		// dead.
		if (in_reborn && mother) {
			
						gameObject.tag = "air";		
						transform.position = mother.transform.position;
						transform.eulerAngles = new Vector3 (0, Random.value * 180, 0);
					
					
						cur_hp = max_hp;
						GetComponent<Collider>().enabled = true;
					
			
				in_reborn = false;
		}		
			
	}
		
		
		
		
	public virtual 	void OnTriggerEnter ( Collider   other   ){
			
			
			
		if (other.gameObject.layer == gameObject.layer) {
				return;
		}
			
			
			
		paodan_con paodan_con = (paodan_con)other.GetComponent ("paodan_con");
			
			
		if (paodan_con) {
			
			
				// Any other-layer projectile is destroyed on contact, but it deals damage and
				// makes an explosion at the midpoint only while this unit is alive.
				if (paodan_con.gameObject.layer != gameObject.layer) {
				
				
						float pao_damage = paodan_con.damage;
				
						if (cur_hp > 0) {
							
					
								GetDamage (pao_damage);
								explosion_manager.do_explosion_small ((other.transform.position + transform.position) / 2);
				
						}
				
				
						Destroy (other.gameObject);
				}
		}	
			
	}
			
	 
	public virtual 	void Main ()
	{
			
		InvokeRepeating ("ai", 1, Random.Range (1.3f, 2.7f));

			
		InvokeRepeating ("aim", 1, Random.Range (0.25f, 0.5f));

		}
		
}
