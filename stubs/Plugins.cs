// Stand-ins for the plug-ins and services the menu calls: Unity Ads, Prime31's AdMob and Facebook
// plug-ins, Google Play Games. Each call prints one line of what it was asked; a shown rewarded
// video reports Finished after 3 s of game time. No real ad, sign-in or sharing happens.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }
	public class ShowOptions {
		public bool pause;
		public Action<ShowResult> resultCallback;
	}
	public static class Advertisement {
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }
		public static bool allowPrecache;
		public static void Initialize(string appId, bool testMode) { isInitialized = true; Host.Print("Unity Ads: initialized " + appId); }
		/// <summary>
		/// The zone is ignored: readiness follows only Initialize.
		/// </summary>
		public static bool isReady(string zone) { return isInitialized; }
		public static void Show(string zone, ShowOptions options) {
			Host.Print("Unity Ads: video " + zone + " shown");
			// options.pause is ignored, and after 3 s the callback always gets Finished; no video
			// plays.
			Host.After(3, () => { Host.Print("Unity Ads: video finished"); options.resultCallback(ShowResult.Finished); });
		}
		internal static void Reset() { isInitialized = false; }
	}
}

namespace Prime31 {
	public enum AdMobAndroidAd { smartBanner }
	public enum AdMobAdPlacement { TopCenter, BottomCenter }
	public static class AdMobAndroid {
		static bool ready;
		public static void createBanner(string unitId, AdMobAndroidAd type, AdMobAdPlacement placement) { Host.Print("AdMob: banner " + type + " at " + placement); }
		public static void destroyBanner() { Host.Print("AdMob: banner removed"); }
		public static void requestInterstital(string unitId) { ready = true; Host.Print("AdMob: interstitial requested"); }
		public static bool isInterstitalReady() { return ready; }
		public static void displayInterstital() { ready = false; Host.Print("AdMob: interstitial shown"); }
	}
	public static class FacebookAndroid {
		public static void init(bool printDebug) { Host.Print("Facebook: init"); }
		public static void loginWithReadPermissions(string[] permissions) { Host.Print("Facebook: login " + string.Join(",", permissions)); }
		public static void showFacebookShareDialog(Dictionary<string, object> parameters) {
			Host.Print("Facebook: share " + string.Join("; ", parameters.Select(kv => kv.Key + "=" + kv.Value)));
		}
	}
}

namespace GooglePlayGames {
	public class PlayGamesPlatform {
		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance = new PlayGamesPlatform();
		public static void Activate() { Host.Print("Play Games: activated"); }
		public void ShowLeaderboardUI(string leaderboardId) { Host.Print("Play Games: leaderboard " + leaderboardId + " shown"); }
	}
}
