/*
 * Waits one second, then loads the scene named by the static levelname, which must be set before
 * this component starts.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class loading : MonoBehaviour
{
	[System.NonSerialized]
	static public string levelname;

	[System.NonSerialized]
	static public bool showad = false;

	public virtual IEnumerator  Start ()
	{
		yield return new WaitForSeconds (1f);
		Application.LoadLevel (levelname);
	}
	
	public virtual void  Update ()
	{
	}
	
	public virtual void  Main ()
	{
	}
}
