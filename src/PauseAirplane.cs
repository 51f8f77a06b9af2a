using UnityEngine;

public class PauseAirplane : MonoBehaviour
{
	private Vector3 saveVelocity		= Vector3.zero;
	private bool    doOnce1				= false;
	/// <summary>
	/// The two flags alternate so each branch's setup runs once per hold or release.
	/// </summary>
	private bool    doOnce2				= true;
	
	private void FixedUpdate () {
		if ( !GameUIManager.IsGameOnHold() ) {
			if(doOnce1) {
				this.rigidbody.velocity		= saveVelocity;
				this.rigidbody.useGravity	= true;
				doOnce1						= false;
				doOnce2						= true;
			}
		}
		else {
			if(doOnce2) {
				saveVelocity				= this.rigidbody.velocity;
				this.rigidbody.useGravity	= false;
				doOnce1						= true;
				doOnce2						= false;
			}
			
			// Zeroed on every physics step of the hold, so forces cannot creep the plane along.
			this.rigidbody.velocity			= Vector3.zero;
			this.rigidbody.angularVelocity	= Vector3.zero;
		}
	}
	
	public void Reset() {
		// Only the stored velocity is cleared; if called mid-hold, the release applies zero
		// velocity.
		saveVelocity	= Vector3.zero;
	}
}
