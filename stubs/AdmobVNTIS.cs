// Plain stand-in for the AdMob ad plug-in: it shows no ad, prints what it would show and keeps
// whether the banner is up and how many interstitials were shown.
using System;

public static class AdmobVNTIS {
	public static bool bannerShown;

	public static void _showBanner () {
		Console.WriteLine ("banner shown");
		bannerShown = true;
	}

	public static void _hideBanner () {
		Console.WriteLine ("banner hidden");
		bannerShown = false;
	}
}

public static class AdmobVNTIS_Interstitial {
	public static int shown;

	public static void _showInterstitialImmediately () {
		Console.WriteLine ("interstitial shown");
		shown++;
	}
}
