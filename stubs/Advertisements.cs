// Stand-in for the Unity ad service (UnityEngine.Advertisements): nothing is fetched; an advert is a
// printed line, counted, and always watched to the end.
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
		public static string gameId;
		public static int shown;

		public static bool isSupported { get { return true; } }

		public static void Initialize(string id, bool testMode)
		{
			gameId = id;
		}

		public static void Show()
		{
			Show(null, null);
		}

		public static void Show(string placementId, ShowOptions options)
		{
			shown++;
			Console.WriteLine("[advert " + shown + "]");
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(ShowResult.Finished);
			}
		}
	}
}
