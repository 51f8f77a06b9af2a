using UnityEngine;

/// <summary>
/// Holds the state a flight shares: pause, the control scheme, and how the flight ended. Start
/// resets it for each flight; when the flight ends, its result is added once to the pilot's totals
/// that the Stats page shows.
/// </summary>
public class GameUIManager : MonoBehaviour {
	public static bool pausedMode;
	public static bool touchControls;
	public static bool planeHasCrashed;
	public static bool planeHasStoppedSafely;
	public static bool airplaneEnteredGameOverZone;
	private float flightStartTime;
	private bool resultSaved = false;

	void Start () {
		// Statics outlive scene loads, so each new flight resets them here.
		pausedMode = false;
		planeHasCrashed = false;
		planeHasStoppedSafely = false;
		airplaneEnteredGameOverZone = false;

		// The Options page stores true for touch controls and the slider's tilt sensitivity.
		touchControls = PreviewLabs.PlayerPrefs.GetBool("Controls");
		InputMobile.UpdateSensitivity(PreviewLabs.PlayerPrefs.GetFloat("TiltSensitivity", 0.7f));
		flightStartTime = Time.time;
	}

	void Update () {
		if (!resultSaved && (planeHasCrashed || planeHasStoppedSafely)) {
			resultSaved = true;
			if (planeHasCrashed) {
				PreviewLabs.PlayerPrefs.SetInt("TotalCrashes", PreviewLabs.PlayerPrefs.GetInt("TotalCrashes") + 1);
			} else {
				PreviewLabs.PlayerPrefs.SetInt("TotalLandings", PreviewLabs.PlayerPrefs.GetInt("TotalLandings") + 1);
			}
			PreviewLabs.PlayerPrefs.SetFloat("TotalTime", PreviewLabs.PlayerPrefs.GetFloat("TotalTime") + Time.time - flightStartTime);

			// The 747 flights score their hits in CollisionSystem747, the others in CollisionSystem.
			float damage = CollisionSystem.softHits + CollisionSystem.medHits;
			if (FindObjectOfType<CollisionSystem747>() != null) {
				damage = CollisionSystem747.softHits + CollisionSystem747.medHits;
			}
			PreviewLabs.PlayerPrefs.SetFloat("TotalDamage", PreviewLabs.PlayerPrefs.GetFloat("TotalDamage") + damage);
			PreviewLabs.PlayerPrefs.Flush();
		}
	}

	/// <summary>
	/// True while paused, and for good once the plane has crashed or stopped safely.
	/// </summary>
	public static bool IsGameOnHold () {
		return pausedMode || planeHasCrashed || planeHasStoppedSafely;
	}
}
