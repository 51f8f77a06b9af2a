using UnityEngine;

/// <summary>
/// Marks the plane as being in the game-over zone; the 0.1 s timers cut down how often the shared
/// flag is written.
/// </summary>
public class EndGame : MonoBehaviour {
	private float enterTimer = 0f;
	private float stayTimer = 0f;

	void OnTriggerEnter (Collider other) {
		if (!GameUIManager.IsGameOnHold () && enterTimer < Time.time) {
			GameUIManager.airplaneEnteredGameOverZone = true;
			enterTimer = Time.time + 0.1f;
		}
	}

	void OnTriggerStay (Collider other) {
		if (!GameUIManager.IsGameOnHold () && stayTimer < Time.time) {
			if (!GameUIManager.airplaneEnteredGameOverZone) {
				GameUIManager.airplaneEnteredGameOverZone = true;
			}
			stayTimer = Time.time + 0.1f;
		}
	}

	/// <summary>
	/// Always clears the flag; it restarts the enter timer, so an enter right after it is left to
	/// OnTriggerStay.
	/// </summary>
	void OnTriggerExit (Collider other) {
		if (!GameUIManager.IsGameOnHold ()) {
			GameUIManager.airplaneEnteredGameOverZone = false;
			enterTimer = Time.time + 0.1f;
		}
	}
}
