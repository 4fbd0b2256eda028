// Stand-in for the Android channel's activity (com.unity3d.player.UnityPlayer.currentActivity): billing, ads
// and the device. It is not rebuilt: a plain stand-in that the game reaches through the Android bridge by name.
// A purchase answers unpaid; only a test's own call may set answerPaid. Videos complete unless videoSkipped.
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player
{
	public static class UnityPlayer
	{
		public static Activity currentActivity = new Activity();
	}

	public class Activity
	{
		AndroidJavaProxy payListener;

		/// <summary>Settings: the channel's isBlack, whether a purchase is paid (a test's own call only), and whether a video ends unwatched.</summary>
		public bool black, answerPaid, videoSkipped;
		public readonly Device device = new Device();
		/// <summary>The calls that reached the Java side, in order.</summary>
		public readonly List<string> calls = new List<string>();

		public void setPayListener(AndroidJavaProxy listener) => payListener = listener;

		public void payForItem(int id)
		{
			Record("payForItem " + id);
			payListener.Invoke(answerPaid ? "onSuccess" : "onFailed", id);
		}

		public void showVideoAd()
		{
			Record("showVideoAd");
			payListener.Invoke("onVideoComplete", !videoSkipped);
		}

		public void showInsertAds() => Record("showInsertAds");
		public void showToast(string text) => Record("showToast " + text);
		public void onGameComplete() => Record("onGameComplete");
		public void exitFromUnity() => Record("exitFromUnity");
		public bool isBlack() => black;
		public Device getSystemService(string name) => device;
		public Device getResources() => device;

		/// <summary>A message from the game through gmTerminator; "151" shows a rewarded video, answered by javaToU3d_back("151").</summary>
		public void u3dToJava_msg(string msg)
		{
			Record("u3dToJava_msg " + msg);
			if (msg == "151") Engine.Broadcast("javaToU3d_back", "151");
		}

		void Record(string call)
		{
			calls.Add(call);
			Debug.Log("[activity] " + call);
		}
	}

	/// <summary>The device's window manager, display, resources and configuration in one: rotation and orientation are settings.</summary>
	public class Device
	{
		public int rotation;
		public int orientation = 1;
		public Device getDefaultDisplay() => this;
		public int getRotation() => rotation;
		public Device getConfiguration() => this;
	}
}
