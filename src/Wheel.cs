using UnityEngine;
using System.Collections;

public class Wheel : MonoBehaviour {
 
private float slide=1f;
private WheelCollider wC;
private WheelFrictionCurve curve;
[HideInInspector]
public static bool allowGameToEnd=true;
public bool parentWheel;
public AudioSource screechAudio;
private float velMag;
private float wheelLinSpeed;
private bool tiresHaveScreeched=false;
private int stoppedCheckCount=0;

	// Use this for initialization
	void Start () {	
		wC=GetComponent<WheelCollider>();	
	 } 	
 
	void FixedUpdate () {
		if (!GameUIManager.IsGameOnHold()) {
			// velocity controls the tire slip and the on landing screeching
			velMag = wC.attachedRigidbody.velocity.magnitude;		
			curve = wC.sidewaysFriction;
			// Sideways grip weakens as speed rises. At rest it is 0.032, and at 10 m/s it is about
			// 0.012, both times slide.
			curve.stiffness = (0.01f + 0.022f / (velMag + 1)) * slide;
			wC.sidewaysFriction = curve;
		
			// Only the parent wheel screeches, and only once per instance, because the flag is
			// never cleared.
			if (Wheel.allowGameToEnd && parentWheel) {
					if (wC.isGrounded) {
				
							if (!tiresHaveScreeched) {
									screechAudio.Play ();
									tiresHaveScreeched = true;
									StartCoroutine (StopScreech ());
							}
				
				
					} else {
							if (screechAudio.isPlaying) {
									screechAudio.Stop ();			
							}
					}
			}
			if (velMag < 1f && parentWheel) {
					if (wC.isGrounded) {
							if (allowGameToEnd) {
									stoppedCheckCount++;
									// The plane counts as stopped after more than 60 slow grounded
									// physics steps, about 1.2 s at the default 0.02 s step. The
									// counter resets when the wheel leaves the ground or speeds up.
									if (stoppedCheckCount > 60) {
											GameUIManager.planeHasStoppedSafely = true;
									}
							}
					} else {
							stoppedCheckCount = 0;		
					}
			} else {
					stoppedCheckCount = 0;
			}
	}
	}
	/// <summary>
	/// This cuts the landing screech off after half a second.
	/// </summary>
	IEnumerator StopScreech(){
		yield return new WaitForSeconds(0.5f);
				if (screechAudio.isPlaying) {
						screechAudio.Stop ();			
				}
	}
	
	
	public static void PreventGameEnd(){
		Wheel.allowGameToEnd=false;
	}
	
	public static void ActivateGameEnd(){
		Wheel.allowGameToEnd=true;
	}
}
