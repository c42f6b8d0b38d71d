/*
 * Per-ship stats record; it is serializable, so it can be edited as an element of shipData.
 */
using System;
using UnityEngine;

[Serializable]
public class ship_info
{
		public string ship_name;
		public float ship_speed;
		public float ship_armor;
		public float ship_damage;
		public float ship_reload;
		public int ship_price;
		public int ship_missile_count;
		public int ship_sheild_count;
		public int ship_aircraft_count;
		public int ship_fire_count;
}
