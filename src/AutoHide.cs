/*
 * Hides its GameObject five seconds after Start, then invokes callBack if one is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoHide : MonoBehaviour
{
	public Action callBack;
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(Show());
	}

	IEnumerator Show()
	{
		// WaitForSeconds uses scaled time, so the wait stalls while Time.timeScale is 0.
		yield return new WaitForSeconds(5);
		gameObject.SetActive(false);
		if ( callBack != null )
		{
			callBack();
		}
	}
}
