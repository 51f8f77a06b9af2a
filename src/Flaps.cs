/*
 * Toggles a pair of flap models and their aerofoil objects. TriggerFlaps flips the state, records
 * the switch time and marks that a new target is due. Update then fixes each flap's target x once:
 * it moves down by flapsDownAngleInRad when the flaps are on, or is set to 0 when they are off.
 * Every frame, it slerps the model's local rotation toward its current rotation with x replaced.
 * The aerofoils are active only while the flaps are on.
 */
using UnityEngine;

public class Flaps : MonoBehaviour {
	public Transform flapRightModel;
	public Transform flapLeftModel;
	public GameObject flapsAerofoilRight;
	public GameObject flapsAerofoilLeft;
	private Quaternion initalRotRight;
	private Quaternion initalRotLeft;
	private Quaternion downOrientRight;
	private Quaternion downOrientLeft;
	private Quaternion currentTargetRight;
	private Quaternion currentTargetLeft;
	private bool flapsAreOn = false;
	public AudioClip flapsSound;
	public float flapsDownAngleInRad = 0.35f;
	float flapsApplied = 0.0f;
	private bool setOnce = false;
	private float currentFlapSettingR;
	private float currentFlapSettingL;
	private float switchedAt;

	void Start () {
	}

	public bool TriggerFlaps () {
		FlapsSwitch ();
		return flapsAreOn;
	}

	void Update () {
		if (flapsAreOn) {

			currentTargetRight = flapRightModel.localRotation;
			currentTargetLeft = flapLeftModel.localRotation;
			// The target x is computed once per toggle from the flap's rotation at that frame.
			// With x at 0.1 and an angle of 0.35 it becomes 0.45, or -0.25 for the right flap on
			// an object named SeaPlane and for the left flap on one named BeechCraft.
			if (setOnce) {
				setOnce = false;

				// set flap setting and only allow once per flap pres.
				if (rigidbody.gameObject.name == "SeaPlane") {
					currentFlapSettingR = currentTargetRight.x - flapsDownAngleInRad;
				} else {
					currentFlapSettingR = currentTargetRight.x + flapsDownAngleInRad;
				}

				if (rigidbody.gameObject.name == "BeechCraft") {
					currentFlapSettingL = currentTargetLeft.x - flapsDownAngleInRad;
				} else {
					currentFlapSettingL = currentTargetLeft.x + flapsDownAngleInRad;
				}
			}

		} else {

			currentTargetRight = flapRightModel.localRotation;
			currentTargetLeft = flapLeftModel.localRotation;
			if (setOnce) {
				setOnce = false;

				// set flap setting and only allow once per flap pres.
				currentFlapSettingR = 0f;
				currentFlapSettingL = 0f;
			}
		}

		currentTargetRight.x = currentFlapSettingR;
		currentTargetLeft.x = currentFlapSettingL;

		// Move this sections flaps to orientation
		flapRightModel.localRotation = Quaternion.Slerp(flapRightModel.localRotation, currentTargetRight, (Time.time - switchedAt) * 0.005f);
		flapLeftModel.localRotation = Quaternion.Slerp(flapLeftModel.localRotation, currentTargetLeft, (Time.time - switchedAt) * 0.005f);
	}
	
	void FlapsSwitch () {
		switchedAt = Time.time;
		if (flapsAreOn) {
			flapsAreOn = false;
			setOnce = true;
			currentTargetRight = initalRotRight;
			currentTargetLeft = initalRotLeft;
			flapsAerofoilRight.SetActive(false);
			flapsAerofoilLeft.SetActive(false);
		} else {
			flapsAreOn = true;
			setOnce = true;
			currentTargetRight = downOrientRight;
			currentTargetLeft = downOrientLeft;
			flapsAerofoilRight.SetActive(true);
			flapsAerofoilLeft.SetActive(true);
		}
	}
}
