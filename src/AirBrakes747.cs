using UnityEngine;

/// <summary>
/// Toggles the 747's air brakes; the air-brake objects are active only while the brakes are out.
/// </summary>
public class AirBrakes747 : MonoBehaviour {
	public GameObject airBrakesRight;
	public GameObject airBrakesLeft;
	private bool airBrakesAreOut = false;

	void Start () {
		airBrakesRight.SetActive(false);
		airBrakesLeft.SetActive(false);
	}

	public bool TriggerAirBrake () {
		airBrakesAreOut = !airBrakesAreOut;
		airBrakesRight.SetActive(airBrakesAreOut);
		airBrakesLeft.SetActive(airBrakesAreOut);
		return airBrakesAreOut;
	}
}
