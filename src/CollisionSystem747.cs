/*
 * Turns the plane's collisions into hit effects, hit scores and a crash, and tracks ground contact
 * to detect a safe stop. OnCollisionEnter rates the first qualifying contact as soft, medium or
 * hard by its impact speed. A hard hit, or an outside call to HardCollisionExt, runs
 * HardCollision, which explodes and hides the model, freezes the body and starts Death to flag the
 * crash for GameUIManager. The Ground-tagged collision callbacks keep a static contact flag that
 * FixedUpdate uses for ground audio and a stop counter.
 */
using UnityEngine;
using System.Collections;

public class CollisionSystem747 : MonoBehaviour {

	public GameObject hardHitEffect;
	public GameObject mediumHitEffect;
	public GameObject softHitEffect;
	public AudioClip hardHitSound;
	public AudioClip mediumHitSound;
	public AudioClip softHitSound;
	public AudioSource collisionAudio;
	public AudioSource groundAudio;
	private ExploderObject exploder;
	public GameObject AnimatedPartsClosed;
	public GameObject AB1;
	public GameObject AB2;
	public GameObject AB3;
	public GameObject AB4;
	public GameObject LG1;
	public GameObject LG2;
	public GameObject LG3;
	public GameObject LG4;
	public GameObject LG5;
	public GameObject Flap1;
	public GameObject Flap2;
	public GameObject Flap3;
	public GameObject Flap4;
	public GameObject model;
	public GameObject dynamics;
	private bool deathEffectPassed = false;
	private float impulseVel;
	/// <summary>
	/// Static, so every instance and Grounded read one shared value; Start clears it for each
	/// scene.
	/// </summary>
	private static bool contactWithGround;
	private int stoppedCheckCount;
	/// <summary>
	/// Running totals: each soft hit adds 100 and each medium hit adds 500; Start zeroes both.
	/// </summary>
	public static float softHits = 0f;
	public static float medHits = 0f;
	/// <summary>
	/// When false, FixedUpdate never counts toward a safe stop; PreventGameEnd and ActivateGameEnd
	/// switch it.
	/// </summary>
	[HideInInspector]
	public static bool allowGameToEnd = true;

	void Start () {
		exploder = GameObject.Find("Exploder").GetComponent<ExploderObject>();
		contactWithGround = false;
		softHits = 0f;
		medHits = 0f;
	}

	void FixedUpdate () {
		if (!GameUIManager.IsGameOnHold ()) {
			if (contactWithGround) {
				// Volume is speed over 100, clamped: a speed of 30 gives 0.3, and 150 gives 1.
				groundAudio.volume = Mathf.Clamp(rigidbody.velocity.magnitude / 100, 0f, 1f);

				if (allowGameToEnd) {
					// if near zero speed apply to stop count
					if (rigidbody.velocity.magnitude < 1) {
						stoppedCheckCount++;
						// Needs 61 grounded physics steps in a row below 1 unit/s; a faster step
						// or losing ground contact resets the count, while a hold only pauses it.
						if (stoppedCheckCount > 60) {
							GameUIManager.planeHasStoppedSafely = true;
						}
					} else {
						stoppedCheckCount = 0;
					}
				}
			} else {
				stoppedCheckCount = 0;
			}
		} else {
			// turn sound off, but don't disable it.
			if (groundAudio.isPlaying) {
				groundAudio.Stop ();
			}
		}
	}
	
	void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.CompareTag("Ground")) {
			contactWithGround = true;
			if (!groundAudio.isPlaying && !GameUIManager.IsGameOnHold ()) {
				groundAudio.Play();
			}
		}

		if (collision.contacts.Length > 0) {
			foreach (ContactPoint contact in collision.contacts) {

				// Closing speed along the contact normal: relative velocity (0,25,0) on normal
				// (0,1,0) gives 25, a hard hit; motion along the surface adds nothing, and a
				// negative value matches no band.
				impulseVel = Vector3.Dot(collision.relativeVelocity,contact.normal);
				
				// Each branch returns, so only the first contact that reaches a band is handled.
				// The bands are 20 and up for hard, 4 to under 20 for medium, and above 0.5 to
				// under 4 for soft; nothing happens once the death effect has passed.
				if (impulseVel >= 20f && !deathEffectPassed) {
					HardCollision(contact.point);
					return;
				} else if (impulseVel >= 4f && impulseVel < 20f && !deathEffectPassed) {
					GameObject medium = CFX_SpawnSystem.GetNextObject(mediumHitEffect, true);
					medium.transform.position = contact.point;
					collisionAudio.PlayOneShot(mediumHitSound);
					medHits = medHits + 500f;
					return;
				} else if (impulseVel > 0.5f && impulseVel < 4f && !deathEffectPassed) {
					GameObject soft = CFX_SpawnSystem.GetNextObject(softHitEffect, true);
					soft.transform.position = contact.point;
					collisionAudio.PlayOneShot(softHitSound);
					softHits = softHits + 100f;
					return;
				}
			}
		}
	}

	public void HardCollision (Vector3 center) {
		exploder.gameObject.transform.position = center;
		// Read before the velocity is zeroed below, so the debris gets 40% of the impact velocity:
		// (0,0,-50) gives (0,0,-20).
		exploder.ForceVector = rigidbody.velocity*0.4f;
		exploder.Explode();
		dynamics.SetActive(false);
		AnimatedPartsClosed.SetActive(false);
		AB1.SetActive(false);
		AB2.SetActive(false);
		AB3.SetActive(false);
		AB4.SetActive(false);
		LG1.SetActive(false);
		LG2.SetActive(false);
		LG3.SetActive(false);
		LG4.SetActive(false);
		LG5.SetActive(false);
		Flap1.SetActive(false);
		Flap2.SetActive(false);
		Flap3.SetActive(false);
		Flap4.SetActive(false);
		rigidbody.drag = 2.0f;
		rigidbody.angularDrag = 2.0f;
		rigidbody.useGravity = false;
		rigidbody.velocity = Vector3.zero;
		// Stops OnCollisionEnter from rating any later hit.
		deathEffectPassed = true;
		StartCoroutine(Death());
	}

	public void HardCollisionExt() {
		HardCollision (this.transform.position);
	}

	void OnCollisionStay (Collision collision) {
		if (collision.gameObject.CompareTag("Ground")) {
			contactWithGround = true;
			if (!groundAudio.isPlaying && !GameUIManager.IsGameOnHold ()) {
				groundAudio.Play();
			}
		}
	}
	
	void OnCollisionExit (Collision collision) {
		if (collision.gameObject.CompareTag("Ground")) {
			contactWithGround = false;
			stoppedCheckCount = 0;
			if (groundAudio.isPlaying) {
				groundAudio.Stop();
			}
		}
	}

	public static bool Grounded () {
		return contactWithGround;
	}

	/// <summary>
	/// The model is hidden and the crash flag set 0.2 s after the sound and effect start.
	/// </summary>
	IEnumerator Death () {
		collisionAudio.PlayOneShot(hardHitSound, 0.4f);
		GameObject effect = CFX_SpawnSystem.GetNextObject(hardHitEffect, true);
		effect.transform.position = this.transform.position;
		
		yield return new WaitForSeconds(0.2f);
		model.SetActive(false);
		GameUIManager.planeHasCrashed = true;
	}

	public static void PreventGameEnd () {
		allowGameToEnd = false;
	}

	public static void ActivateGameEnd () {
		allowGameToEnd = true;
	}
}
