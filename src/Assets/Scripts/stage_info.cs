/*
 * Serializable per-stage record of ship types, counts, levels and boss settings.
 */
using System;
using UnityEngine;

[Serializable]
public class stage_info
{
		public string stage;
		public int ship_type_low;
		public int ship_count_low;
		public int ship_level_low;
		public int ship_boss_mid;
		public int ship_boss_end;
		public int ship_boss_mid_level;
		public int ship_boss_end_level;
}
