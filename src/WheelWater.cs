using UnityEngine;

public class WheelWater : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Objects on layer 9 do not collide with each other.
		Physics.IgnoreLayerCollision(9,9);
	}
}
