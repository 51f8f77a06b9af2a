using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class MenuTests
{
	static readonly string[] MainButtons = { "PlayUp.png", "StatsUp.png", "OptionsUp.png", "MoreGamesUp.png" };
	const string Studio = "http://studio.example/";

	// The main menu as level 1 holds it, with the three page scripts on the same object, each with
	// its own toolkit on its own panel. The first call in a run boots first, which keeps the two ad
	// services; the levels asked for later are not built.
	static MainMenuManager Menu()
	{
		if (LoadScene.firstLaunch)
		{
			Levels.Boot();
			Engine.Frame();
		}
		MainMenuManager menu = Levels.Menu();
		LevelSelectManager level = menu.gameObject.AddComponent<LevelSelectManager>();
		level.setupToolkit = Panel("LevelUI", out level.SetupUIParent);
		SetupMenuManager setup = menu.gameObject.AddComponent<SetupMenuManager>();
		setup.setupToolkit = Panel("SetupUI", out setup.SetupUIParent);
		StatsSelectManager stats = menu.gameObject.AddComponent<StatsSelectManager>();
		stats.setupToolkit = stats.fontToolkit = Panel("StatsUI", out stats.SetupUIParent);
		Engine.Run(0.4f);
		return menu;
	}

	static UIToolkit Panel(string name, out GameObject panel)
	{
		panel = Levels.Make(name);
		return panel.AddComponent<UIToolkit>();
	}

	// Whether the main page shows: its buttons take taps and are fully faded in, or neither.
	static void Shown(UIToolkit k, bool shown)
	{
		foreach (string image in MainButtons)
		{
			UITouchableSprite button = (UITouchableSprite)k.Find(image);
			Assert.Equal(!shown, button.disabled);
			Assert.Equal(shown ? 1 : 0, button.alpha, 3);
		}
	}

	// Fades the main page out and opens one of the page scripts, as they expect it.
	static void Open(MainMenuManager menu, Action open)
	{
		menu.fadeOutMain();
		open();
		Engine.Run(0.4f);
	}

	// Taps a page's Menu button: the main page comes back 0.31 s later and fades in over 0.3 s.
	static void Back(MainMenuManager menu, UIToolkit kit, string image)
	{
		Assert.True(kit.Tap(image));
		Engine.Run(0.3f);
		Shown(menu.menuToolkit, false);
		Engine.Run(0.34f);
		Shown(menu.menuToolkit, true);
	}

	// Taps the three switches as the stored settings show them (tilt, music on, sound on): touch
	// controls, music paused and sound off are stored. Then controls go back to tilt.
	static void Switch(UIToolkit kit)
	{
		foreach (string image in new[] { "tiltOnUp.png", "musicOnUp.png", "soundOnUp.png" })
			Assert.True(kit.Tap(image));
		Assert.True(PlayerPrefs.GetBool("Controls") && PlayerPrefs.GetBool("Music") && PlayerPrefs.GetBool("Sound"));
		Assert.True(GameObject.FindGameObjectWithTag("MainCamera").audio.isPaused);
		Assert.Equal(0, AudioListener.volume);
		Assert.True(kit.Tap("touchOnUp.png"));
		Assert.False(PlayerPrefs.GetBool("Controls"));
	}

	// Taps each enabled button of a page but its switches and the skipped ones, in the order they
	// were made. Each opens one URL: the one given, or one starting with what comes before a
	// closing '*', or for "*" alone one that carries the button's image name (credits, social).
	static void Links(UIToolkit kit, string[] skip, params string[] urls)
	{
		string[] images = kit.sprites.OfType<UIButton>()
			.Where(b => !b.disabled && !(b is UIStateButton) && !skip.Contains(b.image)).Select(b => b.image).ToArray();
		Assert.Equal(urls.Length, images.Length);
		for (int i = 0; i < urls.Length; i++)
		{
			int opened = Application.openedURLs.Count;
			Assert.True(kit.Tap(images[i]));
			string url = Assert.Single(Application.openedURLs.Skip(opened));
			if (urls[i] == "*")
				Assert.Contains(images[i].Replace("Up.png", "").Replace(".png", ""), url, StringComparison.OrdinalIgnoreCase);
			else if (urls[i].EndsWith("*"))
				Assert.StartsWith(urls[i].TrimEnd('*'), url);
			else
				Assert.Equal(urls[i], url);
		}
	}

	static void Escape()
	{
		Input.keysUp.Add(KeyCode.Escape);
		Engine.Frame();
	}

	[Fact]
	public void MainPageSwitchesToEachPageAfterItsFadeAndIgnoresTapsUnderAnImpression()
	{
		Host.NewRun();
		MainMenuManager menu = Menu();
		UIToolkit k = menu.menuToolkit;
		Shown(k, true);
		// Each main button and a sprite of the page it opens.
		string[][] pages = { new[] { "PlayUp.png", "basicLandingUp.png" }, new[] { "StatsUp.png", "pilotStats.png" }, new[] { "OptionsUp.png", "musicOnUp.png" } };
		foreach (string[] page in pages)
		{
			Assert.True(k.Tap(page[0]));
			Engine.Run(0.3f);
			Shown(k, false);
			Assert.Equal(0, k.Find(page[1]).alpha, 3);
			Engine.Run(0.34f);
			Assert.Equal(1, k.Find(page[1]).alpha, 3);
			Assert.Equal(page[0] != "OptionsUp.png", menu.menuBG.activeSelf);
			Back(menu, k, "menuDown.png");
			Assert.Equal(0, k.Find(page[1]).alpha, 3);
			Assert.True(menu.menuBG.activeSelf);
		}

		// The more-apps button shows an impression; while it shows, no tap does anything.
		Assert.True(k.Tap("MoreGamesUp.png"));
		Assert.True(Object.FindObjectOfType<ChartBoostOBRAZO>().IsAdOnScreen());
		int clicks = menu.audio.playCount;
		foreach (UIButton button in k.sprites.OfType<UIButton>().Where(b => !b.disabled).ToList())
			Assert.True(k.Tap(button.image));
		Engine.Run(0.7f);
		Shown(k, true);
		Assert.Equal(clicks, menu.audio.playCount);
		Assert.Empty(Application.openedURLs);
	}

	[Fact]
	public void LevelButtonsStoreTheirLevelAndShowThePopUpOnlyWhenDue()
	{
		Host.NewRun();
		string[] levels = { "basicLandingUp.png", "stormyNightUp.png", "failedTakeoffUp.png", "stuckGearUp.png", "freeFlightUp.png" };
		// Seven starts in one run, the pop-up due at each but the last: the first start skips it,
		// then each level button shows it.
		for (int n = 0; n < 7; n++)
		{
			UIToolkit k = Menu().menuToolkit;
			int shown = GoogleMobileAd.interstitialsShown, level = (n + 4) % 5;
			Assert.True(k.Tap("PlayUp.png"));
			Engine.Run(0.7f);
			float due = Time.time + (n < 6 ? 0 : 0.02f);
			PlayerPrefs.SetFloat("PopUpShowAt", due);
			Assert.True(k.Tap(levels[level]));
			Assert.False(k.Tap(levels[(level + 1) % 5]) || k.Tap("menuDown.png"));   // no second load
			bool popUp = n > 0 && n < 6;
			Assert.Equal(shown + (popUp ? 1 : 0), GoogleMobileAd.interstitialsShown);
			Assert.Equal(popUp ? Time.time + 180 : due, PlayerPrefs.GetFloat("PopUpShowAt"), 3);
			Assert.Equal(level + 2, PlayerPrefs.GetInt("LoadLevel"));
			Engine.Frame();
			Assert.Equal(0, Application.loadedLevel);   // the boot scene, which loads LoadLevel
		}
	}

	[Fact]
	public void LevelPageStartsOnlyUnlockedLevelsAndGoesBackToTheMainPage()
	{
		Host.NewRun();
		string[] names = { "basicLanding", "stormyNight", "failedTakeoff", "stuckGear", "freeFlight" };
		// Level 1 is always open; each round unlocks one more level and starts it.
		for (int n = 1; n <= 5; n++)
		{
			PlayerPrefs.SetBool("Level" + n + "Unlocked", true);
			MainMenuManager menu = Menu();
			LevelSelectManager page = menu.GetComponent<LevelSelectManager>();
			UIToolkit kit = page.setupToolkit;
			Open(menu, page.fadeInLevelTrigger);
			for (int m = 2; m <= 5; m++)
				Assert.NotNull(kit.Find(names[m - 1] + (m <= n ? "Up.png" : "Locked.png")));
			for (int m = n + 1; m <= 5; m++)
				kit.Tap(names[m - 1] + "Locked.png");   // takes no tap: no level is asked
			Back(menu, kit, "menuUp.png");
			Assert.False(page.SetupUIParent.activeSelf || menu == null);

			Open(menu, page.fadeInLevelTrigger);
			Assert.True(kit.Tap(names[n - 1] + "Up.png"));
			Assert.False(kit.Tap("menuUp.png"));
			Assert.Equal(n + 1, PlayerPrefs.GetInt("LoadLevel"));
			Engine.Frame();
			Assert.True(menu == null && Application.loadedLevel == 0);
		}
	}

	[Fact]
	public void OptionsPageSwitchesFollowTheStoredSettingsAndTheSensitivityIsSavedOnLeaving()
	{
		Host.NewRun();
		PlayerPrefs.SetFloat("TiltSensitivity", 0.4f);
		MainMenuManager menu = Menu();
		UIToolkit k = menu.menuToolkit;
		UISlider slider = k.sprites.OfType<UISlider>().Single();
		Assert.Equal(0.4f, slider.value, 3);
		Assert.True(PlayerPrefs.GetBool("Controls"));   // a fresh install starts on touch controls
		Assert.True(GameObject.FindGameObjectWithTag("MainCamera").audio.isPlaying);
		PlayerPrefs.SetBool("Controls", false);   // changed since the menu started
		Assert.True(k.Tap("OptionsUp.png"));
		Engine.Run(0.7f);
		Switch(k);
		slider.value = 0.25f;
		Application.LoadLevelAsync(2);
		Engine.Frame();
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("TiltSensitivity"), 3);
	}

	[Fact]
	public void SetupPageSwitchesFollowTheStoredSettingsAndItGoesBackToTheMainPage()
	{
		Host.NewRun();
		MainMenuManager menu = Menu();
		SetupMenuManager page = menu.GetComponent<SetupMenuManager>();
		PlayerPrefs.SetBool("Controls", false);   // changed since the page was built
		Open(menu, page.fadeInSetupTrigger);
		Switch(page.setupToolkit);
		Back(menu, page.setupToolkit, "menuUp.png");
		Assert.False(page.SetupUIParent.activeSelf);
		Assert.DoesNotContain(page.setupToolkit.sprites.OfType<UIStateButton>(), b => !b.disabled);
	}

	[Fact]
	public void StatsPagesShowTheStoredTotalsAndGoBackToTheMainPage()
	{
		Host.NewRun();
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;   // the numbers follow the player's culture
		try { StatsPages(); } finally { CultureInfo.CurrentCulture = culture; }
	}

	static void StatsPages()
	{
		PlayerPrefs.SetInt("TotalCrashes", 1234);
		PlayerPrefs.SetInt("TotalLandings", 5);
		PlayerPrefs.SetFloat("TotalTime", 360125.9f);   // 100 h 2 min 5.9 s
		PlayerPrefs.SetFloat("TotalDamage", 98765.4f);
		PlayerPrefs.SetInt("SavedSouls", 250);
		PlayerPrefs.SetInt("LostSouls", 7);
		PlayerPrefs.SetFloat("SettlementTotal", 1234);
		PlayerPrefs.SetInt("TalkShows", 2);
		MainMenuManager menu = Menu();
		UIToolkit k = menu.menuToolkit;
		Assert.Empty(GUI.drawn);
		Assert.True(k.Tap("StatsUp.png"));
		Engine.Run(0.7f);
		string[] totals = { "CRASHES", "1,234", "LANDINGS", "5", "FLIGHT TIME", "100:02:05", "DAMAGE", "98,765" };
		Assert.Equal(totals.Concat(totals), GUI.drawn.Select(d => d.text));   // the shadow, then the text
		Back(menu, k, "menuDown.png");
		Assert.Empty(GUI.drawn);

		StatsSelectManager page = menu.GetComponent<StatsSelectManager>();
		Open(menu, page.fadeInStatsTrigger);
		UITextInstance[] texts = page.setupToolkit.sprites.OfType<UITextInstance>().ToArray();
		Assert.Equal(new[] { "5", "1234", "250", "7", "$000,001,234", "2" }, texts.Where((t, i) => i % 2 == 1).Select(t => t.text));
		Assert.All(texts, t => Assert.Equal(1, t.alpha, 3));
		Back(menu, page.setupToolkit, "menuUp.png");
		Assert.All(texts, t => Assert.Equal(0, t.alpha, 3));
		Assert.False(page.SetupUIParent.activeSelf);
	}

	[Fact]
	public void AudioOptionsApplyTheStoredMuteStatesAndStoreTheToggles()
	{
		Host.NewRun();
		PlayerPrefs.SetBool("Music", true);
		PlayerPrefs.SetBool("Sound", true);
		Engine.levelBuilder = Levels.Build;
		Application.LoadLevelAsync(1);
		Engine.Run(0.04f);
		GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
		Assert.False(camera.audio.isPlaying);
		Assert.Equal(0, AudioListener.volume);
		camera.SendMessage("toggleMusic");
		camera.SendMessage("toggleSound");
		Assert.True(camera.audio.isPlaying && AudioListener.volume == 1);
		Assert.False(PlayerPrefs.GetBool("Music") || PlayerPrefs.GetBool("Sound"));
		camera.SendMessage("toggleMusic");
		camera.SendMessage("toggleSound");
		Assert.True(camera.audio.isPaused && AudioListener.volume == 0);
		Assert.True(PlayerPrefs.GetBool("Music") && PlayerPrefs.GetBool("Sound"));

		// The next menu, with both stored as playing, starts the music and brings the sound back.
		PlayerPrefs.SetBool("Music", false);
		PlayerPrefs.SetBool("Sound", false);
		Application.LoadLevelAsync(1);
		Engine.Run(0.04f);
		Assert.True(GameObject.FindGameObjectWithTag("MainCamera").audio.isPlaying);
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void EachLinkButtonOpensItsAddress()
	{
		Host.NewRun();
		MainMenuManager menu = Menu();
		UIToolkit k = menu.menuToolkit;
		PlayerPrefs.SetBool("HideDefaultAd", false);   // the banner button shows from the next page on
		Assert.True(k.Tap("OptionsUp.png"));
		Engine.Run(0.7f);
		Links(k, new[] { "menuDown.png", "removeAdsDown.png", "sliderTitle.fw.png" }, Studio, Studio, "*", "http://composer.example/");
		Back(menu, k, "menuDown.png");
		Links(k, MainButtons, Studio, "*", "*", "*");

		SetupMenuManager setup = menu.GetComponent<SetupMenuManager>();
		Open(menu, setup.fadeInSetupTrigger);
		Links(setup.setupToolkit, new[] { "credits.png", "thanks.png", "menuUp.png", "removeAdsUp.png" },
			"market://search?q=*", "*", "*", "*", "http://www.composer.example/");
		LevelSelectManager level = menu.GetComponent<LevelSelectManager>();
		level.fadeInLevelTrigger();
		Assert.True(level.setupToolkit.Tap("defaultAd.png"));
		Assert.Equal("market://search?q=Example Games", Application.openedURLs.Last());
	}

	[Fact]
	public void BackKeyDismissesAnImpressionElseQuitsFromTheMenuAndTheAdsShow()
	{
		Host.NewRun();
		int shown = GoogleMobileAd.interstitialsShown;
		MainMenuManager menu = Menu();
		Assert.Equal(shown + 1, GoogleMobileAd.interstitialsShown);   // the one loaded at boot

		GoogleAdsOBRAZO ads = Object.FindObjectOfType<GoogleAdsOBRAZO>();
		GoogleMobileAdBanner banner = (GoogleMobileAdBanner)typeof(GoogleAdsOBRAZO)
			.GetField("banner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ads);
		int events = GA.API.Design.events.Count;
		ads.ShowAd();
		ads.ShowAd();
		Assert.True(banner.IsOnScreen);
		ads.HideAd();
		Assert.False(banner.IsOnScreen);
		ads.ShowAd();
		Assert.Equal(events + 2, GA.API.Design.events.Count);   // logged each time it appears

		ChartBoostOBRAZO service = Object.FindObjectOfType<ChartBoostOBRAZO>();
		Assert.True(menu.menuToolkit.Tap("MoreGamesUp.png"));
		Engine.Frame();
		Assert.False(GUI.enabled);
		Escape();
		Assert.False(service.IsAdOnScreen());
		Assert.True(GUI.enabled);
		Assert.Equal(0, Application.quitCount);
		Escape();
		Assert.Equal(1, Application.quitCount);

		// In a flight the service lives on and dismisses, but the back key does not quit.
		Application.LoadLevelAsync(2);
		Engine.Frame();
		service.ShowMoreApps();
		Assert.True(service.IsAdOnScreen());
		Escape();
		Assert.False(service.IsAdOnScreen());
		Escape();
		Assert.Equal(1, Application.quitCount);
	}
}
