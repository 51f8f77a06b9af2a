/*
 * Runs each time the loading scene starts. On the process's first launch it turns on the service
 * objects, sets startup prefs and loads build index 1; on later entries it destroys those objects
 * and loads the index stored under LoadLevel.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour
{
    public GameObject ChartBoostManager;
    public GameObject AdmobManager;
    public GameObject GASysTracker;
    public GameObject GameCenterManager;
    
    int levelToLoad = 1;
    
	/// <summary>
	/// Static, so once cleared it stays false across scene loads for the rest of the process.
	/// </summary>
	public static bool firstLaunch = true;
    
	void Start ()
	{
        if(firstLaunch)
		{
            ImmersiveMode.AddCurrentActivity();
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
			GASysTracker.SetActive(true);
			ChartBoostManager.SetActive(true);
			AdmobManager.SetActive(true);
			GameCenterManager.SetActive(true);
			
			// Set prefs
            PreviewLabs.PlayerPrefs.SetBool("HideDefaultAd", true);
            firstLaunch = false;
			levelToLoad = 1; 
			
			PreviewLabs.PlayerPrefs.SetFloat("PopUpShowAt", Time.time + 180.0f); //3 minutes
			
			//Save all values
			PreviewLabs.PlayerPrefs.Flush();
			
			// Analytics
			GA.API.Design.NewEvent("BootUp:Android");
		}
        else
        {
            //Not destroyed inside unity for some reason, need to kill all objects seperately
            Destroy(GASysTracker);
			Destroy(ChartBoostManager);
			Destroy(AdmobManager);
			Destroy(GameCenterManager);
			
            levelToLoad = PreviewLabs.PlayerPrefs.GetInt("LoadLevel");
        }
        
		// Load the selected scene
		Application.LoadLevelAsync(levelToLoad);
	}
}
