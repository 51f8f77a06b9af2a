/*
 * Boots the first scene, lets one frame pass and checks what LoadScene did. On a first launch its
 * four service objects are switched on, ad and pop-up preferences and an analytics event are
 * stored, the screen is kept awake and level 1 loads. On a later launch the services are
 * destroyed, no event is sent and the level stored under LoadLevel loads.
 */
using UnityEngine;
using Xunit;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class BootTests
{
	[Fact]
	public void FirstLaunchSwitchesTheServicesOnAndAsksForTheMenu()
	{
		Host.NewRun();
		Engine.Run(1);   // the boot scene opens 1 s into the run
		Levels.Boot();
		LoadScene boot = Object.FindObjectOfType<LoadScene>();
		Engine.Frame();

		Assert.True(boot.ChartBoostManager.activeSelf && boot.AdmobManager.activeSelf);
		Assert.True(boot.GASysTracker.activeSelf && boot.GameCenterManager.activeSelf);
		Assert.True(PlayerPrefs.GetBool("HideDefaultAd"));
		Assert.Equal(181f, PlayerPrefs.GetFloat("PopUpShowAt"), 3);
		Assert.Contains("BootUp:Android", GA.API.Design.events);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Equal(1, Application.loadedLevel);
		Assert.False(LoadScene.firstLaunch);
		// The ad services live on across the load; the others go with the boot scene.
		Assert.True(boot.ChartBoostManager != null && boot.AdmobManager != null);
		Assert.True(boot.GASysTracker == null && boot.GameCenterManager == null);
	}

	[Fact]
	public void LaterLaunchDestroysTheServicesAndLoadsTheStoredLevel()
	{
		Host.NewRun();
		// Clearing the flag before Boot selects the later-launch path.
		LoadScene.firstLaunch = false;
		PlayerPrefs.SetInt("LoadLevel", 4);
		Levels.Boot();
		LoadScene boot = Object.FindObjectOfType<LoadScene>();
		Engine.Frame();

		Assert.True(boot.ChartBoostManager == null && boot.AdmobManager == null);
		Assert.True(boot.GASysTracker == null && boot.GameCenterManager == null);
		Assert.False(Chartboost.CBBinding.initialized);
		Assert.Empty(GA.API.Design.events);
		Assert.Equal(4, Application.loadedLevel);
	}
}
