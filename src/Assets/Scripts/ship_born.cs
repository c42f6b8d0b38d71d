/*
 * Spawns the player ship and AI enemy ships from prefab arrays, sets their layer (8 for the
 * player, 9 for enemies), links their hp_con to ingame and fills ship_con stats from ship_data.
 * born_player applies upgrade levels stored in PlayerPrefs and hands the player ship to the main
 * camera's cam_con. born_ai gets a mission's ship list from solve_ai and spawns the first wave
 * near. born_ai_last then spawns the rest farther out, starting at first_wave, so born_ai must run
 * first. In missions 6 and 12 the last listed ship is made a boss.
 */
using UnityEngine;

[System.Serializable]
public class ship_born : MonoBehaviour {
	
	public GameObject[] aircraft_all;
	public int first_wave;
	public GameObject player;
	public int[] ai_ship_id;
	public GameObject[] ship_all;
	public GameObject current_ship;
	public ship_data ship_data;
	public stage_info[] stage_info;
	public ingame ingame;
	
	public virtual void Start (){
		
	}
	
	public virtual void Update (){
		
	}
	
	public virtual void born_player (){
		// Spawned at the origin; layer 8 also gets copied to the player's aircraft.
		player = (GameObject)Instantiate(ship_all[ingame.player_ship_id], Vector3.zero, transform.rotation);
		player.layer = 8;
		var hp = (hp_con)(player.GetComponent("hp_con"));
		hp.ingame = ingame;
		hp.is_player = true;
		
		//data init
		var data = (ship_con)(player.GetComponent("ship_con"));
		// Each upgrade level adds 7% of the base stat, for example base speed 10 at level 3 gives
		// 10 + 3 * 10 * 0.07 = 12.1. A missing key reads as level 0, which leaves the base value.
		data.max_ship_speed = ship_data.shipData[ingame.player_ship_id].ship_speed
									+ PlayerPrefs.GetInt("shiplv"+ingame.player_ship_id + "speed") 
									* ship_data.shipData[ingame.player_ship_id].ship_speed * 0.07f;
		data.ship_damage = ship_data.shipData[ingame.player_ship_id].ship_damage 
									+ PlayerPrefs.GetInt("shiplv"+ingame.player_ship_id + "damage")
									* ship_data.shipData[ingame.player_ship_id].ship_damage * 0.07f;
		data.ship_armor = ship_data.shipData[ingame.player_ship_id].ship_armor 
									+ PlayerPrefs.GetInt("shiplv"+ingame.player_ship_id + "armor")
									* ship_data.shipData[ingame.player_ship_id].ship_armor * 0.07f;
		// Reload is reduced by 7% per level instead, for example base 2 at level 5 gives 2 - 0.7 =
		// 1.3.
		data.ship_reload = ship_data.shipData[ingame.player_ship_id].ship_reload
									- PlayerPrefs.GetInt("shiplv"+ingame.player_ship_id + "reload")
									* ship_data.shipData[ingame.player_ship_id].ship_reload * 0.07f;
		data.missile_count = ship_data.shipData[ingame.player_ship_id].ship_missile_count;
		data.sheild_count = ship_data.shipData[ingame.player_ship_id].ship_sheild_count;
		
		//disable ai
		var ai = (ai_con)(player.GetComponent("ai_con"));
		// Disabling ai_con stops the AI from steering the ship the player controls.
		ai.enabled = false;
		
		//init camera ship data
		var cam = (cam_con)(Camera.main.GetComponent("cam_con"));
		cam.ship_con = data;
		
		//aircraft born
		GameObject spawn_air;
		for(var i3 = 0; i3 < ship_data.shipData[ingame.player_ship_id].ship_aircraft_count; i3++){
			//born aircraft
			spawn_air = (GameObject)Instantiate(aircraft_all[ingame.player_ship_id - 1], player.transform.position, transform.rotation);
			spawn_air.layer = player.layer;
			//air ai
			var air_ai = (air_ai)(spawn_air.GetComponent("air_ai"));
			air_ai.mother = player;
			spawn_air.SetActive(true);
		}
	}
	
	public virtual void born_ship (int id_in , Vector3 pos_in, Quaternion rotation_in) {
		current_ship = (GameObject)Instantiate(ship_all[id_in], pos_in, rotation_in);
		current_ship.layer = 9;
		var hp = (hp_con)(current_ship.GetComponent("hp_con"));
		hp.ingame = ingame;
		//data init
		ship_con data = (ship_con)(current_ship.GetComponent("ship_con"));
		// Stats are only written in mission mode; otherwise ship_con keeps the prefab's values.
		// The AI level grows with progress, for example stage 2, mission 5 gives 2 * 12 + 5 = 29.
		// Regular enemies get only 20% of the table armor.
		if(ingame.is_mission){
			ai_con ai = (ai_con)(current_ship.GetComponent("ai_con"));
			ai.ai_level = ingame.cur_stage * 12 + ingame.cur_mission;
			
			data.max_ship_speed = ship_data.shipData[id_in].ship_speed;
			data.ship_damage = ship_data.shipData[id_in].ship_damage;
			data.ship_armor = ship_data.shipData[id_in].ship_armor * 0.2f;
		}
	}
	
	public virtual void dead_ship () {
		Destroy(current_ship);
	}
	
	public virtual void born_ai (int stage_in, int mission_in) {
		ai_ship_id = solve_ai(stage_in, mission_in);
		// Truncated 40% of the list, at least 1: 7 ships give 2 (2.8), and 2 ships give 0, which
		// is raised to 1. The value is kept for born_ai_last.
		first_wave = (int)(0.4f * ai_ship_id.Length);  //0.4
		
		if(first_wave < 1){
			first_wave = 1;  //1
		}
		for(var i2 = 0; i2 < first_wave; i2++){
			// The near wave is placed at z from 30 to 109 and x from -200 to 199, since the
			// integer Random.Range excludes its maximum.
			born_ship(ai_ship_id[i2], new Vector3(Random.Range(-200,200), 0, Random.Range(30,110)), transform.rotation);
			ai_con a_i;
			ship_con data;
			// The last index is only in the first wave when the list has a single ship. solve_ai
			// gives missions 6 and 12 at least four ships when ship_count_low is not negative, so
			// their boss normally spawns in born_ai_last.
			if(ingame.cur_mission == 6){
				if(i2 == ai_ship_id.Length -1){  //boss
					a_i = (ai_con)(current_ship.GetComponent("ai_con"));
					a_i.is_boss = true;
					// The boss gets +20 AI level, the full table armor instead of 20%, and scale
					// 1.5, which mark_con uses to place its boss marker.
					a_i.ai_level += 20;
					
					data = (ship_con)(current_ship.GetComponent("ship_con"));
					data.ship_armor = ship_data.shipData[ai_ship_id[i2]].ship_armor * 1;
					
					current_ship.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				}
			}else if(ingame.cur_mission == 12){
				if(i2 == ai_ship_id.Length -1){
					a_i = (ai_con)(current_ship.GetComponent("ai_con"));
					a_i.is_boss = true;
					a_i.ai_level += 30;
					
					data = (ship_con)(current_ship.GetComponent("ship_con"));
					data.ship_armor = ship_data.shipData[ai_ship_id[i2]].ship_armor * 1.4f;
					
					current_ship.transform.localScale = new Vector3(2f, 2f, 2f);
				}
			}
		}
	}
	
	public virtual void born_ai_last () {
		GameObject spawn_air;
		// The remaining ships spawn farther out, at z from 150 to 199.
		for(var i2 = first_wave; i2 < ai_ship_id.Length; i2++){
			born_ship(ai_ship_id[i2], new Vector3(Random.Range(-200,200), 0, Random.Range(150,200)), transform.rotation);
			ai_con a_i;
			ship_con data;
			if(ingame.cur_mission == 6){
				if(i2 == ai_ship_id.Length -1){  //boss
					a_i = (ai_con)(current_ship.GetComponent("ai_con"));
					a_i.is_boss = true;
					a_i.ai_level += 20;
					
					data = (ship_con)(current_ship.GetComponent("ship_con"));
					data.ship_armor = ship_data.shipData[ai_ship_id[i2]].ship_armor * 1;
					
					current_ship.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
					// Only the boss of the later wave launches aircraft, one per
					// ship_aircraft_count of its type.
					for(var i3 = 0; i3 < ship_data.shipData[ai_ship_id[i2]].ship_aircraft_count; i3++){
						//born aircraft
						spawn_air = (GameObject)Instantiate(aircraft_all[ai_ship_id[i2] - 1], current_ship.transform.position, transform.rotation);
						spawn_air.layer = current_ship.layer;
						//air ai
						var air_ai = (air_ai)(spawn_air.GetComponent("air_ai"));
						air_ai.mother = current_ship;
						spawn_air.SetActive(true);
					}
				}
			}else if(ingame.cur_mission == 12){
				if(i2 == ai_ship_id.Length -1){
					a_i = (ai_con)(current_ship.GetComponent("ai_con"));
					a_i.is_boss = true;
					// The mission 12 boss is tougher: +30 AI level, 140% of table armor and double
					// scale.
					a_i.ai_level += 30;
					
					data = (ship_con)(current_ship.GetComponent("ship_con"));
					data.ship_armor = ship_data.shipData[ai_ship_id[i2]].ship_armor * 1.4f;
					
					current_ship.transform.localScale = new Vector3(2f, 2f, 2f);
					for(var i3 = 0; i3 < ship_data.shipData[ai_ship_id[i2]].ship_aircraft_count; i3++){
						//born aircraft
						spawn_air = (GameObject)Instantiate(aircraft_all[ai_ship_id[i2] - 1], current_ship.transform.position, transform.rotation);
						spawn_air.layer = current_ship.layer;
						//air ai
						var air_ai = (air_ai)(spawn_air.GetComponent("air_ai"));
						air_ai.mother = current_ship;
						spawn_air.SetActive(true);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the ship type ids for one mission, with the boss last in missions 6 and 12.
	/// </summary>
	public virtual int[] solve_ai (int stage_in, int mission_in) {
		//ship number
		int ship_count;
		if(mission_in == 1){  //first mission
			ship_count = stage_info[stage_in].ship_count_low;
		}else{
			// Integer division adds one ship per three missions, for example low 3 gives mission 5
			// → 3 + 1 + 1 = 5, mission 6 → 7 with the boss slot, and mission 12 → 9.
			ship_count = stage_info[stage_in].ship_count_low + mission_in / 3 + 1;
			if(mission_in == 6 || mission_in == 12){
				ship_count++;
			}
		}
		//ships
		int[] ret = new int[ship_count];
		for(int i = 0; i < ret.Length; i++){
			if(mission_in == 1){  //first mission
				ret[i] = stage_info[stage_in].ship_type_low;
			}else if(mission_in <= 6){
				// The integer Random.Range excludes its maximum, so missions 2 to 6 pick low or
				// low + 1, and later missions pick low + 1 to low + 3, capped at 8.
				ret[i] = Random.Range(stage_info[stage_in].ship_type_low, stage_info[stage_in].ship_type_low + 2);
			}else{
				ret[i] = Random.Range(stage_info[stage_in].ship_type_low + 1, stage_info[stage_in].ship_type_low + 4);
				if(ret[i] > 8){
					ret[i] = 8;
				}
			}
		}
		if(mission_in == 6 || mission_in == 12){  //boss  solve different
			// The boss type is 4 + stage, capped at 8, for example stage 2 gives 6 and stage 5
			// gives 8.
			ret[ret.Length-1] = 4 + stage_in;
			if(ret[ret.Length - 1] > 8){
				ret[ret.Length - 1] = 8;
 			}
		}
		
		return ret;
	}
	
	public virtual void Main (){
		
	}
}
