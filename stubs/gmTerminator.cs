// Stand-in for the gmTerminator helper SDK (outside code, not to be had here): a plain stand-in. A message is
// handed to the activity stand-in; the X key runs the debug action, which logs the scene and an object's scripts.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace gmTerminator
{
	public static class gm
	{
		public static void gmst_sendMsgToAndroid(string key, string msg)
		{
			new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call(key, msg);
		}

		public static void gmst_keydownX(Action action)
		{
			if (Input.GetKey(KeyCode.X)) action();
		}

		public static void gmst_showNowSencen() => Debug.Log("scene: " + SceneManager.GetActiveScene().name);

		public static void gmst_getGameObjectScript(GameObject go)
		{
			Debug.Log(go.name + ": " + string.Join(", ", go.components.Select(c => c.GetType().Name)));
		}
	}
}
