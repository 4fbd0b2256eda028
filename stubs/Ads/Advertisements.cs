// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service: a plain stand-in. Initialize makes a
// placement ready; Show answers the result callback with the result that the setting chooses (Finished unless set).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported = true;
		public static bool isInitialized { get; private set; }
		public static string gameId;
		public static bool testMode;
		/// <summary>Setting: how the next video ends.</summary>
		public static ShowResult result = ShowResult.Finished;

		public static void Initialize(string id, bool test)
		{
			gameId = id;
			testMode = test;
			isInitialized = true;
		}

		public static bool IsReady(string placementId) => isInitialized;

		public static void Show(string placementId, ShowOptions showOptions) => showOptions.resultCallback?.Invoke(result);

		internal static void Reset()
		{
			isInitialized = false;
			gameId = null;
			testMode = false;
			result = ShowResult.Finished;
		}
	}
}
