/*
 * Holds a table of ship_info records, with no behavior of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class ship_data : MonoBehaviour
{
		public ship_info[] shipData;
		
		public virtual void Start() {}
		
		public virtual void Update() {}
		
		public virtual void Main() {}
}
