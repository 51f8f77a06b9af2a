/*
 * Sets up Google Mobile Ads when the object starts: it registers the banner and interstitial unit
 * IDs, creates a smart banner anchored at the top centre, and requests the first interstitial.
 * Interstitials are never shown on request. ShowPopUp and Start only ask for a load, and the
 * loaded callback shows the ad as soon as it arrives. The object survives scene loads, so one
 * banner serves the whole game. Each load and show also logs a GA design event.
 */
using UnityEngine;
using YounGenTech.AnimationScaler;

/**
 * Description:GoogleAdsOBRAZO Class  is to show Google Smart Banner Add 
 * and interstitial ad.
 */
public class GoogleAdsOBRAZO : MonoBehaviour {

    private const string ANDROID_INTERSTITIAL_AD_UNIT_ID = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
	private const string ANDROID_BANNERS_AD_UNIT_ID = "YOUR_ANDROID_BANNERS_AD_UNIT_ID";
	private const string IOS_INTERSTITIAL_AD_UNIT_ID = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";
	private const string IOS_BANNERS_AD_UNIT_ID = "YOUR_IOS_BANNERS_AD_UNIT_ID";
	GoogleMobileAdBanner banner;
	bool IsInterstisialsAdReady;

	void Start ()
	{
		DontDestroyOnLoad (gameObject);
				
				GoogleMobileAd.Init(ANDROID_BANNERS_AD_UNIT_ID, IOS_BANNERS_AD_UNIT_ID);
				
				// set intertitial ad unit ids
				GoogleMobileAd.SetInterstisialsUnitID(ANDROID_INTERSTITIAL_AD_UNIT_ID, IOS_INTERSTITIAL_AD_UNIT_ID);
				GoogleMobileAd.controller.addEventListener("on_interstitial_ad_loaded", OnInterstisialsLoaded);
				GoogleMobileAd.controller.addEventListener("on_interstitial_ad_opened", OnInterstisialsOpen);
						// HideAd and ShowAd dereference banner, so they must not be called before
						// Start has run.
						banner = GoogleMobileAd.CreateAdBanner (TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER);
				GA.API.Design.NewEvent("Admob:Load Inters");
				GoogleMobileAd.LoadInterstitialAd ();

	}

	public void HideAd(){
		
		if (banner.IsOnScreen) {
						banner.Hide ();
				
		}
	}

	public void ShowAd()
	{
		if (!banner.IsOnScreen) {
			GA.API.Design.NewEvent("Admob:Smartbanner");
			banner.Show ();
		}
	}
	public void ShowPopUp()
	{
		GA.API.Design.NewEvent("Admob:Load Inters");
		GoogleMobileAd.LoadInterstitialAd ();
	}
	
	/// <summary>
	/// Fires after each successful load and shows the ad at once, so every ShowPopUp call leads to
	/// an interstitial once it has loaded.
	/// </summary>
	void OnInterstisialsLoaded() {
		IsInterstisialsAdReady = true;
			GA.API.Design.NewEvent ("Admob:Interstitial");
			GoogleMobileAd.ShowInterstitialAd ();
	}

    void OnInterstisialsOpen() {
		IsInterstisialsAdReady = false;
	}
}
