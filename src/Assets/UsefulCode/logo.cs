/*
 * Waits two seconds after the scene starts, then loads the tutorial scene if the "help" flag is
 * unset, otherwise the main scene.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class logo : MonoBehaviour
{
	public virtual IEnumerator  Start ()
	{
		yield return new WaitForSeconds (2f);
		// GetInt returns 0 for a missing key, so a fresh install takes the tutorial branch.
		if (PlayerPrefs.GetInt ("help") == 0) {
			PlayerPrefs.SetFloat ("control", 1f);
			Application.LoadLevel ("help");//第一次进入游戏直接到教程页面
		} else {
			Application.LoadLevel ("mainbar");
		}
	}
	
	public virtual void  Main ()
	{
	}
}
