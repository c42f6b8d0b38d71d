/*
 * Orbits sheild_obj around this object at 20 degrees per second while its world height follows a
 * cosine wave between 0 and 1.
 */
using UnityEngine;

[System.Serializable]
public class sheild_con : MonoBehaviour {
	
	public GameObject sheild_obj;
	
	public virtual void Start (){
		
	}
	
	public virtual void Update (){
		sheild_obj.transform.RotateAround(transform.position, Vector3.up, 20 * Time.deltaTime);
		
		float height = Mathf.Cos(Time.time) * 0.5f + 0.5f;
		Vector3 pos = sheild_obj.transform.position;
		pos.y = height;
		sheild_obj.transform.position = pos;
	}
	
	public virtual void Main (){
		
	}
}
