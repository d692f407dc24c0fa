// Stand-in for the ad service (UnityEngine.Advertisements). Like any payment stand-in it answers
// unpaid: no ad is ready and a shown ad ends Failed, unless a test's own call sets what it answers.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause { get; set; }
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool ready;
		static ShowResult result;

		internal static void Reset()
		{
			ready = false;
			result = ShowResult.Failed;
		}

		/// <summary>For tests only: what the service answers from now on.</summary>
		public static void AnswerForTest(bool isReady, ShowResult showResult)
		{
			ready = isReady;
			result = showResult;
		}

		public static void Initialize(string appId, bool testMode) { }

		public static bool isReady() => ready;

		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			ShowResult r = ready ? result : ShowResult.Failed;
			Engine.Say("ad " + r);
			options?.resultCallback?.Invoke(r);
		}
	}
}
