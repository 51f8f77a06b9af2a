/*
 * Freezes the rigidbody while GameUIManager reports the game on hold. The first held step saves
 * velocity and turns off gravity. The first free step restores both.
 */
using UnityEngine;

public class PauseAirplane : MonoBehaviour
{
	private Vector3 saveVelocity		= Vector3.zero;
	private bool    restorePending		= false;
	/// <summary>
	/// Starts true, so the first hold saves velocity.
	/// </summary>
	private bool    savePending			= true;
	
	private void FixedUpdate () {
		if ( !GameUIManager.IsGameOnHold() ) {
			if(restorePending) {
				this.rigidbody.velocity		= saveVelocity;
				this.rigidbody.useGravity	= true;
				restorePending				= false;
				savePending					= true;
			}
		}
		else {
			if(savePending) {
				saveVelocity				= this.rigidbody.velocity;
				this.rigidbody.useGravity	= false;
				restorePending				= true;
				savePending					= false;
			}
			
			// Zeroed on every held step, not just the first.
			this.rigidbody.velocity			= Vector3.zero;
			this.rigidbody.angularVelocity	= Vector3.zero;
		}
	}
	
	/// <summary>
	/// The next resume then restores zero velocity.
	/// </summary>
	public void Reset() {
		saveVelocity	= Vector3.zero;
	}
}
