using UnityEngine;

public class FlightBoundsWall : MonoBehaviour {

	public FlightBounds airplane;
	/// <summary>
	/// Static, so only the first wall hit in the process calls HitFlightBound; it is never reset,
	/// not even when a scene reloads.
	/// </summary>
	private static bool doOnce = true;

	void OnTriggerEnter(Collider col) {
		if(doOnce && col.gameObject.layer == 9) {
			doOnce = false;
			airplane.HitFlightBound();
		}
	}
}
