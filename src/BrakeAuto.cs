using UnityEngine;

public class BrakeAuto : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
        // The fixed brake torque keeps the wheel from rolling.
        GetComponent<WheelCollider>().brakeTorque = 5000f;
	}
	
}
