// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad is ready, and showing it prints the
// placement and finishes at once. Only a test sets adReady to false.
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
		public static bool adReady = true;
		public static bool IsReady(string placementId) => adReady;

		public static void Show(string placementId, ShowOptions showOptions = null)
		{
			Console.WriteLine("Ad shown: " + placementId);
			showOptions?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
