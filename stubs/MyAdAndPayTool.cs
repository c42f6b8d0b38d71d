// Stand-in for MyAdAndPayTool, the ad and payment SDK: video ads play at once and count as
// watched, full-screen ads are printed, and a purchase always answers unpaid after the store's
// second. Only a test's own call may switch the store to pay.
using System;
using UnityEngine;

public static class MyAdAndPayTool
{
	public enum AdShowType { VideoAd01, VideoAd02, VideoAd03, VideoAd04, VideoAd05, TableScreenAd01 }

	public static bool isFinish;
	public static bool isSucessToMain;
	public static string[] PayId = { "coins_10000", "coins_29000", "coins_60000", "coins_125000", "coins_310000", "coins_650000", "one_2499", "one_9999", "one_19999" };
	public static int full_screen_ads;
	static bool ready;
	static bool pays;

	public static void InitSdk() { ready = true; }

	public static bool IsVideoReady() { return ready; }

	public static void ShowVideo(AdShowType type, Action onDone, Action onFail)
	{
		Debug.Log(ready ? "video ad " + type + " watched" : "video ad " + type + " not ready");
		Action answer = ready ? onDone : onFail;
		answer?.Invoke();
	}

	public static void ShowFullScreenAd(AdShowType type, float delay, bool skippable)
	{
		full_screen_ads++;
		Debug.Log("full-screen ad " + type);
	}

	public static void Purchase(string id, Action<string> onOk, Action<string> onFail)
	{
		Debug.Log("store: buy " + id);
		Engine.later(1, () => {
			Debug.Log("store: " + id + (pays ? " paid" : " not paid"));
			if (pays) onOk(id); else onFail(id);
		});
	}

	// For tests only: nothing in the game, the start or a setting calls it.
	public static void pay_in_test(bool value) { pays = value; }

	internal static void reset() { isFinish = isSucessToMain = ready = pays = false; full_screen_ads = 0; }
}
