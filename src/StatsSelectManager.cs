/*
 * Builds a pilot statistics screen from saved totals and fades it in and out on request. Start
 * creates every sprite and text once, leaves them at alpha zero and keeps the parent object
 * inactive. fadeInStatsTrigger later activates the parent, enables the two bottom buttons and
 * starts fadeInUI, while fadeOutTrigger disables those buttons and starts fadeOutUI. The values
 * are read from saved preferences only in Start, so they show the totals as they stood when the
 * screen was built. The menu button waits for the 0.3 s fade, deactivates the parent and asks
 * MainMenuManager on the same object to fade in its menu.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Pilot stats screen manager
/// </summary>
public class StatsSelectManager : MonoBehaviour
{
		/// <summary>
		/// Two sprite sheets are used: setupToolkit supplies the button and title images, and
		/// fontToolkit supplies the glyph sheet for the roboto text instances.
		/// </summary>
		public UIToolkit setupToolkit;		
		public UIToolkit fontToolkit;
		
		private UITextInstance _state;
		private UITextInstance _touched;
		private int _count;
		
		// UI Parent
		public GameObject SetupUIParent;
		
		// GameObjects
		private UIButton defaultAd;
		private UIButton title;
		private UIButton statsTitle;
		private UIButton menuButton;
		private UIButton adsButton;
		
		// Texts
		private UITextInstance totalLandingsTxt;	
		private UITextInstance totalLandingsValueTxt;	
		
		private UITextInstance totalCrashesTxt;	
		private UITextInstance totalCrashesValueTxt;	
		
		private UITextInstance savedSoulsTxt;	
		private UITextInstance savedSoulsValueTxt;
		
		private UITextInstance lostSoulsTxt;	
		private UITextInstance lostSoulsValueTxt;
		
		private UITextInstance settlementTxt;	
		private UITextInstance settlementValueTxt;
		
		private UITextInstance talkshowTxt;	
		private UITextInstance talkshowValueTxt;
		
		void Start ()
		{
				// Kept inactive until fadeInStatsTrigger runs, so the screen is built here but not
				// shown at launch.
				SetupUIParent.SetActive(false);
			
				Vector3 _scale = new Vector3(1f, 1f, 1f);
				Vector3 _scaleText = new Vector3(1f, 1f, 1f);
			
				// Set scales
				if(Screen.width < 1280){
					// Text shrinks only on screens narrower than 1280 pixels and otherwise stays
					// at 1; for example, a 960-pixel-wide screen gives a text scale of 0.75.
					_scaleText = new Vector3((float)(Screen.width / 1280.0), (float)(Screen.width / 1280.0), 1f);
				}
			
				// Sprites use a 1280 reference below 2048 pixels wide, so they grow above 1280
				// (1600 wide gives 1.25). From 2048 up they use a 2560 reference (2048 wide gives
				// 0.8).
				if(Screen.width < 2048){
					_scale = new Vector3((float)(Screen.width / 1280.0), (float)(Screen.width / 1280.0), 1f);
				}else{
					_scale = new Vector3((float)(Screen.width / 2560.0), (float)(Screen.width / 2560.0), 1f);
				}
			
				// Create Buttons/UITextInstances
				defaultAd = UIButton.create(setupToolkit, "defaultAd.png", "defaultAd.png", 0, 0);
				// The ad image is drawn at 1.256 times the sprite scale.
				defaultAd.scale = _scale * 1.256f;
				
				defaultAd.positionFromTop(-0.001f, 0f);			
				// A near-instant tween to alpha 0 hides the ad at once. It stays hidden and
				// ignores touches until fadeInDefaultAdTrigger or showDefaultAdTrigger enables it.
				defaultAd.alphaFromTo(0.001f, 0f, 0f, Easing.Linear.easeOut).chain();	
				defaultAd.onTouchUpInside += onMoreAppsTouched;
				defaultAd.disabled = true;
			
				title = UIButton.create(setupToolkit, "GameTitle.png", "GameTitle.png", 0, 0);
				title.scale = _scale;
				title.positionFromTopLeft(0.145f, 0.085f);
				// The title images are disabled so they act as plain pictures and do not fire
				// touch events.
				title.disabled = true;
			
				statsTitle = UIButton.create(setupToolkit, "pilotStats.png", "pilotStats.png", 0, 0);
				statsTitle.scale = _scale;
				statsTitle.positionFromTopRight(0.18f, 0.06f);
				statsTitle.disabled = true;
			
				// One text object on the roboto font serves every label and value below.
				UIText _uiText = new UIText(fontToolkit, "roboto", "roboto.png");				
			
				// Each stat is a label and value pair at the same right offset. The value sits
				// 0.05 below its label, and the next pair starts 0.06 further down. All of them
				// start fully transparent and wait for fadeInUI.
				totalLandingsTxt = _uiText.addTextInstance("TOTAL LANDINGS:", 0f, 0f);	
				totalLandingsTxt.positionFromTopRight(0.25f, 0.048f);
				totalLandingsTxt.scale = _scaleText;
				totalLandingsTxt.setColorForAllLetters(Color.white);
				totalLandingsTxt.alphaTo(0f, 0f, Easing.Linear.easeOut);				
			
				// Saved totals are read once here; changing them later does not update this text.
				totalLandingsValueTxt = _uiText.addTextInstance(PreviewLabs.PlayerPrefs.GetInt("TotalLandings").ToString("0"), 0f, 0f);	
				totalLandingsValueTxt.positionFromTopRight(0.30f, 0.048f);
				totalLandingsValueTxt.scale = _scaleText;
				totalLandingsValueTxt.setColorForAllLetters(Color.white);
				totalLandingsValueTxt.alphaTo(0f, 0f, Easing.Linear.easeOut);
			
				totalCrashesTxt = _uiText.addTextInstance("TOTAL CRASHES:", 0f, 0f);	
				totalCrashesTxt.positionFromTopRight(0.36f, 0.048f);
				totalCrashesTxt.scale = _scaleText;
				totalCrashesTxt.setColorForAllLetters(Color.white);
				totalCrashesTxt.alphaTo(0f, 0f, Easing.Linear.easeOut);				
			
				totalCrashesValueTxt = _uiText.addTextInstance(PreviewLabs.PlayerPrefs.GetInt("TotalCrashes").ToString("0"), 0f, 0f);	
				totalCrashesValueTxt.positionFromTopRight(0.41f, 0.048f);
				totalCrashesValueTxt.scale = _scaleText;
				totalCrashesValueTxt.setColorForAllLetters(Color.white);
				totalCrashesValueTxt.alphaTo(0f, 0f, Easing.Linear.easeOut);
			
				savedSoulsTxt = _uiText.addTextInstance("SAVED SOULS:", 0f, 0f);	
				savedSoulsTxt.positionFromTopRight(0.47f, 0.048f);
				savedSoulsTxt.scale = _scaleText;
				savedSoulsTxt.setColorForAllLetters(Color.white);
				savedSoulsTxt.alphaTo(0f, 0f, Easing.Linear.easeOut);				
			
				savedSoulsValueTxt = _uiText.addTextInstance(PreviewLabs.PlayerPrefs.GetInt("SavedSouls").ToString("0"), 0f, 0f);	
				savedSoulsValueTxt.positionFromTopRight(0.52f, 0.048f);
				savedSoulsValueTxt.scale = _scaleText;
				savedSoulsValueTxt.setColorForAllLetters(Color.white);
				savedSoulsValueTxt.alphaTo(0f, 0f, Easing.Linear.easeOut);
			
				lostSoulsTxt = _uiText.addTextInstance("LOST SOULS:", 0f, 0f);	
				lostSoulsTxt.positionFromTopRight(0.58f, 0.048f);
				lostSoulsTxt.scale = _scaleText;
				lostSoulsTxt.setColorForAllLetters(Color.white);
				lostSoulsTxt.alphaTo(0f, 0f, Easing.Linear.easeOut);				
			
				lostSoulsValueTxt = _uiText.addTextInstance(PreviewLabs.PlayerPrefs.GetInt("LostSouls").ToString("0"), 0f, 0f);	
				lostSoulsValueTxt.positionFromTopRight(0.63f, 0.048f);
				lostSoulsValueTxt.scale = _scaleText;
				lostSoulsValueTxt.setColorForAllLetters(Color.white);
				lostSoulsValueTxt.alphaTo(0f, 0f, Easing.Linear.easeOut);
			
				settlementTxt = _uiText.addTextInstance("SETTLEMENTS:", 0f, 0f);	
				settlementTxt.positionFromTopRight(0.69f, 0.048f);
				settlementTxt.scale = _scaleText;
				settlementTxt.setColorForAllLetters(Color.white);
				settlementTxt.alphaTo(0f, 0f, Easing.Linear.easeOut);				
			
				// The custom format pads to nine digits with grouping, so a total of 1234.4 shows
				// as $000,001,234 in a culture that groups with commas. Fractions are rounded
				// away.
				settlementValueTxt = _uiText.addTextInstance(PreviewLabs.PlayerPrefs.GetFloat("SettlementTotal").ToString("$000,000,000"), 0f, 0f);	
				settlementValueTxt.positionFromTopRight(0.74f, 0.048f);
				settlementValueTxt.scale = _scaleText;
				// Only the settlement value is drawn in red.
				settlementValueTxt.setColorForAllLetters(Color.red);
				settlementValueTxt.alphaTo(0f, 0f, Easing.Linear.easeOut);
			
				talkshowTxt = _uiText.addTextInstance("NOTORIETY:", 0f, 0f);	
				talkshowTxt.positionFromTopRight(0.80f, 0.048f);
				talkshowTxt.scale = _scaleText;
				talkshowTxt.setColorForAllLetters(Color.white);
				talkshowTxt.alphaTo(0f, 0f, Easing.Linear.easeOut);				
			
				talkshowValueTxt = _uiText.addTextInstance(PreviewLabs.PlayerPrefs.GetInt("TalkShows").ToString("0"), 0f, 0f);	
				talkshowValueTxt.positionFromTopRight(0.85f, 0.048f);
				talkshowValueTxt.scale = _scaleText;
				talkshowValueTxt.setColorForAllLetters(Color.white);
				talkshowValueTxt.alphaTo(0f, 0f, Easing.Linear.easeOut);
				
				// Besides the ad, the ads and menu buttons are the only interactive elements, and
				// the fade triggers switch their disabled state.
				adsButton = UIButton.create(setupToolkit, "removeAdsUp.png", "removeAdsDown.png", 0, 0);
				adsButton.scale = _scale;
				adsButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
				adsButton.positionFromBottomLeft(0.01f, 0.01f);
				// Touching this button runs the same handler as touching the ad image.
				adsButton.onTouchUpInside += onMoreAppsTouched;
	
				menuButton = UIButton.create(setupToolkit, "menuUp.png", "menuDown.png", 0, 0);
				menuButton.scale = _scale;
				menuButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
				menuButton.positionFromBottomRight(0.01f, 0.01f);
				menuButton.onTouchUpInside += onMenuButtonTouched;
		}
	
		/// <summary>
		/// Reverses both arrays in place when the saved flag under key is true and leaves them
		/// untouched otherwise. Callers see the change through their own array references.
		/// </summary>
		private void setupStateStringArrays(string key, string[] Ups, string[] Downs)
		{
				bool option = PreviewLabs.PlayerPrefs.GetBool(key);
				if(option == true)
				{
						flipStringArray(Ups);
						flipStringArray(Downs);
				}
		}
	
	
		private void flipStringArray(string[] A)
		{
				// The copy is needed because writing A from the front would overwrite entries the
				// back half still has to read. For example, the loop turns [a, b, c] into [c, b,
				// a].
				string[] tmp = new string[A.Length];
				A.CopyTo(tmp, 0);
			
				for(int i = 0; i < A.Length; i++)
				{
						A[i] = tmp[tmp.Length - 1 - i];
				}
		}
	
		#region Show and Hide Stuff	
		public void fadeOutTrigger()
		{
				// The ad fades only when the hide preference is off, which matches the check in
				// fadeInStatsTrigger.
				if(PreviewLabs.PlayerPrefs.GetBool("HideDefaultAd") == false)
				{
						fadeOutDefaultAdTrigger();
				}
			
				// The buttons are disabled before the fade starts so they stop taking touches
				// while the screen fades out.
				menuButton.disabled = true;
				adsButton.disabled = true;
				StartCoroutine(fadeOutUI());
		}	
	
		public void fadeInStatsTrigger()
		{
				// The parent is activated first so the screen object is live while its elements
				// fade in.
				SetupUIParent.SetActive(true);
			
				// Show Default Ad?
				if(PreviewLabs.PlayerPrefs.GetBool("HideDefaultAd") == false)
				{
						fadeInDefaultAdTrigger();
				}
			
				menuButton.disabled = false;
				adsButton.disabled = false;
			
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
		/// This does the same work as fadeInDefaultAdTrigger: it enables the ad and brings it to
		/// full alpha almost instantly.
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
		#endregion
		
		#region Fade Functions
		/// <summary>
		/// All elements fade from alpha 1 to 0 over 0.3 s in parallel. Only the menu button's
		/// animation is kept for the yield, since every tween has the same length.
		/// </summary>
		IEnumerator fadeOutUI()
		{				
				title.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
				statsTitle.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
			
				totalLandingsTxt.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
				totalLandingsValueTxt.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
				
				totalCrashesTxt.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
				totalCrashesValueTxt.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
			
				savedSoulsTxt.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
				savedSoulsValueTxt.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
			
				lostSoulsTxt.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
				lostSoulsValueTxt.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
			
				settlementTxt.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
				settlementValueTxt.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
			
				talkshowTxt.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);
				talkshowValueTxt.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);	
			
				adsButton.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);	
				UIAnimation aniMenu = menuButton.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeOut);	
				
				// The coroutine ends after yielding the chained menu animation. mainMenu's 0.31 s
				// wait relies on this 0.3 s duration, so change both together.
				yield return aniMenu.chain();
		}
		
		/// <summary>
		/// Mirrors fadeOutUI, with alpha going from 0 to 1 under ease-in.
		/// </summary>
		IEnumerator fadeInUI()
		{	
				title.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
				statsTitle.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
			
				totalLandingsTxt.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
				totalLandingsValueTxt.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
				
				totalCrashesTxt.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
				totalCrashesValueTxt.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
			
				savedSoulsTxt.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
				savedSoulsValueTxt.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
			
				lostSoulsTxt.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
				lostSoulsValueTxt.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
			
				settlementTxt.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
				settlementValueTxt.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
			
				talkshowTxt.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
				talkshowValueTxt.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);	
			
				adsButton.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);	
				UIAnimation aniMenu = menuButton.alphaFromTo(0.3f, 0f, 1f, Easing.Linear.easeIn);
				
				yield return aniMenu.chain();
		}			
	
		IEnumerator fadeOutDefaultAd()
		{
				// The 0.001 s duration makes the ad change effectively instant rather than a
				// visible fade.
				UIAnimation animDefaultAd = defaultAd.alphaTo(0.001f, 0, Easing.Linear.easeOut);
				yield return animDefaultAd.chain();
		}
	
		IEnumerator fadeInDefaultAd()
		{
				UIAnimation animDefaultAd = defaultAd.alphaTo(0.001f, 1, Easing.Linear.easeIn);
				yield return animDefaultAd.chain();
		}
	
		#endregion
		
		#region Button Listeners
		/// <summary>
		/// Plays this object's audio source as touch feedback, then starts the fade-out and the
		/// delayed switch to the main menu.
		/// </summary>
		private void onMenuButtonTouched(UIButton sender)
		{
				audio.Play();
				fadeOutTrigger();
			
				StartCoroutine(mainMenu());		
		}
	
		IEnumerator mainMenu()
		{
				// 0.31 s is just longer than the 0.3 s fade, so the parent is switched off only
				// after the elements reach alpha 0.
				yield return new WaitForSeconds(0.31f);
				SetupUIParent.SetActive(false);
				// The string lookup needs a MainMenuManager component on this same GameObject, and
				// SendMessage calls its fadeInMain method by name.
				GetComponent("MainMenuManager").SendMessage("fadeInMain");
		}		
	
		private void onMoreAppsTouched(UIButton sender)
		{
				audio.Play();
				// Each call searches the scene afresh for the component, and the show call runs
				// before the cache call.
				FindObjectOfType<ChartBoostOBRAZO>().ShowMoreApps();	
				FindObjectOfType<ChartBoostOBRAZO>().CacheMoreApps();
		}
	
		/// <summary>
		/// Plays the touch sound and hands a store search string to the platform to open.
		/// </summary>
		private void onRemoveAdsTouched(UIButton sender)
		{
				audio.Play();
				Application.OpenURL("market://search?q=OBRAZO Source");
		}	
		#endregion
}
