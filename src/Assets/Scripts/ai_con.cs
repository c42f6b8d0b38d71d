/*
 * Steers an enemy ship toward the player ship found through the main camera's cam_con. It
 * re-decides heading and firing on a repeating timer and pushes aim and heading into ship_con
 * every frame.
 */
using UnityEngine;

[System.Serializable]
public	class ai_con : MonoBehaviour
{
		
		//复位的敌人的等级
		public float ai_level;//"register resistance level to reborn enemy"
		
		public float attack_chance;//"the fire percent"
		
		public bool is_boss;//"is bossship?"
		
		public ship_con ship_con;//private
		
		public GameObject player;//private
		
		public Vector3 aim_dir;//private
		
		public Vector3 ship_dir;//private
		
		public cam_con cam_con;//private
		
		 
		public virtual 	void Start ()
	{
		Main();
		
		ship_con = (ship_con)this.gameObject.GetComponent ("ship_con");
		
		aim_dir = transform.forward;
		
		cam_con = (cam_con)(Camera.main.GetComponent ("cam_con"));
		
		if (cam_con && cam_con.ship_con) {
			player = cam_con.ship_con.gameObject;
		}
		
	}
		
		//-----随机攻击 判断方向
		
		
		
	public virtual 	void ai ()
	{
			
			
		// The fire chance per tick is 1 − (0.9 − ai_level/288). For example, ai_level 72 gives
		// attack_chance 0.65, so 35% of ticks fire. Within 50 units the heading weaves randomly
		// sideways; farther out it points straight at the player.
		if (player) {
				
				
			//默认攻击几率降低
			attack_chance = 0.9f - ai_level / 72f / 4f;
				
				
			//敌人与玩家的方向 如果距离很近螺旋转 平常保持直航
			float dist = Vector3.Distance (transform.position, player.transform.position);
				
			if (dist <= 50)			
				ship_dir = (transform.forward + transform.right * (Random.value * 2 - 1) * 2).normalized;
			else
				ship_dir = (player.transform.position - transform.position).normalized;
				
			ship_dir.y = 0f;
			//随机攻击率
			if (Random.value > attack_chance && this.enabled) {//允许了 敌人才会开火
				StartCoroutine (ship_con.ship_fire ());
			}
			
			
		} else if (cam_con.ship_con) {
			
			player = cam_con.ship_con.gameObject;
			
		}
			
			
	}
		
		//-----攻击方向
		
		
		
	public virtual 	void Update ()
	{
			
		if (player) {
			
			aim_dir = (player.transform.position - transform.position).normalized;
			aim_dir.y = 0f;
		}
			
		ship_con.cam_dir = aim_dir;
		ship_con.ship_dir = ship_dir;
			
	}
		
	public virtual 	void Main ()
	{
		
		// The interval is drawn once, so each enemy keeps its own fixed rhythm after a 3 second
		// start delay.
		InvokeRepeating ("ai", 3, Random.Range (1.6f, 3.7f));//每一次开火的敌人行动的时间间隔修改在这
			
	}
		
}
