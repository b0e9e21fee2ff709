// Stands in for the Heyzap ads SDK: HeyzapAds.start, the rewarded video (HZIncentivizedAd),
// which plays through at once and is used up, and the always-ready interstitial (HZInterstitialAd).
using System;
using System.Collections.Generic;

public static class HeyzapAds
{
	public const int FLAG_NO_OPTIONS = 0;

	public static void start(string publisherId, int options) { }
}

public static class HZIncentivizedAd
{
	public delegate void AdDisplayListener(string adState, string adTag);

	static readonly HashSet<string> fetched = new HashSet<string>();
	static AdDisplayListener listener;

	public static void fetch(string tag) { fetched.Add(tag); }

	public static bool isAvailable(string tag) { return fetched.Contains(tag); }

	public static void setDisplayListener(AdDisplayListener l) { listener = l; }

	public static void show(string tag)
	{
		Console.WriteLine("[ads] rewarded video");
		if (listener != null) {
			listener("show", tag);
			listener("incentivized_result_complete", tag);
			listener("hide", tag);
		}
		fetched.Remove(tag);
	}
}

public static class HZInterstitialAd
{
	public static bool isAvailable(string tag) { return true; }

	public static void show(string tag) { Console.WriteLine("[ads] interstitial"); }
}
