using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scripts share statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test as a new run of the program on a fresh install.</summary>
public static class Host
{
	public static void NewRun()
	{
		Engine.Reset();
		Engine.levelBuilder = null;
		Screen.width = 1920;
		Screen.height = 1080;
		PreviewLabs.PlayerPrefs.filePath = Path.Combine(Path.GetTempPath(), "flightgame-tests", "PlayerPrefs.txt");
		PreviewLabs.PlayerPrefs.DeleteAll();
		GA.API.Design.events.Clear();
		Chartboost.CBBinding.destroy();
		LoadScene.firstLaunch = true;
		typeof(MainMenuManager).GetField("showAdOnStartUp", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		GameUIManager.pausedMode = GameUIManager.planeHasCrashed = GameUIManager.planeHasStoppedSafely = false;
		GameUIManager.airplaneEnteredGameOverZone = false;
		Wheel.ActivateGameEnd();
		CollisionSystem747.ActivateGameEnd();
	}
}
