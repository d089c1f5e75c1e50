// Stand-in for Unity Ads (legacy UnityEngine.Advertisements API): no ad is ready unless a test makes ads ready.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool ready;

		static Advertisement()
		{
			Engine.Resetting += () => ready = false;
		}

		public static bool isInitialized
		{
			get { return ready; }
		}

		public static bool IsReady()
		{
			return ready;
		}

		public static bool IsReady(string placementId)
		{
			return ready;
		}

		/// <summary>Test hook: true makes ads initialised and ready (watched to the end), false makes them unavailable again.</summary>
		public static void MakeReady(bool pReady)
		{
			ready = pReady;
		}

		/// <summary>Plays the ad at once: Finished when ready, otherwise Failed.</summary>
		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = ready ? ShowResult.Finished : ShowResult.Failed;
			Engine.Report("ad: " + placementId + " -> " + result);
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(result);
			}
		}

		public static class Banner
		{
			public static void Show(string placementId)
			{
				Engine.Report("ad: banner " + placementId + (ready ? " shown" : " not ready"));
			}

			public static void Hide()
			{
				Engine.Report("ad: banner hidden");
			}
		}
	}
}
