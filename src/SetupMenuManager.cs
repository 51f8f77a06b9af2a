/*
 * Builds and drives the setup screen with UIToolkit buttons that sit under a parent object kept
 * inactive until shown. Start creates every button. fadeInSetupTrigger rebuilds the three toggle
 * buttons from stored bools, enables every button and fades them in, and fadeOutTrigger reverses
 * this. The Controls, Music and Sound preference keys set each toggle's image order, and
 * HideDefaultAd decides whether the ad banner fades along with the screen. Leaving through the
 * menu button fades the screen out, waits just past the 0.3 second fade, and then hands control to
 * MainMenuManager on the same GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class SetupMenuManager : MonoBehaviour
{
	//Setup
	public UIToolkit setupToolkit;
	/// <summary>
	/// Kept inactive except between fadeInSetupTrigger and the end of mainMenu.
	/// </summary>
	public GameObject SetupUIParent;
	
	//Buttons
	UIButton defaultAd;
	UIButton title, credits, obrazoButton, thanks;
	
	UIButton unityButton, primeButton, matthewButton;
	UIButton adsButton, menuButton;
	
	UIStateButton soundButton, musicButton, controlsButton;
	
	//Values
	private UITextInstance _state, _touched;
	private int _count;
	/// <summary>
	/// Set in Start before any button is built; setupStateButtons copies it, so it must be ready
	/// first.
	/// </summary>
	Vector3 scaleVector;
	
	
	// Use this for initialization
	void Start ()
	{
		//Deactivate Setup on Start
		SetupUIParent.SetActive(false);
		
		//ScaleVector
		scaleVector					= new Vector3(1,1,1);
		// Screens narrower than 2048 scale against 1280, wider ones against 2560; for example 960
		// gives 0.75 and 2048 gives 0.8.
		if(Screen.width < 2048)
			scaleVector				= new Vector3(Screen.width/1280f,Screen.width/1280f,1);
		
		else
			scaleVector				= new Vector3(Screen.width/2560f,Screen.width/2560f,1);
		
		//defaultAd
		defaultAd			= UIButton.create(setupToolkit, "defaultAd.png", "defaultAd.png", 0, 0 );
		// The ad image is scaled to 1.256 times the shared scale and pinned at the very top.
		defaultAd.scale		= scaleVector*1.256f;
		defaultAd.positionFromTop(-0.001f, 0);
		// Made transparent almost at once; it also stays disabled until a fade-in or show trigger
		// enables it.
		defaultAd.alphaFromTo(0.001f,0,0 , Easing.Linear.easeOut).chain();
		defaultAd.onTouchUpInside += onRemoveAdsTouched;
		defaultAd.disabled	= true;
		
		//Title
		title				= UIButton.create(setupToolkit, "title.png", "title.png", 0, 0 );
		title.scale			= scaleVector;
		title.positionFromTop(0.15f, 0);
		// Drawn as a disabled button so it ignores touches.
		title.disabled		= true;

		//StateButtons
		setupStateButtons();
		
		
		//credits
		credits				= UIButton.create(setupToolkit, "credits.png", "credits.png", 0, 0 );
		credits.scale		= scaleVector;
		credits.positionFromTopRight(0.35f, 0.07f);
		
		//OBRAZO
		obrazoButton			= UIButton.create(setupToolkit, "obrazo.png", "obrazo.png", 0, 0 );
		obrazoButton.scale		= scaleVector;
		// Widens the touch area while highlighted by 10 on each edge; most other buttons use 30.
		obrazoButton.highlightedTouchOffsets = new UIEdgeOffsets(10);
		obrazoButton.positionFromTopRight(0.47f, 0.165f);
		obrazoButton.onTouchUpInside +=  onOBRAZOTouched;
		
		//Thanks
		thanks				= UIButton.create(setupToolkit, "thanks.png", "thanks.png", 0, 0 );
		thanks.scale		= scaleVector;
		thanks.highlightedTouchOffsets = new UIEdgeOffsets(30);
		thanks.positionFromTopRight(0.57f, 0.03f);
		
		//Unity
		unityButton			= UIButton.create(setupToolkit, "unity.png", "unity.png", 0, 0 );
		unityButton.scale		= scaleVector;
		unityButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		unityButton.positionFromTopRight(0.64f, 0.27f);
		unityButton.onTouchUpInside +=  onUnityTouched;

		//Prime31
		primeButton			= UIButton.create(setupToolkit, "prime.png", "prime.png", 0, 0 );
		primeButton.scale		= scaleVector;
		primeButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		primeButton.positionFromTopRight(0.66f, 0.07f);
		primeButton.onTouchUpInside +=  onPrimeTouched;

		//Music credit
		matthewButton			= UIButton.create(setupToolkit, "musicBy.png", "musicBy.png", 0, 0 );
		matthewButton.scale		= scaleVector;
		matthewButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		matthewButton.positionFromTopRight(0.79f, 0.27f);
		matthewButton.onTouchUpInside +=  onMatthewTouched;

		//AdsButton
		adsButton			= UIButton.create(setupToolkit, "removeAdsUp.png", "removeAdsDown.png", 0, 0 );
		adsButton.scale		= scaleVector;
		adsButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		adsButton.positionFromBottomLeft(0.01f, 0.01f);
		// Tapping this button shows and caches the more-apps page through onMoreAppsTouched.
		adsButton.onTouchUpInside +=  onMoreAppsTouched;
		
		//MenuButton
		menuButton			= UIButton.create(setupToolkit, "menuUp.png", "menuDown.png", 0, 0 );
		menuButton.scale		= scaleVector;
		menuButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		menuButton.positionFromBottomRight(0.01f, 0.01f);
		menuButton.onTouchUpInside +=  onMenuButtonTouched;
	}
	
	/// <summary>
	/// Creates the three toggle buttons from pairs of image arrays whose order is first set by the
	/// stored preference. Each starts transparent and disabled, so only fadeInSetupTrigger reveals
	/// it. This runs from Start and again on every fadeInSetupTrigger, after the old toggles are
	/// destroyed.
	/// </summary>
	void setupStateButtons() {
		//Setup Controls
		const string controlsKey		= "Controls";
		// Both pressed images are the same, so a press looks alike in either state.
		string[] controlsDownStates		= {"controlsOnDown.png", "controlsOnDown.png"};
		string[] controlsUpStates		= {"tiltOnUp.png", "touchOnUp.png"};
		// The arrays are reordered in place before create, so the button is built with the order
		// that matches the saved setting.
		setupStateStringArrays(controlsKey, controlsUpStates, controlsDownStates);
		controlsButton						= UIStateButton.create( setupToolkit, controlsUpStates, controlsDownStates, 0, 0 );
		controlsButton.scale				= scaleVector;
		controlsButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		controlsButton.positionFromTopLeft(0.4f , 0.15f);
		controlsButton.onTouchUpInside +=  onControlsSwitch;
		controlsButton.alphaTo(0,0 	, Easing.Linear.easeOut);
		controlsButton.disabled			= true;
		
		//Setup Music
		const string musicKey			= "Music";
		string[] musicDownStates		= {"musicOnDown.png", "musicOffDown.png"};
		string[] musicUpStates			= {"musicOnUp.png", "musicOffUp.png"};
		setupStateStringArrays(musicKey, musicUpStates, musicDownStates);
		musicButton						= UIStateButton.create( setupToolkit, musicUpStates, musicDownStates, 0, 0 );
		musicButton.scale				= scaleVector;
		musicButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		musicButton.positionFromTopLeft(0.52f , 0.15f);
		musicButton.onTouchUpInside +=  onMuteMusic;
		musicButton.alphaTo(0,0 	, Easing.Linear.easeOut);
		musicButton.disabled			= true;
		
		//Setup Sound
		const string soundKey			= "Sound";
		string[] soundDownStates		= {"soundOnDown.png", "soundOffDown.png"};
		string[] soundUpStates			= {"soundOnUp.png", "soundOffUp.png"};
		setupStateStringArrays(soundKey, soundUpStates, soundDownStates);
		soundButton						= UIStateButton.create( setupToolkit, soundUpStates, soundDownStates, 0, 0 );
		soundButton.scale				= scaleVector;
		soundButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		soundButton.positionFromTopLeft(0.64f , 0.15f);
		soundButton.onTouchUpInside +=  onMuteSound;
		soundButton.alphaTo(0,0 	, Easing.Linear.easeOut);
		soundButton.disabled			= true;
	}
	
	/// <summary>
	/// When the stored bool is true, both arrays are reversed in place, so the second image moves
	/// into the first slot; with Music true, the up images become musicOffUp then musicOnUp.
	/// </summary>
	void setupStateStringArrays(string key, string[] Ups, string[] Downs) {
		bool state = PlayerPrefs.GetBool(key);
		
		if(state == true) {
			flipStringArray(Ups);
			flipStringArray(Downs);
		}
	}
	
	//FlipsArray
	void flipStringArray(string[] A) {
		// Copies first because writing A from its own far end would overwrite entries not yet
		// read; {x, y} becomes {y, x}.
		string[] temp = new string[A.Length];
		A.CopyTo(temp, 0);
		
		for(int i = 0; i < A.Length; i++)
			A[i] = temp[temp.Length-1-i];
	}
	
	/// <summary>
	/// Link and menu buttons stop taking touches at once, while the toggles stay enabled until
	/// fadeOutUI finishes. The ad fades only when HideDefaultAd is not set.
	/// </summary>
	public void fadeOutTrigger() {
		if( !PlayerPrefs.GetBool("HideDefaultAd") )
			fadeOutDefaultAdTrigger();
		
		//Buttons disable
		obrazoButton.disabled	= true;
		unityButton.disabled	= true;
		primeButton.disabled	= true;
		matthewButton.disabled= true;
		menuButton.disabled	= true;
		adsButton.disabled 	= true;

		StartCoroutine(fadeOutUI());
	}
	
	/// <summary>
	/// The toggles are destroyed and rebuilt so that a preference changed elsewhere picks the right
	/// image order, since setupStateButtons reads the preferences only while building.
	/// </summary>
	public void fadeInSetupTrigger() {
		//New Key results from Main
		controlsButton.destroy();
		musicButton.destroy();
		soundButton.destroy();
		setupStateButtons();
		// The parent is activated before the rebuilt toggles are enabled and faded in.
		SetupUIParent.SetActive(true);
		
		if( !PlayerPrefs.GetBool("HideDefaultAd") )
			fadeInDefaultAdTrigger();
		
		//Enable Buttons
		controlsButton.disabled	= false;
		musicButton.disabled 	= false;
		soundButton.disabled	= false;
		obrazoButton.disabled	= false;
		unityButton.disabled	= false;
		primeButton.disabled	= false;
		matthewButton.disabled	= false;
		menuButton.disabled		= false;
		adsButton.disabled 		= false;
		
		StartCoroutine(fadeInUI());
	}
	
	/// <summary>
	/// The fade-out and hide triggers do the same work, as do the fade-in and show triggers: each
	/// sets whether the ad takes touches and starts a 0.001 second alpha change.
	/// </summary>
	public void fadeOutDefaultAdTrigger() {
		defaultAd.disabled = true;
		StartCoroutine(fadeOutDefaultAd());
	}
	
	public void fadeInDefaultAdTrigger() {
		defaultAd.disabled = false;
		StartCoroutine(fadeInDefaultAd());
	}
	
	public void showDefaultAdTrigger() {
		defaultAd.disabled = false;
		StartCoroutine(fadeInDefaultAd());
	}
	
	public void hideDefaultAdTrigger() {
		defaultAd.disabled = true;
		StartCoroutine(fadeOutDefaultAd());
	}
	
	/// <summary>
	/// All twelve fades last 0.3 seconds, so waiting on the menu button's animation waits for the
	/// whole set. Only then are the toggles disabled.
	/// </summary>
	IEnumerator fadeOutUI() {
		//Setup fade
		title.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeOut);
		controlsButton.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeOut);
		musicButton.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeOut);
		soundButton.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeOut);
		credits.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeOut);
		obrazoButton.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeOut);
		thanks.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeOut);
		unityButton.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeOut);
		primeButton.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeOut);
		matthewButton.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeOut);
		adsButton.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeOut);
		UIAnimation aniMenu 			= menuButton.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeOut);
		
		//Wait for End
		yield return aniMenu.chain();
		
		//Disable Buttons
		controlsButton.disabled	= true;
		musicButton.disabled 	= true;
		soundButton.disabled	= true;
	}
	
	/// <summary>
	/// Mirrors fadeOutUI, going from alpha 0 to 1; nothing runs after the wait.
	/// </summary>
	IEnumerator fadeInUI() {
		//Setup fade
		title.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);
		controlsButton.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);
		musicButton.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);
		soundButton.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);
		credits.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);
		obrazoButton.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);
		thanks.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);
		unityButton.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);
		primeButton.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);
		matthewButton.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);
		adsButton.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);
		UIAnimation aniMenu 			= menuButton.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);

		//Wait for End
		yield return aniMenu.chain();
	}
	
	/// <summary>
	/// At 0.001 seconds, the ad changes almost at once.
	/// </summary>
	IEnumerator fadeOutDefaultAd() {
		UIAnimation animDefaultAd 		= defaultAd.alphaTo(0.001f , 0, Easing.Linear.easeOut);
		yield return animDefaultAd.chain();
	}
	
	IEnumerator fadeInDefaultAd() {
		UIAnimation animDefaultAd 		= defaultAd.alphaTo(0.001f , 1, Easing.Linear.easeIn);
		yield return animDefaultAd.chain();
	}
	
	//Button
	void onMenuButtonTouched( UIButton sender ) {
		// Each handler first plays this object's AudioSource as tap feedback.
		audio.Play();
		
		fadeOutTrigger();
		// mainMenu runs alongside the fade that fadeOutTrigger started.
		StartCoroutine(mainMenu());
	}
	
	IEnumerator mainMenu() {
		// 0.31 seconds is just past the 0.3 second fade, so the parent turns off only after the
		// buttons are invisible.
		yield return new WaitForSeconds(0.31f);
		SetupUIParent.SetActive(false);
		// Looks up MainMenuManager by name on this same GameObject; if that component is absent,
		// GetComponent returns null and the call throws.
		GetComponent("MainMenuManager").SendMessage("fadeInMain");
	}
	
	void onUnityTouched( UIButton sender ) {
		audio.Play();
		
		Application.OpenURL("http://unity3d.com/");
	}
	
	void onPrimeTouched( UIButton sender ) {
		audio.Play();
		
		Application.OpenURL("http://prime31.com/");
	}
	
	void onMatthewTouched( UIButton sender ) {
		audio.Play();
		
		Application.OpenURL("http://www.composer.example/");
	}
	
	void onOBRAZOTouched( UIButton sender ) {
		audio.Play();
		
		// This handler and onRemoveAdsTouched open the same store search.
		Application.OpenURL("market://search?q=OBRAZO Source");
	}
	
	void onRemoveAdsTouched( UIButton sender ) {
		audio.Play();
		
		Application.OpenURL("market://search?q=OBRAZO Source");
	}
	
	void onControlsSwitch( UIButton sender ) {
		audio.Play();
		
		//Switch Controls
		bool state							= PlayerPrefs.GetBool("Controls");
		
		// Flips the stored Controls bool; setupStateStringArrays reads it the next time the
		// toggles are rebuilt.
		if(state == false) {
			PlayerPrefs.SetBool("Controls", true);
		}else {
			PlayerPrefs.SetBool("Controls", false);
		}
		
		// Flush saves the new value now instead of leaving it buffered.
		PlayerPrefs.Flush();
	}
	
	void onMuteMusic( UIButton sender ) {
		audio.Play();
		
		//Mute
		GameObject.FindGameObjectWithTag("MainCamera").SendMessage("toggleMusic");
	}
	
	/// <summary>
	/// Like onMuteMusic, this leaves the toggling to the object tagged MainCamera; if no object has
	/// that tag, the lookup returns null and the call throws.
	/// </summary>
	void onMuteSound( UIButton sender ) {
		audio.Play();
		
		//Mute
		GameObject.FindGameObjectWithTag("MainCamera").SendMessage("toggleSound");
	}
	
	void onMoreAppsTouched( UIButton sender ) {
		audio.Play();
		
		// Shows the more-apps page and then caches it for the next tap; both lookups need a
		// ChartBoostOBRAZO in the scene.
		FindObjectOfType<ChartBoostOBRAZO>().ShowMoreApps();
		FindObjectOfType<ChartBoostOBRAZO>().CacheMoreApps();
	}
}
