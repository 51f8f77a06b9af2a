/*
 * Runs the ad SDK session for the whole game. It initializes and caches More Apps when enabled,
 * forwards app pause, tears down when disabled, and survives scene loads. The back key goes to the
 * SDK first and quits only from scene index 0 or 1. Show methods log an analytics design event
 * before showing.
 */
using UnityEngine;

public class ChartBoostOBRAZO : MonoBehaviour
{
  ////////////////////////////////
 //  MonoBehaviour lifecycle   //
////////////////////////////////
	
	public void Update()
	{
		// On Android the back button arrives as KeyCode.Escape.
		if( Input.GetKeyUp( KeyCode.Escape ) )
		{
			// First, give Chartboost a chance to dismiss the More Apps or any interstitial.
			if( Chartboost.CBBinding.onBackPressed() )
			{
				// A true result means the SDK consumed the press to close its own view.
				return;
			}
			
			// If there are no views to dismiss, handle the event yourself.
			if( Application.loadedLevel < 2 )
			{
				Application.Quit();
			}
		}
	}
	
	
	void OnEnable()
	{
		Chartboost.CBBinding.init( "YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE" );
		Chartboost.CBBinding.cacheMoreApps();
	}

	void Start()
	{
		// Keeps this object across scene loads, so OnDisable and destroy do not run on a scene
		// change.
		DontDestroyOnLoad(gameObject);
	}
	
	void OnApplicationPause( bool paused )
	{
		Chartboost.CBBinding.pause( paused );
	}
	
	void OnDisable()
	{
		Chartboost.CBBinding.destroy();
	}


  //////////////////////////////
 //        Interstitial      //
//////////////////////////////
	public void ShowPopup(string name)
	{
		// The event name carries the location, for example "ChartBoost:Pop Up:MainMenu".
		GA.API.Design.NewEvent("ChartBoost:Pop Up:"+name);
		Chartboost.CBBinding.showInterstitial( name );

	}
	
	public void CachePopup(string name)
	{
		Chartboost.CBBinding.cacheInterstitial( name );
	}
	
	public void ShowMoreApps()
	{
		GA.API.Design.NewEvent("ChartBoost:More Apps");
		Chartboost.CBBinding.showMoreApps();
	}
	
	public void CacheMoreApps()
	{
		Chartboost.CBBinding.cacheMoreApps();
	}

	public bool IsAdOnScreen()
	{
		return Chartboost.CBBinding.isImpressionVisible();
	}

	void OnGUI()
	{
		// Sets GUI.enabled to false while an ad is visible.
		GUI.enabled = !Chartboost.CBBinding.isImpressionVisible();
	}
}
