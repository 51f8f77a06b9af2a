/*
 * Builds and drives a touch main menu with four screens: main, level select, setup and pilot
 * stats. All screens' sprites are created once in Start, and each screen is shown or hidden by
 * enabling or disabling its controls and fading their alpha. Navigation is always a fade-out of
 * the current screen, then a 0.31 s coroutine wait, then a fade-in of the next. Options, tilt
 * sensitivity, lifetime stats and ad timing are read from and written to PreviewLabs.PlayerPrefs.
 * Choosing a level stores its number, may show a pop-up ad, and loads the loading scene
 * asynchronously.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Every handler plays its click through the component's audio property, so this object needs an
/// AudioSource beside it.
/// </summary>
public class MainMenuManager : MonoBehaviour
{
	/// <summary>
	/// Every sprite, slider and state button is created from this toolkit, so it must be assigned
	/// before Start runs.
	/// </summary>
	public UIToolkit menuToolkit;
	/// <summary>
	/// Main-screen controls plus the shared ad banner, social buttons and the ads button, which is
	/// also used on the setup and stats screens.
	/// </summary>
	private UIButton defaultAd, title, playButton,statsButton, setupButton, moreGamesButton,facebookButton,twitterButton, googleButton,adsButton;
	/// <summary>
	/// Setup-screen controls; the three state buttons are declared below because they are rebuilt
	/// on every visit.
	/// </summary>
	private UIButton setupTitle, credits, obrazoButton, thanks, unityButton, primeButton,veldazoButton, menuButtonSetup;
	private UIButton menuButtonLevel, menuButtonStats;
	/// <summary>
	/// Two-image toggles whose image order is chosen from the stored Controls, Music and Sound
	/// flags when they are built.
	/// </summary>
	private UIStateButton soundButton, musicButton, controlsButton;
	private UIButton levelTitle, level1, level2, level3, level4, level5;
	private UIButton statsTitle;
	public GameObject menuBG;
	/// <summary>
	/// GUIStyle copies of GUI.skin must be made inside OnGUI, so they are built lazily on the first
	/// call, gated by this flag; showStatsGUI gates drawing of the stats text.
	/// </summary>
	private bool doOnceOnStartGUI = true, showStatsGUI=false;
	private GUIStyle statsStyle, statsStyleBlack, numberStyle, numberStyleBlack;
	public Font statsFont;
	/// <summary>
	/// Read once in Start from prefs, so the stats screen shows the values from when the menu scene
	/// loaded.
	/// </summary>
	private int totalCrashes, totalLandings;
	private UISlider sensSlider;
	private UIButton sliderTitle;
	private float totalFlightTime, totalDamage;
	private float screenRatio;
	/// <summary>
	/// Uniform sprite scale derived from screen width in Start; z stays 1.
	/// </summary>
	private Vector3 scaleVector = Vector3.one;
	/// <summary>
	/// Live slider value; only written to prefs in OnDisable, not on each change.
	/// </summary>
	private float sliderSensitivity = 0.7f;
	
	/// <summary>
	/// Static, so it survives scene loads for the whole run: only the first level picked after
	/// launch skips the pop-up ad.
	/// </summary>
	static bool showAdOnStartUp = true;
	
	void OnGUI( )
	{
		if(doOnceOnStartGUI)
		{
			doOnceOnStartGUI = false;
			statsStyle = new GUIStyle(GUI.skin.label);
		 	statsStyle.alignment = TextAnchor.MiddleCenter;
		 	// Integer division by screen width, e.g. 1920 / 35 gives a 54 pt label font and 1920 /
		 	// 45 gives a 42 pt number font.
		 	statsStyle.fontSize = Screen.width /35;
		 	statsStyle.normal.textColor = Color.white;
			statsStyle.font = statsFont;
			statsStyleBlack = new GUIStyle(GUI.skin.label);
		 	statsStyleBlack.alignment = TextAnchor.MiddleCenter;
		 	statsStyleBlack.fontSize = Screen.width /35;
		 	statsStyleBlack.normal.textColor = Color.black;
			statsStyleBlack.font = statsFont;
			numberStyle = new GUIStyle(GUI.skin.label);
		 	numberStyle.alignment = TextAnchor.MiddleCenter;
		 	numberStyle.fontSize = Screen.width /45;
		 	numberStyle.normal.textColor = Color.white;
			numberStyle.font = statsFont;
			numberStyleBlack = new GUIStyle(GUI.skin.label);
		 	numberStyleBlack.alignment = TextAnchor.MiddleCenter;
		 	numberStyleBlack.fontSize = Screen.width /45;
		 	numberStyleBlack.normal.textColor = Color.black;
			numberStyleBlack.font = statsFont;
		}
		// Each label is drawn twice: black copies first, shifted right by 0.15 % of width and down
		// by 0.2 % of height, then white copies drawn over them, so the black shows as a drop
		// shadow.
		if(showStatsGUI)
		{
			GUI.Label(new Rect(Screen.width*(0.7315f),Screen.height*(0.382f),Screen.width*0.2f,Screen.width*0.04f),"CRASHES", statsStyleBlack);
			GUI.Label(new Rect(Screen.width*(0.7315f),Screen.height*(0.442f),Screen.width*0.2f,Screen.width*0.04f),totalCrashes.ToString("n0"), numberStyleBlack);
			GUI.Label(new Rect(Screen.width*(0.7315f),Screen.height*(0.502f),Screen.width*0.2f,Screen.width*0.04f),"LANDINGS", statsStyleBlack);
			GUI.Label(new Rect(Screen.width*(0.7315f),Screen.height*(0.562f),Screen.width*0.2f,Screen.width*0.04f),totalLandings.ToString("n0"), numberStyleBlack);
			GUI.Label(new Rect(Screen.width*(0.7315f),Screen.height*(0.622f),Screen.width*0.2f,Screen.width*0.04f),"FLIGHT TIME", statsStyleBlack);
			GUI.Label(new Rect(Screen.width*(0.7315f),Screen.height*(0.682f),Screen.width*0.2f,Screen.width*0.04f),FormatTime(totalFlightTime), numberStyleBlack);
			GUI.Label(new Rect(Screen.width*(0.7315f),Screen.height*(0.742f),Screen.width*0.2f,Screen.width*0.04f),"DAMAGE", statsStyleBlack);
			GUI.Label(new Rect(Screen.width*(0.7315f),Screen.height*(0.802f),Screen.width*0.2f,Screen.width*0.04f),totalDamage.ToString("n0"), numberStyleBlack);
			
			// Drawn after the black set, so these sit on top.
			GUI.Label(new Rect(Screen.width*(0.73f),Screen.height*(0.38f),Screen.width*0.2f,Screen.width*0.04f),"CRASHES", statsStyle);
			GUI.Label(new Rect(Screen.width*(0.73f),Screen.height*(0.44f),Screen.width*0.2f,Screen.width*0.04f),totalCrashes.ToString("n0"), numberStyle);
			GUI.Label(new Rect(Screen.width*(0.73f),Screen.height*(0.5f),Screen.width*0.2f,Screen.width*0.04f),"LANDINGS", statsStyle);
			GUI.Label(new Rect(Screen.width*(0.73f),Screen.height*(0.56f),Screen.width*0.2f,Screen.width*0.04f),totalLandings.ToString("n0"), numberStyle);
			GUI.Label(new Rect(Screen.width*(0.73f),Screen.height*(0.62f),Screen.width*0.2f,Screen.width*0.04f),"FLIGHT TIME", statsStyle);
			GUI.Label(new Rect(Screen.width*(0.73f),Screen.height*(0.68f),Screen.width*0.2f,Screen.width*0.04f),FormatTime(totalFlightTime), numberStyle);
			GUI.Label(new Rect(Screen.width*(0.73f),Screen.height*(0.74f),Screen.width*0.2f,Screen.width*0.04f),"DAMAGE", statsStyle);
			GUI.Label(new Rect(Screen.width*(0.73f),Screen.height*(0.8f),Screen.width*0.2f,Screen.width*0.04f),totalDamage.ToString("n0"), numberStyle);
		}
	}
	
	string FormatTime( float time )
	{
		// Splits seconds into hours, minutes and seconds with truncation, e.g. 3725 gives 1, 62 %
		// 60 = 2 and 5, so "01:02:05". Hours are not wrapped, so 360000 s prints "100:00:00".
		return ((int)(time/3600)).ToString("00") + ":" + (((int)(time/60)) % 60).ToString("00") + ":" + ((int)(time%60)).ToString("00");
	}
	
	void Start ()
	{
		screenRatio = (float)Screen.width/Screen.height;
		// Sprites are scaled against a 1280-wide layout below 2048 px and a 2560-wide layout above
		// it, e.g. 1920 px gives 1.5 and 2560 px gives 1.0.
		if(Screen.width < 2048)
		{
			scaleVector = new Vector3(Screen.width/1280f,Screen.width/1280f,1f);
		}
		else
		{
			scaleVector = new Vector3(Screen.width/2560f,Screen.width/2560f,1f);
		}
		
		// Writes the Controls flag back with true as its default, so the key exists before
		// setupStateButtons reads it.
		PreviewLabs.PlayerPrefs.SetBool("Controls", PreviewLabs.PlayerPrefs.GetBool("Controls", true));
		PreviewLabs.PlayerPrefs.Flush();
		
		//set up buttons
		defaultAd = UIButton.create(menuToolkit, "defaultAd.png","defaultAd.png",0,0);
		// Banner is 1.256 times the normal scale and pinned just above the top edge.
		defaultAd.scale = scaleVector * 1.256f;
		defaultAd.positionFromTop(-0.001f, 0);
		// A 0.001 s fade from 0 to 0 hides the banner at once; fadeInMain at the end of Start
		// brings it in unless HideDefaultAd is set.
		defaultAd.alphaFromTo(0.001f, 0f, 0f, Easing.Linear.easeOut).chain();
		defaultAd.onTouchUpInside += onRemoveAdsTouched;
		defaultAd.disabled = true;
		
		title = UIButton.create(menuToolkit, "GameTitle.png","GameTitle.png",0,0);
		title.scale = scaleVector;
		title.positionFromTopLeft(0.145f, 0.085f);
		title.disabled = true;
		
		playButton = UIButton.create(menuToolkit, "PlayUp.png","PlayUp.png",0,0);
		playButton.scale = scaleVector;
		playButton.highlightedTouchOffsets = new UIEdgeOffsets(10);
		playButton.positionFromTopRight(0.30f, 0.04f);
		playButton.onTouchUpInside += onLevelButtonTouched;
		// Main buttons start disabled; the fadeInMain call at the end of Start enables them.
		playButton.disabled = true;

		statsButton = UIButton.create(menuToolkit, "StatsUp.png","StatsUp.png",0,0);
		statsButton.scale = scaleVector;
		statsButton.highlightedTouchOffsets = new UIEdgeOffsets(10);
		statsButton.positionFromTopRight(0.46f, 0.04f);
		statsButton.onTouchUpInside += onStatsButtonTouched;
		statsButton.disabled = true;
		
		setupButton = UIButton.create(menuToolkit, "OptionsUp.png","OptionsUp.png",0,0);
		setupButton.scale = scaleVector;
		setupButton.highlightedTouchOffsets = new UIEdgeOffsets(10);
		setupButton.positionFromTopRight(0.62f, 0.04f);
		setupButton.onTouchUpInside += onSetupButtonTouched;
		setupButton.disabled = true;
		
		moreGamesButton = UIButton.create(menuToolkit, "MoreGamesUp.png","MoreGamesUp.png",0,0);
		moreGamesButton.scale = scaleVector;
		moreGamesButton.highlightedTouchOffsets = new UIEdgeOffsets(10);
		moreGamesButton.positionFromTopRight(0.78f, 0.04f);
		moreGamesButton.onTouchUpInside += onMoreAppsTouched;
		moreGamesButton.disabled = true;

		facebookButton = UIButton.create(menuToolkit, "facebookUp.png","facebookDown.png",0,0);
		facebookButton.scale = scaleVector;
		facebookButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		facebookButton.positionFromBottomLeft(0.02f, 0.2f);
		facebookButton.onTouchUpInside += onFacebookTouched;
		facebookButton.disabled = true;
		
		twitterButton = UIButton.create(menuToolkit, "twitterUp.png","twitterDown.png",0,0);
		twitterButton.scale = scaleVector;
		twitterButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		twitterButton.positionFromBottomLeft(0.02f, 0.307f);
		twitterButton.onTouchUpInside += onTwitterTouched;
		twitterButton.disabled = true;
		
		googleButton = UIButton.create(menuToolkit, "googleUp.png","googleDown.png",0,0);
		googleButton.scale = scaleVector;
		googleButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		googleButton.positionFromBottomLeft(0.02f, 0.41f);
		googleButton.onTouchUpInside += onGooglePlusTouched;
		googleButton.disabled = true;		
		
		// Must run after scaleVector is set, since the state buttons use it.
		setupStateButtons();
		
		setupTitle = UIButton.create(menuToolkit, "title.png","title.png",0,0);
		setupTitle.scale = scaleVector;
		setupTitle.positionFromTop(0.2f, 0);
		// Zero-duration fade to 0: every setup, level and stats item starts invisible as well as
		// disabled until its fade-in method runs.
		setupTitle.alphaTo(0f, 0, Easing.Linear.easeOut);
		setupTitle.disabled = true;
		
		credits = UIButton.create(menuToolkit, "credits.png","credits.png",0,0);
		credits.scale = scaleVector;
		credits.positionFromTopRight(0.35f, 0.07f);
		credits.alphaTo(0f, 0, Easing.Linear.easeOut);
		credits.disabled = true;
		
		obrazoButton = UIButton.create(menuToolkit, "obrazo.png","obrazo.png",0,0);
		obrazoButton.scale = scaleVector;
		obrazoButton.highlightedTouchOffsets = new UIEdgeOffsets(10);
		obrazoButton.positionFromTopRight(0.47f, 0.165f);
		obrazoButton.onTouchUpInside += onOBRAZOTouched;
		obrazoButton.alphaTo(0f, 0, Easing.Linear.easeOut);
		obrazoButton.disabled = true;
		
		thanks = UIButton.create(menuToolkit, "thanks.png","thanks.png",0,0);
		thanks.scale = scaleVector;
		thanks.highlightedTouchOffsets = new UIEdgeOffsets(30);
		thanks.positionFromTopRight(0.57f, 0.03f);
		thanks.alphaTo(0f, 0, Easing.Linear.easeOut);
		thanks.disabled = true;
		
		unityButton = UIButton.create(menuToolkit, "unity.png","unity.png",0,0);
		unityButton.scale = scaleVector;
		unityButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		unityButton.positionFromTopRight(0.64f, 0.27f);
		unityButton.onTouchUpInside += onUnityTouched;
		unityButton.alphaTo(0f, 0, Easing.Linear.easeOut);
		unityButton.disabled = true;
		
		veldazoButton = UIButton.create(menuToolkit, "musicBy.png","musicBy.png",0,0);
		veldazoButton.scale = scaleVector;
		veldazoButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		veldazoButton.positionFromTopRight(0.68f, 0.08f);
		veldazoButton.onTouchUpInside += onVeldazoTouched;
		veldazoButton.alphaTo(0f, 0, Easing.Linear.easeOut);
		veldazoButton.disabled = true;
		
		adsButton = UIButton.create(menuToolkit, "removeAdsDown.png","removeAdsDown.png",0,0);
		adsButton.scale = scaleVector;
		adsButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		adsButton.positionFromBottomLeft(0.01f, 0.01f);
		// Despite its images, this button opens the same more-apps view as the main screen's
		// button.
		adsButton.onTouchUpInside += onMoreAppsTouched;
		adsButton.alphaTo(0f, 0, Easing.Linear.easeOut);
		adsButton.disabled = true;
		
		menuButtonSetup = UIButton.create(menuToolkit, "menuDown.png","menuDown.png",0,0);
		menuButtonSetup.scale = scaleVector;
		menuButtonSetup.highlightedTouchOffsets = new UIEdgeOffsets(30);
		menuButtonSetup.positionFromBottomRight(0.01f, 0.01f);
		menuButtonSetup.onTouchUpInside += onMenuSetupButtonTouched;
		menuButtonSetup.alphaTo(0f, 0, Easing.Linear.easeOut);
		menuButtonSetup.disabled = true;
		
		sliderTitle = UIButton.create(menuToolkit, "sliderTitle.fw.png","sliderTitle.fw.png",0,0);
		sliderTitle.scale = scaleVector * 0.625f;
		sliderTitle.positionFromTopLeft(0.7f, 0.18f);
		sliderTitle.alphaTo(0f, 0, Easing.Linear.easeOut);
		sliderTitle.disabled = true;
		
		// Stored sensitivity, or 0.7 when none is saved, becomes the slider's start value.
		sliderSensitivity = PreviewLabs.PlayerPrefs.GetFloat("TiltSensitivity", 0.7f);
		
		sensSlider = UISlider.create(menuToolkit, "sliderTop.fw.png","sliderBg.fw.png",0,0,UISliderLayout.Horizontal, 2, true);
		sensSlider.highlightedTouchOffsets = new UIEdgeOffsets(200,200,200,200);
		// The slider only updates the field; OnDisable persists it.
		sensSlider.onChange += delegate(UISlider sender, float val) {
			UpdateSensitivity(val);
		};
		sensSlider.scale = scaleVector * 0.625f;
		sensSlider.positionFromTopLeft(0.75f, 0.12f);
		sensSlider.value = sliderSensitivity;
		sensSlider.alphaTo(0f, 0, Easing.Linear.easeOut);
		sensSlider.disabled = true;
		
		levelTitle = UIButton.create(menuToolkit, "levelSelect.png","levelSelect.png",0,0);
		levelTitle.scale = scaleVector;
		levelTitle.positionFromTopRight(0.21f, 0.06f);
		levelTitle.disabled = true;
		levelTitle.alphaTo(0f, 0, Easing.Linear.easeOut);
		
		level1 = UIButton.create(menuToolkit, "basicLandingUp.png","basicLandingUp.png",0,0);
		level1.scale = scaleVector;
		level1.positionFromTopRight(0.30f, 0.048f);
		level1.onTouchUpInside += onLevel1Touched;
		level1.disabled = true;
		level1.alphaTo(0f, 0, Easing.Linear.easeOut);
		level1.disabled = true;

		level2 = UIButton.create(menuToolkit, "stormyNightUp.png","stormyNightUp.png",0,0);
		level2.onTouchUpInside += onLevel2Touched;
		level2.scale = scaleVector;
		level2.positionFromTopRight(0.42f, 0.048f);
		level2.alphaTo(0f, 0, Easing.Linear.easeOut);
		level2.disabled = true;

		level3 = UIButton.create(menuToolkit, "failedTakeoffUp.png","failedTakeoffUp.png",0,0);
		level3.onTouchUpInside += onLevel3Touched;
		level3.scale = scaleVector;
		level3.positionFromTopRight(0.54f, 0.048f);
		level3.alphaTo(0f, 0, Easing.Linear.easeOut);
		level3.disabled = true;

		level4 = UIButton.create(menuToolkit, "stuckGearUp.png","stuckGearUp.png",0,0);
		level4.onTouchUpInside += onLevel4Touched;
		level4.scale = scaleVector;
		level4.positionFromTopRight(0.66f, 0.048f);
		level4.alphaTo(0f, 0, Easing.Linear.easeOut);
		level4.disabled = true;

		level5 = UIButton.create(menuToolkit, "freeFlightUp.png","freeFlightUp.png",0,0);
		level5.onTouchUpInside += onLevel5Touched;
		level5.scale = scaleVector;
		level5.positionFromTopRight(0.78f, 0.048f);
		level5.alphaTo(0f, 0, Easing.Linear.easeOut);
		level5.disabled = true;
		
		menuButtonLevel = UIButton.create(menuToolkit, "menuDown.png","menuDown.png",0,0);
		menuButtonLevel.scale = scaleVector;
		menuButtonLevel.highlightedTouchOffsets = new UIEdgeOffsets(30);
		menuButtonLevel.positionFromBottomLeft(0.01f, 0.01f);
		menuButtonLevel.onTouchUpInside += onMenuLevelButtonTouched;
		menuButtonLevel.alphaTo(0f, 0, Easing.Linear.easeOut);
		menuButtonLevel.disabled = true;
		
		//stats titlebar
		statsTitle = UIButton.create(menuToolkit, "pilotStats.png","pilotStats.png",0,0);
		statsTitle.scale = scaleVector;
		statsTitle.positionFromTopRight(0.18f, 0.06f);
		statsTitle.disabled = true;
		statsTitle.alphaTo(0f, 0, Easing.Linear.easeOut);
		
		// Lifetime totals shown by OnGUI on the stats screen.
		totalLandings = PreviewLabs.PlayerPrefs.GetInt("TotalLandings");
		totalCrashes = PreviewLabs.PlayerPrefs.GetInt("TotalCrashes");
		totalFlightTime = PreviewLabs.PlayerPrefs.GetFloat("TotalTime");
		totalDamage = PreviewLabs.PlayerPrefs.GetFloat("TotalDamage");
		
		menuButtonStats = UIButton.create(menuToolkit, "menuDown.png","menuDown.png",0,0);
		menuButtonStats.scale = scaleVector;
		menuButtonStats.highlightedTouchOffsets = new UIEdgeOffsets(30);
		menuButtonStats.positionFromBottomRight(0.01f, 0.01f);
		menuButtonStats.onTouchUpInside += onMenuStatsButtonTouched;
		menuButtonStats.alphaTo(0f, 0, Easing.Linear.easeOut);
		menuButtonStats.disabled = true;
		
		// Moves the background 0.025 world units left each time Start runs.
		menuBG.transform.position -= new Vector3(0.025f,0,0);
		
		// These positions replace the ones given when the buttons were created, so these are the
		// values that take effect.
		playButton.positionFromTopRight(0.35f, 0.04f);
		statsButton.positionFromTopRight(0.51f, 0.04f);
		setupButton.positionFromTopRight(0.67f, 0.04f);
		moreGamesButton.positionFromTopRight(0.83f, 0.04f);
		
		levelTitle.positionFromTopRight(0.3f, 0.06f);
		level1.positionFromTopRight(0.37f, 0.048f);
		level2.positionFromTopRight(0.49f, 0.048f);
		level3.positionFromTopRight(0.61f, 0.048f);
		level4.positionFromTopRight(0.73f, 0.048f);
		level5.positionFromTopRight(0.85f, 0.048f);
		
		statsTitle.positionFromTopRight(0.3f, 0.06f);
		
		//alpha in start items
		fadeInMain();
	}
	
	/// <summary>
	/// Builds the three option toggles. It is called from Start and again from fadeInSetup after
	/// the old ones are destroyed, so the image order always matches the current prefs.
	/// </summary>
	void setupStateButtons()
	{
		string[] controlUps = {"tiltOnUp.png","touchOnUp.png"};
		string[] controlDowns = {"tiltOnUp.png","touchOnUp.png"};
		// Both arrays are edited in place before the button is created, so the reorder must happen
		// before create.
		setupStateStringArrays("Controls",controlUps,controlDowns);
		
		controlsButton = UIStateButton.create(menuToolkit, controlUps, controlDowns,0,0);
		controlsButton.scale = scaleVector;
		controlsButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		controlsButton.positionFromTopLeft(0.34f, 0.15f);
		controlsButton.onTouchUpInside += onControlsSwitch;
		controlsButton.alphaTo(0f, 0, Easing.Linear.easeOut);
		controlsButton.disabled = true;
		
		string[] musicUps = {"musicOnUp.png","musicOffUp.png"};
		string[] musicDowns = {"musicOnUp.png","musicOffUp.png"};
		setupStateStringArrays("Music",musicUps,musicDowns);
		
		musicButton = UIStateButton.create(menuToolkit, musicUps, musicDowns,0,0);
		musicButton.scale = scaleVector;
		musicButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		musicButton.positionFromTopLeft(0.46f, 0.15f);
		musicButton.onTouchUpInside += onMuteMusic;
		musicButton.alphaTo(0f, 0, Easing.Linear.easeOut);
		musicButton.disabled = true;
		
		string[] soundUps = {"soundOnUp.png","soundOffUp.png"};
		string[] soundDowns = {"soundOnUp.png","soundOffUp.png"};
		setupStateStringArrays("Sound",soundUps,soundDowns);
		
		soundButton = UIStateButton.create(menuToolkit, soundUps, soundDowns,0,0);
		soundButton.scale = scaleVector;
		soundButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		soundButton.positionFromTopLeft(0.58f, 0.15f);
		soundButton.onTouchUpInside += onMuteSound;
		soundButton.alphaTo(0f, 0, Easing.Linear.easeOut);
		soundButton.disabled = true;		
	}
	
	/// <summary>
	/// When the stored flag is true, both image arrays are reversed, so index 0 holds the second
	/// image, e.g. Controls true gives {"touchOnUp.png","tiltOnUp.png"}.
	/// </summary>
	void setupStateStringArrays( string key, string[] Ups, string[] Downs )
	{
		bool val = PreviewLabs.PlayerPrefs.GetBool(key);
		if(val)
		{
			flipStringArray(Ups);
			flipStringArray(Downs);
		}
	}
	
	/// <summary>
	/// Reverses the array in place; it reads from a copy because writing A[i] directly would
	/// overwrite entries not yet read. A middle item of an odd-length array stays put, and an empty
	/// array is left as is.
	/// </summary>
	void flipStringArray( string[] A )
	{
		string[] tmp = new string[A.Length];
		A.CopyTo(tmp,0);
		for(int i = 0;  i < A.Length; i++)
		{
			A[i] = tmp[tmp.Length-1-i];
		}
	}
	
	/// <summary>
	/// Disables the main controls first so they take no taps during the 0.3 s fade to transparent.
	/// </summary>
	public void fadeOutMain()
	{
		// When HideDefaultAd is set, the banner is never faded here or in the other screen methods
		// and stays as it was.
		if(!PreviewLabs.PlayerPrefs.GetBool("HideDefaultAd"))
		{
			fadeOutDefaultAdTrigger();
		}
		
		playButton.disabled = true;
		statsButton.disabled = true;
		setupButton.disabled = true;
		moreGamesButton.disabled = true;
		twitterButton.disabled = true;
		facebookButton.disabled = true;
		googleButton.disabled = true;
		
		statsButton.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		playButton.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		setupButton.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		moreGamesButton.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		facebookButton.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		twitterButton.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		googleButton.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
	}
	
	/// <summary>
	/// Re-enables and fades in the main controls over 0.3 s; it is reached from Start and from
	/// mainMenu after a 0.31 s wait.
	/// </summary>
	public void fadeInMain()
	{
		if(!PreviewLabs.PlayerPrefs.GetBool("HideDefaultAd"))
		{
			fadeInDefaultAdTrigger();
		}
		
		playButton.disabled = false;
		statsButton.disabled = false;
		setupButton.disabled = false;
		moreGamesButton.disabled = false;
		twitterButton.disabled = false;
		facebookButton.disabled = false;
		googleButton.disabled = false;
		
		statsButton.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		playButton.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		setupButton.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		moreGamesButton.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		facebookButton.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		twitterButton.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		googleButton.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
	}
	
	/// <summary>
	/// The state buttons fade out but stay enabled until DelaySetupDisable runs after the 0.3 s
	/// fade.
	/// </summary>
	public void fadeOutSetup()
	{
		if(!PreviewLabs.PlayerPrefs.GetBool("HideDefaultAd"))
		{
			fadeOutDefaultAdTrigger();
		}
		
		obrazoButton.disabled = true;
		unityButton.disabled = true;
		veldazoButton.disabled = true;
		menuButtonSetup.disabled = true;
		adsButton.disabled = true;
		sliderTitle.disabled = true;
		sensSlider.disabled = true;
		
		setupTitle.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		controlsButton.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		musicButton.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		soundButton.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		credits.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		obrazoButton.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		thanks.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		unityButton.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		veldazoButton.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		adsButton.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		menuButtonSetup.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		sliderTitle.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		sensSlider.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		
		// The coroutine also brings back the background and title, so they reappear only once the
		// setup items have faded.
		StartCoroutine(DelaySetupDisable());
	}
	
	IEnumerator DelaySetupDisable()
	{
		yield return new WaitForSeconds(0.3f);
		controlsButton.disabled = true;
		musicButton.disabled = true;
		soundButton.disabled = true;
		
		// Restores the background that fadeInSetup deactivated.
		menuBG.SetActive(true);
		
		title.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
	}
	
	public void fadeInSetup()
	{
		// Old toggles are destroyed and rebuilt so their images reflect prefs changed since Start,
		// including Music and Sound toggled elsewhere.
		controlsButton.destroy();
		musicButton.destroy();
		soundButton.destroy();
		setupStateButtons();
		
		if(!PreviewLabs.PlayerPrefs.GetBool("HideDefaultAd"))
		{
			fadeInDefaultAdTrigger();
		}
		
		controlsButton.disabled = false;
		musicButton.disabled = false;
		soundButton.disabled = false;
		obrazoButton.disabled = false;
		unityButton.disabled = false;
		veldazoButton.disabled = false;
		menuButtonSetup.disabled = false;
		adsButton.disabled = false;
		sliderTitle.disabled = false;
		sensSlider.disabled = false;
		
		// The setup screen is shown without the main background, and the title is hidden in 0.01
		// s.
		menuBG.SetActive(false);
		
		title.alphaFromTo(0.01f, 1f, 0f, Easing.Linear.easeOut);
		
		setupTitle.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		controlsButton.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		musicButton.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		soundButton.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		credits.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		obrazoButton.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		thanks.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		unityButton.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		veldazoButton.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		adsButton.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		menuButtonSetup.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		sliderTitle.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		sensSlider.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
	}
	
	/// <summary>
	/// Same pattern as fadeOutMain for the level list and its menu button.
	/// </summary>
	public void fadeOutLevel()
	{
		if(!PreviewLabs.PlayerPrefs.GetBool("HideDefaultAd"))
		{
			fadeOutDefaultAdTrigger();
		}
		
		level1.disabled = true;
		level2.disabled = true;
		level3.disabled = true;
		level4.disabled = true;
		level5.disabled = true;
		menuButtonLevel.disabled = true;
		
		levelTitle.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		level1.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		level2.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		level3.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		level4.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		level5.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		menuButtonLevel.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
	}
	
	public void fadeInLevel()
	{
		if(!PreviewLabs.PlayerPrefs.GetBool("HideDefaultAd"))
		{
			fadeInDefaultAdTrigger();
		}
		
		level1.disabled = false;
		level2.disabled = false;
		level3.disabled = false;
		level4.disabled = false;
		level5.disabled = false;
		menuButtonLevel.disabled = false;
		
		levelTitle.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		level1.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		level2.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		level3.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		level4.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		level5.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		menuButtonLevel.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
	}
	
	public void fadeOutStats()
	{
		// Cleared before anything else so the OnGUI text vanishes at once rather than fading with
		// the sprites.
		showStatsGUI = false;
		if(!PreviewLabs.PlayerPrefs.GetBool("HideDefaultAd"))
		{
			fadeOutDefaultAdTrigger();
		}
		
		// The stats screen shares adsButton with the setup screen, so it is enabled and faded here
		// too.
		menuButtonStats.disabled = true;
		adsButton.disabled = true;
		
		statsTitle.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		adsButton.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
		menuButtonStats.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
	}
	
	public void fadeInStats()
	{
		if(!PreviewLabs.PlayerPrefs.GetBool("HideDefaultAd"))
		{
			fadeInDefaultAdTrigger();
		}
		
		menuButtonStats.disabled = false;
		adsButton.disabled = false;

		statsTitle.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		adsButton.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		menuButtonStats.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
		
		// Set last, so the text appears once the stats sprites start fading in.
		showStatsGUI = true;
	}
	
	/// <summary>
	/// Banner fades over 0.1 s; disabling it stops taps while it is hidden.
	/// </summary>
	public void fadeOutDefaultAdTrigger()
	{
		defaultAd.disabled = true;
		defaultAd.alphaTo(0.1f, 0f, Easing.Linear.easeOut);
	}
	
	public void fadeInDefaultAdTrigger()
	{
		defaultAd.disabled = false;
		defaultAd.alphaTo(0.1f, 1f, Easing.Linear.easeIn);
	}
	
	/// <summary>
	/// Same effect as fadeInDefaultAdTrigger; hideDefaultAdTrigger below likewise matches
	/// fadeOutDefaultAdTrigger.
	/// </summary>
	public void showDefaultAdTrigger()
	{
		defaultAd.disabled = false;
		defaultAd.alphaTo(0.1f, 1f, Easing.Linear.easeIn);
	}
	
	public void hideDefaultAdTrigger()
	{
		defaultAd.disabled = true;
		defaultAd.alphaTo(0.1f, 0f, Easing.Linear.easeOut);
	}

	/// <summary>
	/// Main to level select: fade out main now, fade in the level list after 0.31 s.
	/// </summary>
	void onLevelButtonTouched (UIButton sender )
	{
		// Every handler returns early while a Chartboost impression is on screen, so taps that
		// land under the ad do nothing.
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		audio.Play();
		fadeOutMain();
		StartCoroutine(levelMenu());
	}
	
	void onSetupButtonTouched (UIButton sender )
	{
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		audio.Play();
		fadeOutMain();
		StartCoroutine(setupMenu());
	}
	
	void onStatsButtonTouched (UIButton sender )
	{
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		audio.Play();
		fadeOutMain();
		StartCoroutine(statsMenu());
	}
	
	void onMenuSetupButtonTouched (UIButton sender )
	{
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		audio.Play();
		fadeOutSetup();
		StartCoroutine(mainMenu());
	}
	
	void onMenuLevelButtonTouched (UIButton sender )
	{
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		audio.Play();
		fadeOutLevel();
		StartCoroutine(mainMenu());
	}
	
	void onMenuStatsButtonTouched (UIButton sender )
	{
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		audio.Play();
		fadeOutStats();
		StartCoroutine(mainMenu());
	}
	
	/// <summary>
	/// 0.31 s is just longer than the 0.3 s fade-out, so the next screen appears only after the old
	/// one is transparent.
	/// </summary>
	IEnumerator levelMenu()
	{
		yield return new WaitForSeconds(0.31f);
		
		fadeInLevel();
	}
	
	IEnumerator setupMenu()
	{
		yield return new WaitForSeconds(0.31f);
		
		fadeInSetup();
	}
	
	IEnumerator statsMenu()
	{
		yield return new WaitForSeconds(0.31f);
		
		fadeInStats();
	}
	
	/// <summary>
	/// Shared by the three back buttons to return to the main screen.
	/// </summary>
	IEnumerator mainMenu()
	{
		yield return new WaitForSeconds(0.31f);
		
		fadeInMain();
	}
	
	void onFacebookTouched (UIButton sender )
	{
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		// Logs a design event before opening the external page.
		GA.API.Design.NewEvent("Social:Facebook");
		
		audio.Play();
		Application.OpenURL("https://www.facebook.com/ExampleStudio");
	}
	
	void onGooglePlusTouched (UIButton sender )
	{
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		GA.API.Design.NewEvent("Social:Google");

		audio.Play();
		Application.OpenURL("https://plus.google.com/b/000000000000000000000/000000000000000000000");
	}
	
	void onTwitterTouched (UIButton sender )
	{
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		GA.API.Design.NewEvent("Social:Twitter");

		audio.Play();
		Application.OpenURL("https://twitter.com/ExampleStudio");
	}
	
	/// <summary>
	/// Reached by tapping the banner sprite.
	/// </summary>
	void onRemoveAdsTouched (UIButton sender )
	{
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		audio.Play();
		Application.OpenURL("http://studio.example/");
	}

	void onUnityTouched (UIButton sender )
	{
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		audio.Play();
		Application.OpenURL("http://unity3d.com/");
	}
	
		void onVeldazoTouched (UIButton sender )
	{
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		audio.Play();
		Application.OpenURL("http://composer.example/");
	}
	
	void onOBRAZOTouched (UIButton sender )
	{
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		audio.Play();
		Application.OpenURL("http://studio.example/");
	}
	
	/// <summary>
	/// Flips the stored Controls flag and flushes it; the button's image changes on its own, and
	/// the image order is only rebuilt on the next visit to setup.
	/// </summary>
	void onControlsSwitch(UIButton sender)
	{
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		audio.Play();
		
		bool val = PreviewLabs.PlayerPrefs.GetBool("Controls");
		if(!val)
		{
			PreviewLabs.PlayerPrefs.SetBool("Controls",true);
		}else{
			PreviewLabs.PlayerPrefs.SetBool("Controls",false);
		}
		PreviewLabs.PlayerPrefs.Flush();
	}
	
	void onMuteMusic(UIButton sender)
	{
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		audio.Play();
		// Finds the object tagged MainCamera and asks it to run toggleMusic by name; the music
		// state is owned there, not here.
		GameObject.FindGameObjectWithTag("MainCamera").SendMessage("toggleMusic");
	}

	void onMuteSound(UIButton sender)
	{
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		audio.Play();
		GameObject.FindGameObjectWithTag("MainCamera").SendMessage("toggleSound");
	}

	/// <summary>
	/// Picks the first level: it locks all level buttons and the back button so nothing else can be
	/// tapped while the scene loads, logs the choice, maybe shows a pop-up ad, stores LoadLevel = 2
	/// and starts loading LoadScene.
	/// </summary>
	void onLevel1Touched (UIButton sender )
	{
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		level1.disabled = true;
		level2.disabled = true;
		level3.disabled = true;
		level4.disabled = true;
		level5.disabled = true;
		menuButtonLevel.disabled = true;
		audio.Play();
		GA.API.Design.NewEvent("LevelSelect:Trainer");
		
		// The first pick in a run only clears the static flag. Later picks show the pop-up only
		// once the stored time has passed.
		if(showAdOnStartUp)
		{
			showAdOnStartUp = false;
		}else if(PreviewLabs.PlayerPrefs.GetFloat("PopUpShowAt") <= Time.time)
		{
			// After a pop-up, the next one is allowed 180 s later, e.g. a pick at Time.time 100
			// stores 280, so a pick at 200 skips the ad and one at 300 shows it.
			FindObjectOfType<GoogleAdsOBRAZO>().ShowPopUp();
			PreviewLabs.PlayerPrefs.SetFloat("PopUpShowAt",Time.time + 180);
			PreviewLabs.PlayerPrefs.Flush();
		}
		
		// Levels 1 to 5 store LoadLevel values 2 to 6.
		PreviewLabs.PlayerPrefs.SetInt("LoadLevel",2);

		Application.LoadLevelAsync ("LoadScene");
	}
	
	/// <summary>
	/// Same flow as onLevel1Touched, storing LoadLevel 3.
	/// </summary>
	void onLevel2Touched (UIButton sender )
	{
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		level1.disabled = true;
		level2.disabled = true;
		level3.disabled = true;
		level4.disabled = true;
		level5.disabled = true;
		menuButtonLevel.disabled = true;
		
		audio.Play();
		GA.API.Design.NewEvent("LevelSelect:Airline");
		
		if(showAdOnStartUp)
		{
			showAdOnStartUp = false;
		}else if(PreviewLabs.PlayerPrefs.GetFloat("PopUpShowAt") <= Time.time)
		{
			FindObjectOfType<GoogleAdsOBRAZO>().ShowPopUp();
			PreviewLabs.PlayerPrefs.SetFloat("PopUpShowAt",Time.time + 180);
			PreviewLabs.PlayerPrefs.Flush();
		}
		
		PreviewLabs.PlayerPrefs.SetInt("LoadLevel",3);

		Application.LoadLevelAsync ("LoadScene");
	}
	
	/// <summary>
	/// Same flow, storing LoadLevel 4.
	/// </summary>
	void onLevel3Touched (UIButton sender )
	{
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		level1.disabled = true;
		level2.disabled = true;
		level3.disabled = true;
		level4.disabled = true;
		level5.disabled = true;
		menuButtonLevel.disabled = true;
		audio.Play();
		GA.API.Design.NewEvent("LevelSelect:Seaplane");
		
		if(showAdOnStartUp)
		{
			showAdOnStartUp = false;
		}else if(PreviewLabs.PlayerPrefs.GetFloat("PopUpShowAt") <= Time.time)
		{
			FindObjectOfType<GoogleAdsOBRAZO>().ShowPopUp();
			PreviewLabs.PlayerPrefs.SetFloat("PopUpShowAt",Time.time + 180);
			PreviewLabs.PlayerPrefs.Flush();
		}

		PreviewLabs.PlayerPrefs.SetInt("LoadLevel",4);

		Application.LoadLevelAsync ("LoadScene");
	}
	
	/// <summary>
	/// Same flow, storing LoadLevel 5.
	/// </summary>
	void onLevel4Touched (UIButton sender )
	{
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		level1.disabled = true;
		level2.disabled = true;
		level3.disabled = true;
		level4.disabled = true;
		level5.disabled = true;
		menuButtonLevel.disabled = true;
		audio.Play();
		GA.API.Design.NewEvent("LevelSelect:Twinprop");
		
		if(showAdOnStartUp)
		{
			showAdOnStartUp = false;
		}else if(PreviewLabs.PlayerPrefs.GetFloat("PopUpShowAt") <= Time.time)
		{
			FindObjectOfType<GoogleAdsOBRAZO>().ShowPopUp();
			PreviewLabs.PlayerPrefs.SetFloat("PopUpShowAt",Time.time + 180);
			PreviewLabs.PlayerPrefs.Flush();
		}
		
		PreviewLabs.PlayerPrefs.SetInt("LoadLevel",5);

		Application.LoadLevelAsync ("LoadScene");
	}
	
	/// <summary>
	/// Same flow, storing LoadLevel 6.
	/// </summary>
	void onLevel5Touched (UIButton sender )
	{
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		level1.disabled = true;
		level2.disabled = true;
		level3.disabled = true;
		level4.disabled = true;
		level5.disabled = true;
		menuButtonLevel.disabled = true;
		audio.Play();
		GA.API.Design.NewEvent("LevelSelect:FreeFlight");
		
		if(showAdOnStartUp)
		{
			showAdOnStartUp = false;
		}else if(PreviewLabs.PlayerPrefs.GetFloat("PopUpShowAt") <= Time.time)
		{
			FindObjectOfType<GoogleAdsOBRAZO>().ShowPopUp();
			PreviewLabs.PlayerPrefs.SetFloat("PopUpShowAt",Time.time + 180);
			PreviewLabs.PlayerPrefs.Flush();
		}
		
		PreviewLabs.PlayerPrefs.SetInt("LoadLevel",6);

		Application.LoadLevelAsync ("LoadScene");
	}

	/// <summary>
	/// Shows the more-apps view, then asks for it to be cached again for the next tap.
	/// </summary>
	void onMoreAppsTouched (UIButton sender )
	{
		if(Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

		audio.Play();
		FindObjectOfType<ChartBoostOBRAZO>().ShowMoreApps();
		FindObjectOfType<ChartBoostOBRAZO>().CacheMoreApps();
	}
	
	/// <summary>
	/// Only updates the in-memory value; OnDisable persists it.
	/// </summary>
	void UpdateSensitivity(float val)
	{
		sliderSensitivity = val;
	}
	
	/// <summary>
	/// Persists the slider value when the component is disabled, including when the scene unloads
	/// for a level load, and flushes it to storage.
	/// </summary>
	void OnDisable()
	{
		PreviewLabs.PlayerPrefs.SetFloat("TiltSensitivity", sliderSensitivity);
		PreviewLabs.PlayerPrefs.Flush();
	}
}
