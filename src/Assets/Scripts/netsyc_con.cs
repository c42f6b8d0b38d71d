/*
 * Component that exposes a public ship_con field; its methods have empty bodies.
 */
using UnityEngine;

[System.Serializable]
public class netsyc_con : MonoBehaviour {
	
	public ship_con ship_con;
	
	public virtual void Start (){
	}
	
	public virtual void Update (){
		
	}
	
	public virtual void Main (){
	}
}
