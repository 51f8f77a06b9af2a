/*
 * Moves a four-section flap set with legacy Animation clips. Start hides the four wing objects and
 * caches one clip name per animated part. Each TriggerFlaps call flips the state and runs all
 * twelve parts' clips together: forward to extend, or backward from their end to retract. It also
 * turns the wing objects on or off to match, and the returned bool gives the caller the new state.
 */
using UnityEngine;

public class Flaps747 : MonoBehaviour {
	public GameObject flapsLeft1Pylon;
	public GameObject flapsLeft1Bottom;
	public GameObject flapsLeft1Top;
	public GameObject flapsLeft2Pylon;
	public GameObject flapsLeft2Bottom;
	public GameObject flapsLeft2Top;
	public GameObject flapsRight1Pylon;
	public GameObject flapsRight1Bottom;
	public GameObject flapsRight1Top;
	public GameObject flapsRight2Pylon;
	public GameObject flapsRight2Bottom;
	public GameObject flapsRight2Top;
	public GameObject flapsWingLeft1;
	public GameObject flapsWingLeft2;
	public GameObject flapsWingRight1;
	public GameObject flapsWingRight2;
	/// <summary>
	/// Each cached name is the flap object's name, since a component's name is its GameObject's. It
	/// is used as the clip state key, so each object's clip must carry its object's name.
	/// </summary>
	private string left1PylonAniName;
	private string left1BottomAniName;
	private string left1TopAniName;
	private string left2PylonAniName;
	private string left2BottomAniName;
	private string left2TopAniName;
	private string right1PylonAniName;
	private string right1BottomAniName;
	private string right1TopAniName;
	private string right2PylonAniName;
	private string right2BottomAniName;
	private string right2TopAniName;
	private bool flapsAreOn = false;
	public AudioClip flapsSound;

	void Start () {
		// The wing objects start hidden, matching the flaps' initial up state.
		flapsWingLeft1.SetActive (false);
		flapsWingLeft2.SetActive (false);
		flapsWingRight1.SetActive (false);
		flapsWingRight2.SetActive (false);

		// Each of the twelve parts needs an Animation component, or this line throws.
		left1PylonAniName = flapsLeft1Pylon.animation.name;
		left1BottomAniName = flapsLeft1Bottom.animation.name;
		left1TopAniName = flapsLeft1Top.animation.name;
		left2PylonAniName = flapsLeft2Pylon.animation.name;
		left2BottomAniName = flapsLeft2Bottom.animation.name;
		left2TopAniName = flapsLeft2Top.animation.name;
		right1PylonAniName = flapsRight1Pylon.animation.name;
		right1BottomAniName = flapsRight1Bottom.animation.name;
		right1TopAniName = flapsRight1Top.animation.name;
		right2PylonAniName = flapsRight2Pylon.animation.name;
		right2BottomAniName = flapsRight2Bottom.animation.name;
		right2TopAniName = flapsRight2Top.animation.name;
	}

	/// <summary>
	/// Returns the state after the toggle: true means the flaps are now extending.
	/// </summary>
	public bool TriggerFlaps () {
		Flaps();
		return flapsAreOn;
	}

	void Flaps () {
		// flapsAreOn holds the state before the toggle, so true here means the flaps go up.
		if (flapsAreOn) { 
			flapsAreOn = false;

			// Retracting jumps each clip to its end and plays it at speed -1, so all twelve parts
			// animate back from fully out to the start pose, even if extension had not finished.
			flapsLeft1Pylon.animation [left1PylonAniName].time = flapsLeft1Pylon.animation [left1PylonAniName].length;
			flapsLeft1Pylon.animation [left1PylonAniName].speed = -1;
			flapsLeft1Bottom.animation [left1BottomAniName].time = flapsLeft1Bottom.animation [left1BottomAniName].length;
			flapsLeft1Bottom.animation [left1BottomAniName].speed = -1;
			flapsLeft1Top.animation [left1TopAniName].time = flapsLeft1Top.animation [left1TopAniName].length;
			flapsLeft1Top.animation [left1TopAniName].speed = -1;
			flapsLeft2Pylon.animation [left2PylonAniName].time = flapsLeft2Pylon.animation [left2PylonAniName].length;
			flapsLeft2Pylon.animation [left2PylonAniName].speed = -1;
			flapsLeft2Bottom.animation [left2BottomAniName].time = flapsLeft2Bottom.animation [left2BottomAniName].length;
			flapsLeft2Bottom.animation [left2BottomAniName].speed = -1;
			flapsLeft2Top.animation [left2TopAniName].time = flapsLeft2Top.animation [left2TopAniName].length;
			flapsLeft2Top.animation [left2TopAniName].speed = -1;
			flapsRight1Pylon.animation [right1PylonAniName].time = flapsRight1Pylon.animation [right1PylonAniName].length;
			flapsRight1Pylon.animation [right1PylonAniName].speed = -1;
			flapsRight1Bottom.animation [right1BottomAniName].time = flapsRight1Bottom.animation [right1BottomAniName].length;
			flapsRight1Bottom.animation [right1BottomAniName].speed = -1;
			flapsRight1Top.animation [right1TopAniName].time = flapsRight1Top.animation [right1TopAniName].length;
			flapsRight1Top.animation [right1TopAniName].speed = -1;
			flapsRight2Pylon.animation [right2PylonAniName].time =  flapsRight2Pylon.animation [right2PylonAniName].length;
			flapsRight2Pylon.animation [right2PylonAniName].speed = -1;
			flapsRight2Bottom.animation [right2BottomAniName].time = flapsRight2Bottom.animation [right2BottomAniName].length;
			flapsRight2Bottom.animation [right2BottomAniName].speed = -1;
			flapsRight2Top.animation [right2TopAniName].time = flapsRight2Top.animation [right2TopAniName].length;
			flapsRight2Top.animation [right2TopAniName].speed = -1;

			// CrossFade blends into each reversed state.
			flapsLeft1Pylon.animation.CrossFade (left1PylonAniName);
			flapsLeft1Bottom.animation.CrossFade (left1BottomAniName);
			flapsLeft1Top.animation.CrossFade (left1TopAniName);
			flapsLeft2Pylon.animation.CrossFade (left2PylonAniName);
			flapsLeft2Bottom.animation.CrossFade (left2BottomAniName);
			flapsLeft2Top.animation.CrossFade (left2TopAniName);
			flapsRight1Pylon.animation.CrossFade (right1PylonAniName);
			flapsRight1Bottom.animation.CrossFade (right1BottomAniName);
			flapsRight1Top.animation.CrossFade (right1TopAniName);
			flapsRight2Pylon.animation.CrossFade (right2PylonAniName);
			flapsRight2Bottom.animation.CrossFade (right2BottomAniName);
			flapsRight2Top.animation.CrossFade (right2TopAniName);
			// The wing objects are hidden as retraction starts, not when it ends.
			flapsWingLeft1.SetActive(false);
			flapsWingLeft2.SetActive (false);
			flapsWingRight1.SetActive(false);
			flapsWingRight2.SetActive (false);
		} else {
			flapsAreOn = true;

			// Extending only sets the speed to 1 before CrossFade; the state's time is left as it
			// stands.
			flapsLeft1Pylon.animation [left1PylonAniName].speed = 1;
			flapsLeft1Bottom.animation [left1BottomAniName].speed = 1;
			flapsLeft1Top.animation [left1TopAniName].speed = 1;
			flapsLeft2Pylon.animation [left2PylonAniName].speed = 1;
			flapsLeft2Bottom.animation [left2BottomAniName].speed = 1;
			flapsLeft2Top.animation [left2TopAniName].speed = 1;
			flapsRight1Pylon.animation [right1PylonAniName].speed = 1;
			flapsRight1Bottom.animation [right1BottomAniName].speed = 1;
			flapsRight1Top.animation [right1TopAniName].speed = 1;
			flapsRight2Pylon.animation [right2PylonAniName].speed = 1;
			flapsRight2Bottom.animation [right2BottomAniName].speed = 1;
			flapsRight2Top.animation [right2TopAniName].speed = 1;

			flapsLeft1Pylon.animation.CrossFade (left1PylonAniName);
			flapsLeft1Bottom.animation.CrossFade (left1BottomAniName);
			flapsLeft1Top.animation.CrossFade (left1TopAniName);
			flapsLeft2Pylon.animation.CrossFade (left2PylonAniName);
			flapsLeft2Bottom.animation.CrossFade (left2BottomAniName);
			flapsLeft2Top.animation.CrossFade (left2TopAniName);
			flapsRight1Pylon.animation.CrossFade (right1PylonAniName);
			flapsRight1Bottom.animation.CrossFade (right1BottomAniName);
			flapsRight1Top.animation.CrossFade (right1TopAniName);
			flapsRight2Pylon.animation.CrossFade (right2PylonAniName);
			flapsRight2Bottom.animation.CrossFade (right2BottomAniName);
			flapsRight2Top.animation.CrossFade (right2TopAniName);
			// The wing objects show as soon as extension starts.
			flapsWingLeft1.SetActive(true);
			flapsWingLeft2.SetActive (true);
			flapsWingRight1.SetActive(true);
			flapsWingRight2.SetActive (true);
		}
	}
}
