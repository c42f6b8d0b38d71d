/*
 * Draws markers over the ships and aircraft that the camera on this object can see. A repeating
 * call refreshes the lists of objects tagged "Player" and "air" twice a second. Each frame, Update
 * projects those objects into viewport space and places pooled marker objects at the same screen
 * spot, a fixed short depth in front of the camera. A marker that is not in use is parked at local
 * zero under this transform.
 */
using UnityEngine;

[System.Serializable]
public class mark_con : MonoBehaviour {
	
	public int player_air_count;
	public int enemy_air_count;
	
	public GameObject boss_mark; //big enemy
	public GameObject enemy_air_mark; 
	public GameObject player_air_mark;
	public GameObject enemy_mark; //small enemy
	
	public GameObject[] enemy_mark_all;
	public GameObject[] enemy_air_mark_all;
	public GameObject[] player_air_mark_all;
	
	public GameObject[] all_ship;
	public GameObject[] all_air;
	
	public Vector3 view_pos;
	
	public virtual void Start (){
		// Main schedules check_all to run after 1 second and then every 0.5 seconds, so all_ship
		// and all_air keep the result of the last refresh between calls.
		Main();
		//mark init
		enemy_mark_all = new GameObject[20];
		enemy_air_mark_all = new GameObject[20];
		player_air_mark_all = new GameObject[20];
		
		for (int n = 0; n < enemy_mark_all.Length; n++) {
			enemy_mark_all[n] = (GameObject)Object.Instantiate(enemy_mark, transform.position, enemy_mark.transform.rotation);
			enemy_mark_all[n].transform.parent = transform;
		}
		for (int n = 0; n < enemy_air_mark_all.Length; n++) {
			enemy_air_mark_all[n] = (GameObject)Object.Instantiate(enemy_air_mark, transform.position, enemy_air_mark.transform.rotation);
			enemy_air_mark_all[n].transform.parent = transform;
		}
		for (int n = 0; n < player_air_mark_all.Length; n++) {
			player_air_mark_all[n] = (GameObject)Object.Instantiate(player_air_mark, transform.position, player_air_mark.transform.rotation);
			player_air_mark_all[n].transform.parent = transform;
		}
	}
	
	public virtual void check_all (){
		
		all_ship = GameObject.FindGameObjectsWithTag("Player");
		all_air = GameObject.FindGameObjectsWithTag("air");
	}
	
	public virtual void move_mark (){
		
	}
	
	public virtual void Update (){
		int i = 0;
		
		// Reset every frame, so the boss marker only shows in frames where a boss-sized enemy is
		// found in view.
		boss_mark.transform.localPosition = Vector3.zero;
		foreach(var entity in all_ship){
			// Layer 9 is the enemy layer that ship_born gives AI ships.
			if(entity.layer != 9){
				continue;
			}
			// The viewport z value is the distance ahead of the camera in world units, so only
			// ships more than 1 unit in front get a marker at depth 0.35.
			view_pos = GetComponent<Camera>().WorldToViewportPoint(entity.transform.position);
			if(view_pos.z > 1){
				enemy_mark_all[i].transform.position = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(view_pos.x,view_pos.y,0.35f));
				// An x scale other than 1 picks out bosses, which ship_born scales to 1.5 or 2.
				if(entity.transform.localScale.x != 1){
					boss_mark.transform.position = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(view_pos.x,view_pos.y,0.35f));
				}
			}else{
				enemy_mark_all[i].transform.localPosition = Vector3.zero;
			}
			
		}
		// Pairs marker i with all_ship[i] and parks any marker whose index is past the ship list
		// or whose ship is not on layer 9.
		for(i = 0; i < enemy_mark_all.Length; i++){
			if(i < all_ship.Length){
				if(all_ship[i].layer == 9){
					view_pos = GetComponent<Camera>().WorldToViewportPoint(all_ship[i].transform.position);
					if(view_pos.z > 1){
						enemy_mark_all[i].transform.position = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(view_pos.x,view_pos.y,0.35f));
					}else{
						enemy_mark_all[i].transform.localPosition = Vector3.zero;
					}
				}else{
					enemy_mark_all[i].transform.localPosition = Vector3.zero;
				}
			}else{
				enemy_mark_all[i].transform.localPosition = Vector3.zero;
			}
		}
		
		player_air_count = 0;
		enemy_air_count = 0;
		// The counts restart at zero each frame and act as the next free pool index: layer 8
		// aircraft fill the player pool and any other layer fills the enemy pool.
		foreach(var entity in all_air){
			view_pos = GetComponent<Camera>().WorldToViewportPoint(entity.transform.position);
			if(view_pos.z > 1){
				if(entity.layer == 8){
					player_air_mark_all[player_air_count].transform.position = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(view_pos.x,view_pos.y,0.35f));
					player_air_count++;
				}else{
					enemy_air_mark_all[enemy_air_count].transform.position = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(view_pos.x,view_pos.y,0.35f));
					enemy_air_count++;
				}
			}
		}
		// Markers at or past this frame's count are parked at local zero.
		for(i = 0; i < enemy_air_mark_all.Length; i++){
			if(i >= enemy_air_count){
				enemy_air_mark_all[i].transform.localPosition = Vector3.zero;
			}
		}
		for(i = 0; i < player_air_mark_all.Length; i++){
			if(i >= player_air_count){
				player_air_mark_all[i].transform.localPosition = Vector3.zero;
			}
		}
	}
	
	public virtual void Main (){
		InvokeRepeating("check_all", 1.0f, 0.5f);
	}
}
