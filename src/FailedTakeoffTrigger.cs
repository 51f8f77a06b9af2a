/*
 * Scripts a takeoff failure. From scene start the stop-based game end is held back, and the first
 * layer-9 collider to enter this trigger sets off two parallel coroutines. They blow up engines 1
 * and 2 in four blasts each, with rising volume, and then disable them. The game end is allowed
 * again once engine 1 is gone. About 45 s later, unless the game is on hold, engines 3 and 4 fail
 * the same way. Disabling the component also allows the end again.
 */
using UnityEngine;
using System.Collections;

public class FailedTakeoffTrigger : MonoBehaviour {

	public GameObject engineToFail1;
	public GameObject engineToFail2;
	public GameObject engineToFail3;
	public GameObject engineToFail4;
	public GameObject explosion;
	public AudioClip hardHitSound;
	public AudioSource collisionAudio;
	/// <summary>
	/// Limits the sequence to the first qualifying entry.
	/// </summary>
	private bool doOnce = true;

	/// <summary>
	/// Ending on a stop is blocked from scene start until engine 1 has been destroyed or the level ends.
	/// </summary>
	void Start () {
		CollisionSystem747.PreventGameEnd ();
		// Both CollisionSystem747's flag and Wheel's are switched together here and everywhere
		// below.
		Wheel.PreventGameEnd ();
	}

	/// <summary>
	/// Restores ending on a stop for both flags if the component is disabled before engine 1 is
	/// gone.
	/// </summary>
	void OnDisable () {
		CollisionSystem747.ActivateGameEnd ();
		Wheel.ActivateGameEnd ();
	}

	void OnTriggerEnter(Collider col) {
		if(doOnce && col.gameObject.layer == 9) {
			doOnce = false;
			StartCoroutine(EngineDeath1 ());
			StartCoroutine(EngineDeath2 ());
		}
	}

	/// <summary>
	/// Engine 1 blasts at 0, 1.2, 1.5 and 2.3 s after the trigger. After the 45.2 s wait, engine 3
	/// blasts at 47.5, 48.5, 49.3 and 49.6 s, so engines 3 and 4 both go out at 49.6 s.
	/// </summary>
	IEnumerator EngineDeath1 (){
		collisionAudio.PlayOneShot(hardHitSound, 0.4f);
		Instantiate(explosion, engineToFail1.transform.position, engineToFail1.transform.rotation);
		yield return new WaitForSeconds (1.2f);
		collisionAudio.PlayOneShot(hardHitSound, 0.5f);
		Instantiate(explosion, engineToFail1.transform.position, engineToFail1.transform.rotation);
		yield return new WaitForSeconds (0.3f);
		collisionAudio.PlayOneShot(hardHitSound, 0.6f);
		Instantiate(explosion, engineToFail1.transform.position, engineToFail1.transform.rotation);
		yield return new WaitForSeconds (0.8f);
		collisionAudio.PlayOneShot(hardHitSound, 0.8f);
		Instantiate(explosion, engineToFail1.transform.position, engineToFail1.transform.rotation);
		engineToFail1.SetActive (false);

		// Ending on a stop becomes possible about 2.3 s after the trigger, just after engine 1 is
		// disabled.
		CollisionSystem747.ActivateGameEnd ();
		Wheel.ActivateGameEnd ();
		// A hold is checked only right after the engine loss and again after the long wait; a hold
		// that starts during a blast sequence does not stop it.
		if (checkGameStatus()) {
			yield break;
		}
		yield return new WaitForSeconds (45.2f);

		if (checkGameStatus()) {
			yield break;
		}

		collisionAudio.PlayOneShot(hardHitSound, 0.4f);
		Instantiate(explosion, engineToFail3.transform.position, engineToFail3.transform.rotation);
		yield return new WaitForSeconds (1f);
		collisionAudio.PlayOneShot(hardHitSound, 0.5f);
		Instantiate(explosion, engineToFail3.transform.position, engineToFail3.transform.rotation);
		yield return new WaitForSeconds (0.8f);
		collisionAudio.PlayOneShot(hardHitSound, 0.6f);
		Instantiate(explosion, engineToFail3.transform.position, engineToFail3.transform.rotation);
		yield return new WaitForSeconds (0.3f);
		collisionAudio.PlayOneShot(hardHitSound, 0.8f);
		Instantiate(explosion, engineToFail3.transform.position, engineToFail3.transform.rotation);
		engineToFail3.SetActive (false);
	}

	/// <summary>
	/// Starts 0.2 s later, so engine 2 blasts at 0.2, 1.2, 2.0 and 2.3 s; 45 s after that, engine 4
	/// follows from 47.3 s.
	/// </summary>
	IEnumerator EngineDeath2 (){
		yield return new WaitForSeconds (0.2f);
		collisionAudio.PlayOneShot(hardHitSound, 0.4f);
		Instantiate(explosion, engineToFail2.transform.position, engineToFail2.transform.rotation);
		yield return new WaitForSeconds (1f);
		collisionAudio.PlayOneShot(hardHitSound, 0.5f);
		Instantiate(explosion, engineToFail2.transform.position, engineToFail2.transform.rotation);
		yield return new WaitForSeconds (0.8f);
		collisionAudio.PlayOneShot(hardHitSound, 0.6f);
		Instantiate(explosion, engineToFail2.transform.position, engineToFail2.transform.rotation);
		yield return new WaitForSeconds (0.3f);
		collisionAudio.PlayOneShot(hardHitSound, 0.8f);
		Instantiate(explosion, engineToFail2.transform.position, engineToFail2.transform.rotation);
		engineToFail2.SetActive (false);

		if (checkGameStatus()) {
			yield break;
		}
		yield return new WaitForSeconds (45f);

		if (checkGameStatus()) {
			yield break;
		}

		collisionAudio.PlayOneShot(hardHitSound, 0.4f);
		Instantiate(explosion, engineToFail4.transform.position, engineToFail4.transform.rotation);
		yield return new WaitForSeconds (1.2f);
		collisionAudio.PlayOneShot(hardHitSound, 0.5f);
		Instantiate(explosion, engineToFail4.transform.position, engineToFail4.transform.rotation);
		yield return new WaitForSeconds (0.3f);
		collisionAudio.PlayOneShot(hardHitSound, 0.6f);
		Instantiate(explosion, engineToFail4.transform.position, engineToFail4.transform.rotation);
		yield return new WaitForSeconds (0.8f);
		collisionAudio.PlayOneShot(hardHitSound, 0.8f);
		Instantiate(explosion, engineToFail4.transform.position, engineToFail4.transform.rotation);
		engineToFail4.SetActive (false);
	}

	/// <summary>
	/// True while GameUIManager reports a hold; the calling coroutine then ends.
	/// </summary>
	bool checkGameStatus () {
		if (GameUIManager.IsGameOnHold ()) {
			return true;
		}
		return false;
	}
}
