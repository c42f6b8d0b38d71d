using UnityEngine;
using System;

/// <summary>
/// Serializable so Unity can fill these public fields; renaming a field breaks that mapping.
/// </summary>
[Serializable]
public	class ad_all
{
		public ad_info[] ad_info;
		public float	 time_space;
}


[Serializable]
public	class ad_info
{
		public string	id;				//广告索引，如果和banner_r 相同，那么这个id对应的广告需要的资源也将下载
		public string url;				//点击到什么地方
		public string platform;			//平台
		public string pic;				//banner_r 广告的贴图
		public string[] tag;			//标签
		public float weight;			//这个广告被可选择的可能性
		public int showed_time;			//这个广告被显示的次数
		public int only_first;
}
