// Plain stand-in for the Google Mobile Ads plug-in: no network. A banner shows and hides; an
// interstitial load is answered at once with its loaded event, and showing it with its opened event.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize { BANNER, SMART_BANNER }

public class GoogleMobileAdBanner
{
	public bool IsOnScreen { get; private set; }
	public void Show() { IsOnScreen = true; }
	public void Hide() { IsOnScreen = false; }
}

public class GoogleMobileAdController
{
	readonly List<KeyValuePair<string, Action>> listeners = new List<KeyValuePair<string, Action>>();
	public void addEventListener(string eventName, Action handler) { listeners.Add(new KeyValuePair<string, Action>(eventName, handler)); }
	internal void dispatch(string eventName)
	{
		foreach (var l in listeners.ToArray()) if (l.Key == eventName) l.Value();
	}
	internal void clear() { listeners.Clear(); }
}

public static class GoogleMobileAd
{
	public static readonly GoogleMobileAdController controller = new GoogleMobileAdController();
	static bool interstitialLoaded;
	public static int interstitialsShown { get; private set; }

	// Starts the ad session anew.
	public static void Init(string androidBannerUnitId, string iosBannerUnitId) { controller.clear(); interstitialLoaded = false; }
	public static void SetInterstisialsUnitID(string androidUnitId, string iosUnitId) { }
	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) { return new GoogleMobileAdBanner(); }

	public static void LoadInterstitialAd()
	{
		interstitialLoaded = true;
		controller.dispatch("on_interstitial_ad_loaded");
	}

	public static void ShowInterstitialAd()
	{
		if (!interstitialLoaded) return;
		interstitialLoaded = false;
		interstitialsShown++;
		controller.dispatch("on_interstitial_ad_opened");
	}
}
