using UnityEngine;

public class FlightBoundsWall : MonoBehaviour {

	public FlightBounds airplane;
	/// <summary>
	/// Static, so only the first wall hit in a flight calls HitFlightBound; Start resets it for
	/// each new flight.
	/// </summary>
	private static bool doOnce = true;

	void Start () {
		doOnce = true;
	}

	void OnTriggerEnter(Collider col) {
		if(doOnce && col.gameObject.layer == 9) {
			doOnce = false;
			airplane.HitFlightBound();
		}
	}
}
