/*
 * Handles the plane flying out of bounds. HitFlightBound shuts down all four engines, shows the
 * fuel warning and starts a countdown that adds the fire warning after 2 s and forces a crash
 * through CollisionSystem747 3 s later. FixedUpdate hides whichever warnings are on during a hold
 * and shows them again when play resumes.
 */
using UnityEngine;
using System.Collections;

public class FlightBounds : MonoBehaviour {

	public GameObject Engine1;
	public GameObject Engine2;
	public GameObject Engine3;
	public GameObject Engine4;
	public CollisionSystem747 collSys;
	public GameObject fuelWarning;
	private bool fuelOn = false;
	public GameObject fireWarning;
	private bool fireOn = false;
	private bool turnedOn = true;

	void Start () {
		fuelWarning.SetActive(false);
		fireWarning.SetActive(false);
	}

	void FixedUpdate () {
		if (!GameUIManager.IsGameOnHold ()) {
			if (!turnedOn) {
				turnedOn = true;
				if (fuelOn) {
					fuelWarning.SetActive(true);
				}
				if (fireOn) {
					fireWarning.SetActive(true);
				}
			}
		} else {
			turnedOn = false;
			if (fuelOn) {
				fuelWarning.SetActive(false);
			}
			if (fireOn) {
				fireWarning.SetActive(false);
			}
		}
	}

	public void HitFlightBound () {
		Engine1.SetActive(false);
		Engine2.SetActive(false);
		Engine3.SetActive(false);
		Engine4.SetActive(false);
		fuelWarning.SetActive(true);
		fuelOn = true;
		StartCoroutine(countDownToDeath());
	}

	IEnumerator countDownToDeath () {
		// The crash comes 5 s after the hit.
		yield return new WaitForSeconds(2);
		fireWarning.SetActive(true);
		fireOn = true;
		yield return new WaitForSeconds(3);
		collSys.HardCollisionExt();

	}
}
