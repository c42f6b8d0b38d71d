/*
 * Flies a projectile along its forward axis and steers it toward an optional target. It destroys
 * itself after its lifetime or once it drops below y = -0.5.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class paodan_con : MonoBehaviour {
	
	public GameObject target;
	public int damage;
	public float speed = 50;
	public float rot = 4;
	public float dead_time = 5;
	
	public virtual IEnumerator Start (){
		if(transform.root)
			gameObject.layer = transform.root.gameObject.layer;
		// Speed becomes up to 30% higher, for example 50 becomes anywhere from 50 to 65.
		speed *= 1 + Random.value * 0.3f;
		yield return new WaitForSeconds(1);
		// Destroy is scheduled after the one-second wait, so a dead_time of 5 gives about 6
		// seconds of life.
		Destroy(gameObject ,dead_time);
	}
	
	public virtual void Update (){
		if(target){
			// Aims 1 unit above the target's position and turns the forward vector by at most rot
			// units per second.
			transform.forward = Vector3.MoveTowards(transform.forward, target.transform.position + new Vector3(0,1,0) - transform.position, Time.deltaTime * rot);
		}
		transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
		if(transform.position.y < -0.5){
			Destroy(gameObject);
		}
	}
	
	public virtual void Main (){
		
	}
}
