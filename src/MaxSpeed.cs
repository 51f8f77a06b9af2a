/*
 * Limits this object's rigidbody speed to maxSpeed each physics step, keeping its direction.
 */
using UnityEngine;

public class MaxSpeed : MonoBehaviour
{
	public float maxSpeed = 30;
	
	void FixedUpdate() {
		if(this.rigidbody.velocity.magnitude > maxSpeed) {
			this.rigidbody.velocity = this.rigidbody.velocity.normalized * maxSpeed;
		}
	}
}
