/*
 * Builds the level-select screen from UIToolkit buttons in Start, then fades the screen in or out
 * on request and turns a touch into a scene load. Locked or unlocked art and handlers for levels 2
 * to 5 are chosen from PreviewLabs PlayerPrefs booleans. The fade triggers set the shared button
 * fields' disabled flags before starting 0.3-second alpha coroutines. The menu path waits for that
 * fade, then hides SetupUIParent and messages MainMenuManager. Level handlers store a scene index
 * under LoadLevel and load LoadScene, which reads it back.
 */
using UnityEngine;
using System.Collections;

public class LevelSelectManager : MonoBehaviour
{
    // UIToolKit vars
    public UIToolkit setupToolkit;
    UITextInstance _state = null;
    UITextInstance _touched = null;    
    int _count = 0;
    
    public GameObject SetupUIParent;
    
    //Toolkit buttons
    UIButton defaultAd;
    UIButton title, levelTitle;
    UIButton level1;
    UIButton level2;
    UIButton level3;
    UIButton level4;
    UIButton level5;
    UIButton menuButton;
    
    void Start()
    {
        // Hidden until fadeInLevelTrigger reactivates it; the buttons are still built below so the
        // later triggers find every field set.
        SetupUIParent.SetActive(false);
        
        //Set scale to match screen
        Vector3 scale = new Vector3(1,1,1);
        
        // Scales art against a 1280-wide reference below 2048 pixels and a 2560-wide one at or
        // above: a 1920 screen gives 1.5, a 2560 screen gives 1.0, and a 2047 screen about 1.6
        // against 0.8 at 2048.
        if(Screen.width < 2048) scale = new Vector3(Screen.width/1280.0f, Screen.width/1280.0f, 1.0f);
        else scale = new Vector3(Screen.width/2560.0f, Screen.width/2560.0f, 1.0f);
        
        //Add default ad button
        defaultAd = UIButton.create(setupToolkit, "defaultAd.png", "defaultAd.png", 0, 0);
        // The ad art is drawn 1.256 times larger than the scale the other buttons use.
        defaultAd.scale = scale*1.256f;
        
        //Move based on screensize
        defaultAd.positionFromTop(-0.001f, 0.000f);
        
        // A 0.001-second fade from 0 to 0 leaves the ad invisible from the start; fadeInDefaultAd
        // brings it back.
        defaultAd.alphaFromTo(0.001f, 0, 0, Easing.Linear.easeOut)
        .chain();
        
        //Add button events
        defaultAd.onTouchUpInside += onRemoveAdsTouched;
        
        // Starts untouchable to match its zero alpha; fadeInDefaultAdTrigger and
        // showDefaultAdTrigger re-enable it.
        defaultAd.disabled = true;
        
        //Title
        title = UIButton.create(setupToolkit, "GameTitle.png", "GameTitle.png", 0, 0);
        title.scale = scale;
        title.positionFromTopLeft(0.145f,0.085f);
        title.disabled = true;
        
        levelTitle = UIButton.create(setupToolkit, "levelSelect.png", "levelSelect.png", 0, 0);
        levelTitle.scale = scale;
        levelTitle.positionFromTopRight(0.21f,0.06f);
        levelTitle.disabled = true;
        //Add level 1 screen button
        level1 = UIButton.create(setupToolkit, "basicLandingUp.png", "basicLandingDown.png", 0, 0);
        level1.scale = scale;
        // Level buttons share a right offset of 0.048 and step down by 0.13 of the screen: 0.30,
        // 0.43, 0.56, 0.69, 0.82.
        level1.positionFromTopRight(0.30f,0.048f);
        
        //Add button events
        level1.onTouchUpInside += onLevel1Touched;
        
        //level 2
        if(PreviewLabs.PlayerPrefs.GetBool("Level2Unlocked"))
        {
            level2 = UIButton.create(setupToolkit, "stormyNightUp.png", "stormyNightDown.png", 0, 0);
            
            //Add button events
            level2.onTouchUpInside += onLevel2Touched;
        }
        else
        {
            // Locked levels use the same image for up and down and get no touch handler, so
            // touching them loads nothing; levels 3 to 5 repeat this pattern with their own unlock
            // keys.
            level2 = UIButton.create(setupToolkit, "stormyNightLocked.png", "stormyNightLocked.png", 0, 0);
            level2.disabled = true;
        }
        level2.scale = scale;
        level2.positionFromTopRight(0.43f,0.048f);
        
        //level 3
        if(PreviewLabs.PlayerPrefs.GetBool("Level3Unlocked"))
        {
            level3 = UIButton.create(setupToolkit, "failedTakeoffUp.png", "failedTakeoffDown.png", 0, 0);
            
            //Add button events
            level3.onTouchUpInside += onLevel3Touched;
        }
        else
        {
            level3 = UIButton.create(setupToolkit, "failedTakeoffLocked.png", "failedTakeoffLocked.png", 0, 0);
            level3.disabled = true;
        }
        level3.scale = scale;
        level3.positionFromTopRight(0.56f,0.048f);
        
        //level 4
        if(PreviewLabs.PlayerPrefs.GetBool("Level4Unlocked"))
        {
           level4 = UIButton.create(setupToolkit, "stuckGearUp.png", "stuckGearDown.png", 0, 0);
		    //Add button events
            level4.onTouchUpInside += onLevel4Touched;
        }
        else
        {
            level4 = UIButton.create(setupToolkit, "stuckGearLocked.png", "stuckGearLocked.png", 0, 0);
            level4.disabled = true;
        }
        level4.scale = scale;
        level4.positionFromTopRight(0.69f,0.048f);
        
        //level 5
        if(PreviewLabs.PlayerPrefs.GetBool("Level5Unlocked"))
        {
            level5 = UIButton.create(setupToolkit, "freeFlightUp.png", "freeFlightDown.png", 0, 0);
            
            //Add button events
            level5.onTouchUpInside += onLevel5Touched;
        }
        else
        {
            level5 = UIButton.create(setupToolkit, "freeFlightLocked.png", "freeFlightLocked.png", 0, 0);
            level5.disabled = true;
        }
        level5.scale = scale;
        level5.positionFromTopRight(0.82f,0.048f);
        
        //Return button
        menuButton = UIButton.create(setupToolkit, "menuUp.png", "menuDown.png", 0, 0);
        menuButton.scale = scale;
        menuButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        menuButton.positionFromBottomLeft(0.01f,0.01f);
        menuButton.onTouchUpInside += onMenuButtonTouched;
    }
    
    /// <summary>
    /// Reverses both arrays in place when the boolean stored under key is true, and leaves them as
    /// they are otherwise.
    /// </summary>
    void setupStateStringArrays(string key, string[] Ups, string[] Downs)
    {
        bool state = PreviewLabs.PlayerPrefs.GetBool(key);
        if(state)
        {
            flipStringArray(Ups);
            flipStringArray(Downs);
        }
    }
    
    void flipStringArray(string[] A)
    {
        // Copies first so that reading from the far end is not affected by writes already made:
        // [a, b, c] becomes [c, b, a], and an empty array stays empty.
        string[] temp = new string[A.Length];
        A.CopyTo(temp,0);
        for(int i=0; i<A.Length; i++)
        {
            A[i] = temp[temp.Length -1 -i];
        }
    }
    
    public void fadeOutTrigger()
    {
        // LoadScene sets HideDefaultAd to true on first launch, in which case the ad is neither
        // faded nor disabled here.
        if(!PreviewLabs.PlayerPrefs.GetBool("HideDefaultAd"))
        {
            fadeOutDefaultAdTrigger();
        }
        
        //Disable all UI buttons to prevent double touch or double trigger
        level1.disabled = true;
        level2.disabled = true;
        level3.disabled = true;
        level4.disabled = true;
        level5.disabled = true;
        menuButton.disabled = true;
        
        // The fade runs on its own; a caller that needs the UI gone first has to wait itself, as
        // mainMenu does.
        StartCoroutine(fadeOutUI());
    }
    
    public void fadeInLevelTrigger()
    {
        SetupUIParent.SetActive(true);
        
        if(!PreviewLabs.PlayerPrefs.GetBool("HideDefaultAd"))
        {
            fadeInDefaultAdTrigger();
        }
        
        //Enable all UI buttons
        level1.disabled = false;
        level2.disabled = false;
        level3.disabled = false;
        level4.disabled = false;
        level5.disabled = false;
        menuButton.disabled = false;
        
        // Buttons are enabled before the fade-in begins, so they accept touches while still partly
        // transparent.
        StartCoroutine(fadeInUI());
    }
    
    public void fadeOutDefaultAdTrigger()
    {
        defaultAd.disabled = true;
        StartCoroutine(fadeOutDefaultAd());
    }
    
    public void fadeInDefaultAdTrigger()
    {
        defaultAd.disabled = false;
        StartCoroutine(fadeInDefaultAd());
    }
    
    /// <summary>
    /// Does the same as fadeInDefaultAdTrigger; hideDefaultAdTrigger likewise matches
    /// fadeOutDefaultAdTrigger.
    /// </summary>
    public void showDefaultAdTrigger()
    {
        defaultAd.disabled = false;
        StartCoroutine(fadeInDefaultAd());
    }
    
    public void hideDefaultAdTrigger()
    {
        defaultAd.disabled = true;
        StartCoroutine(fadeOutDefaultAd());
    }
    
    
    
    IEnumerator fadeOutUI()
    {
        // Every element fades over the same 0.3 seconds, so yielding on the menu button's
        // animation alone covers them all.
        title.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeOut);
        levelTitle.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeOut);
        level1.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeOut);
        level2.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeOut);
        level3.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeOut);
        level4.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeOut);
        level5.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeOut);
        var aniMenu = menuButton.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeOut);
        
        yield return (
				aniMenu
				.chain()
			);
    }
    
    IEnumerator fadeInUI()
    {
        title.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);
        levelTitle.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);
        level1.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);
        level2.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);
        level3.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);
        level4.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);
        level5.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);
        var aniMenu = menuButton.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);
        
        yield return (
				aniMenu
				.chain()
			);
    }
    
    IEnumerator fadeOutDefaultAd()
    {
        // A 0.001-second duration makes this an effectively immediate alpha change rather than a
        // visible fade.
        var animDefaultAd = defaultAd.alphaTo(0.001f, 0, Easing.Linear.easeOut);
        
        yield return (
				animDefaultAd
				.chain()
			);
    }
    
    IEnumerator fadeInDefaultAd()
    {
        var animDefaultAd = defaultAd.alphaTo(0.001f, 1, Easing.Linear.easeIn);
        
        yield return (
				animDefaultAd
				.chain()
			);
    }
    
    void onMenuButtonTouched( UIButton sender )
    {
        // Plays the AudioSource on this GameObject as touch feedback, as every handler here does.
        audio.Play();
        fadeOutTrigger();
        StartCoroutine(mainMenu());
    }
    
    IEnumerator mainMenu()
    {
        yield return new WaitForSeconds(0.310f);
        // Waiting 0.310 seconds, just past the 0.3-second fade, means the parent is deactivated
        // only after the fade has finished.
        SetupUIParent.SetActive(false);
        // This needs a MainMenuManager on the same GameObject, which handles fadeInMain.
        GetComponent("MainMenuManager").SendMessage("fadeInMain");
    }
    
        
    void onLevel1Touched( UIButton sender )
    {
		// All buttons are disabled before the async load so a second touch cannot queue another
		// load.
		level1.disabled = true;
        level2.disabled = true;
        level3.disabled = true;
        level4.disabled = true;
        level5.disabled = true;
        menuButton.disabled = true;
        audio.Play();
		// Level N stores build index N+1, so level 1 writes 2 and level 5 writes 6; LoadScene
		// loads whatever index this key holds.
		PreviewLabs.PlayerPrefs.SetInt("LoadLevel", 2);
        Application.LoadLevelAsync("LoadScene");
    }
    
    void onLevel2Touched( UIButton sender )
    {
		level1.disabled = true;
        level2.disabled = true;
        level3.disabled = true;
        level4.disabled = true;
        level5.disabled = true;
        menuButton.disabled = true;
        audio.Play();
		PreviewLabs.PlayerPrefs.SetInt("LoadLevel", 3);
        Application.LoadLevelAsync("LoadScene");
    }
    
    void onLevel3Touched( UIButton sender )
    {
		level1.disabled = true;
        level2.disabled = true;
        level3.disabled = true;
        level4.disabled = true;
        level5.disabled = true;
        menuButton.disabled = true;
        audio.Play();
		PreviewLabs.PlayerPrefs.SetInt("LoadLevel", 4);
        Application.LoadLevelAsync("LoadScene");
    }
    
    void onLevel4Touched( UIButton sender )
    {
		level1.disabled = true;
        level2.disabled = true;
        level3.disabled = true;
        level4.disabled = true;
        level5.disabled = true;
        menuButton.disabled = true;
        audio.Play();
		PreviewLabs.PlayerPrefs.SetInt("LoadLevel", 5);
        Application.LoadLevelAsync("LoadScene");
    }
    
    void onLevel5Touched( UIButton sender )
    {	
		level1.disabled = true;
        level2.disabled = true;
        level3.disabled = true;
        level4.disabled = true;
        level5.disabled = true;
        menuButton.disabled = true;
        audio.Play();
		PreviewLabs.PlayerPrefs.SetInt("LoadLevel", 6);
        Application.LoadLevelAsync("LoadScene");
    }
    
    void onRemoveAdsTouched( UIButton sender )
    {
        audio.Play();
        // Opens a store search through the market URL scheme; the ad button is the only control
        // wired to this handler.
        Application.OpenURL("market://search?q=Example Games");
    }
}
