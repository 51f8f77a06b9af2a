using UnityEngine;

/// <summary>
/// Marks the plane as being in the game-over zone; the 0.1 s timers cut down how often the shared
/// flag is written.
/// </summary>
public class EndGame : MonoBehaviour {
	private float spamTimer = 0f;
	private float spamTimer2 = 0f;

	void OnTriggerEnter (Collider other) {
		if (!GameUIManager.IsGameOnHold () && spamTimer < Time.time) {
			GameUIManager.airplaneEnteredGameOverZone = true;
			spamTimer = Time.time + 0.1f;
		}
	}

	void OnTriggerStay (Collider other) {
		if (!GameUIManager.IsGameOnHold () && spamTimer2 < Time.time) {
			if (!GameUIManager.airplaneEnteredGameOverZone) {
				GameUIManager.airplaneEnteredGameOverZone = true;
			}
			spamTimer2 = Time.time + 0.1f;
		}
	}

	/// <summary>
	/// Always clears the flag; it restarts the enter timer, so an enter right after it is left to
	/// OnTriggerStay.
	/// </summary>
	void OnTriggerExit (Collider other) {
		if (!GameUIManager.IsGameOnHold ()) {
			GameUIManager.airplaneEnteredGameOverZone = false;
			spamTimer = Time.time + 0.1f;
		}
	}
}
