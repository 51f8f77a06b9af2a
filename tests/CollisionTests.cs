/*
 * Drives the plane's collision and wheel scripts by hand: Send builds a Collision whose contacts
 * all sit at P and delivers it by SendMessage, while Rig.Steps and Engine.Run move time on. The
 * hit tests read the scoring bands from the static softHits and medHits totals, the one-shot
 * sounds and the ExploderObject's explosion count. The ground and wheel tests read the rolling and
 * screech sounds and the static planeHasStoppedSafely flag. TaxiThenStop is shared by the airliner
 * and wheel tests, and each passes in its own PreventGameEnd and ActivateGameEnd.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CollisionTests
{
	static readonly Vector3 P = new Vector3(4, 0, 6);   // where every contact lands

	/// <summary>
	/// Each normal becomes one contact at P, kept in the order given. DontRequireReceiver stops the
	/// call from throwing when the plane has no handler for the message, which RequireReceiver
	/// would do in this stub.
	/// </summary>
	static void Send(GameObject plane, string message, GameObject other, Vector3 relative, params Vector3[] normals)
	{
		Collision c = new Collision { gameObject = other, relativeVelocity = relative, contacts = normals.Select(n => new ContactPoint(P, n)).ToArray() };
		plane.SendMessage(message, c, SendMessageOptions.DontRequireReceiver);
	}

	// A hit by a wall at this speed along the contact normal.
	static void Hit(GameObject plane, float speed) { Send(plane, "OnCollisionEnter", Levels.Make("Wall"), new Vector3(0, speed, 0), Vector3.up); }

	static void Ground(GameObject plane, string message)
	{
		// At 0.1 m/s along the normal, the contact stays below the softest hit band of either
		// plane.
		Send(plane, message, GameObject.FindGameObjectWithTag("Ground"), new Vector3(0, 0.1f, 0), Vector3.up);
	}

	static ExploderObject Exploder() { return Object.FindObjectOfType<ExploderObject>(); }

	// The first flight's plane refitted as the airliner, launched and started.
	static GameObject Airliner(out CollisionSystem747 cs)
	{
		GameObject plane = Levels.Flight();
		plane.name = "Airline";
		// Destroy acts at once here, so only the new CollisionSystem747 answers later messages.
		Object.Destroy(plane.GetComponent<CollisionSystem>());
		cs = Rig.Fill(plane.AddComponent<CollisionSystem747>(), plane);
		cs.collisionAudio = plane.AddComponent<AudioSource>();
		cs.groundAudio = plane.AddComponent<AudioSource>();
		plane.GetComponent<AlignToStart>().enabled = false;
		Engine.Frame();
		return plane;
	}

	[Fact]
	public void HardHitExplodesHidesAndThrowsThePlaneBackThenEndsTheFlightASecondLater()
	{
		Host.NewRun();
		GameObject plane = Levels.Flight();
		CollisionSystem cs = plane.GetComponent<CollisionSystem>();
		cs.hardHitSound = new AudioClip();
		Engine.Frame();
		plane.transform.position = new Vector3(1, 2, 3);
		plane.rigidbody.velocity = new Vector3(0, 0, 40);
		// 35 m/s head-on is a hard hit, and the asserts expect the plane that was moving at 40 m/s
		// forward to come back at 20 m/s, half the speed and reversed, with gravity off.
		Send(plane, "OnCollisionEnter", Levels.Make("Tower"), new Vector3(0, 0, 35), Vector3.forward);
		Assert.Equal(1, Exploder().explosions);
		Assert.Equal(plane.transform.position, Exploder().transform.position);
		Assert.False(cs.dynamics.activeSelf || cs.model.activeSelf);
		Assert.Equal(new Vector3(0, 0, -20), plane.rigidbody.velocity);
		Assert.False(plane.rigidbody.useGravity);
		Assert.Equal(plane.transform.position, GameObject.Find("HardHitEffect(Clone)").transform.position);
		Assert.Equal(new[] { 0.4f }, cs.collisionAudio.oneShots.Where(s => s.Key == cs.hardHitSound).Select(s => s.Value));
		// Once the plane has crashed, further hits neither explode again nor score: the
		// medium-speed 10 leaves medHits at 0.
		Hit(plane, 35);
		Hit(plane, 10);
		Assert.Equal(1, Exploder().explosions);
		Assert.Equal(0f, CollisionSystem.medHits);
		// 0.96 s and then 0.06 s more fall on either side of the one-second wait before the crash
		// is reported.
		Engine.Run(0.96f);
		Assert.False(GameUIManager.planeHasCrashed);
		Engine.Run(0.06f);
		Assert.True(GameUIManager.planeHasCrashed);
	}

	[Fact]
	public void HitsScoreByBandAndOnlyTheFirstBandedContactCounts()
	{
		Host.NewRun();
		GameObject plane = Levels.Flight();
		CollisionSystem cs = plane.GetComponent<CollisionSystem>();
		Engine.Frame();
		// At 0.3 along the normal the hit is still below the soft band, so no sound plays.
		Hit(plane, 0.3f);
		Assert.Empty(cs.collisionAudio.oneShots);
		Hit(plane, 0.31f);
		Hit(plane, 2.99f);
		// Two soft hits make 200, so each adds 100. The two medium hits below make 1000, so each
		// adds 500.
		Assert.Equal(200f, CollisionSystem.softHits);
		Assert.Equal(P, GameObject.Find("SoftHitEffect(Clone)").transform.position);
		Hit(plane, 3f);
		Hit(plane, 19.99f);
		Assert.Equal(1000f, CollisionSystem.medHits);
		Assert.Equal(P, GameObject.Find("MediumHitEffect(Clone)").transform.position);
		// Along the normals: -10 and 0.2 pass over, 1 is soft and ends it, 10 is never reached.
		Send(plane, "OnCollisionEnter", Levels.Make("Wall"), new Vector3(0, 10, 0),
			new Vector3(0, -1, 0), new Vector3(0, 0.02f, 0), new Vector3(0, 0.1f, 0), Vector3.up);
		Assert.Equal(300f, CollisionSystem.softHits);
		Assert.Equal(1000f, CollisionSystem.medHits);
		// Five sounds: two soft, two medium and the single one from the four-contact hit.
		Assert.Equal(5, cs.collisionAudio.oneShots.Count);
		Assert.Equal(0, Exploder().explosions);
		// At 20 the hit is past the medium band, so the plane explodes.
		Hit(plane, 20f);
		Assert.Equal(1, Exploder().explosions);
	}

	[Fact]
	public void AirlinerHitsUseWiderBandsAndItsCrashHidesEveryPartThenTheModel()
	{
		Host.NewRun();
		CollisionSystem747 cs;
		GameObject plane = Airliner(out cs);
		// The airliner's bands are wider: 0.5 is silent, the soft band runs to just under 4 and
		// the medium band to just under 20.
		Hit(plane, 0.5f);
		Hit(plane, 0.51f);
		Hit(plane, 3.99f);
		Assert.Equal(200f, CollisionSystem747.softHits);
		Hit(plane, 4f);
		Hit(plane, 19.99f);
		Assert.Equal(1000f, CollisionSystem747.medHits);
		Assert.Equal(4, cs.collisionAudio.oneShots.Count);
		plane.rigidbody.velocity = new Vector3(0, 0, 50);
		Hit(plane, 20f);
		Assert.Equal(1, Exploder().explosions);
		// This explosion is placed at the contact point P, not at the plane's position as in the
		// hard-hit test.
		Assert.Equal(P, Exploder().transform.position);
		Assert.Equal(new Vector3(0, 0, 20), Exploder().ForceVector);
		Assert.Equal(Vector3.zero, plane.rigidbody.velocity);
		// Every GameObject field of the airliner script must be switched off, except the effects
		// and the model, which is hidden later.
		foreach (var f in typeof(CollisionSystem747).GetFields().Where(f => f.FieldType == typeof(GameObject)))
			Assert.True(((GameObject)f.GetValue(cs)).activeSelf == (f.Name.EndsWith("Effect") || f.Name == "model"), f.Name);
		Hit(plane, 10f);
		Assert.Equal(1000f, CollisionSystem747.medHits);
		// 0.16 s and then 0.06 s more fall on either side of the moment when the model hides and
		// the crash is reported.
		Engine.Run(0.16f);
		Assert.True(cs.model.activeSelf && !GameUIManager.planeHasCrashed);
		Engine.Run(0.06f);
		Assert.False(cs.model.activeSelf);
		Assert.True(GameUIManager.planeHasCrashed);
	}

	[Fact]
	public void GroundContactRollsTheSoundBySpeedAndSilencesItOnHoldOrLiftOff()
	{
		Host.NewRun();
		GameObject plane = Levels.Flight();
		plane.GetComponent<AlignToStart>().enabled = false;
		AudioSource roll = plane.GetComponent<CollisionSystem>().groundAudio;
		Engine.Frame();
		Hit(plane, 0.1f);
		Assert.False(roll.isPlaying || CollisionSystem.Grounded());
		Ground(plane, "OnCollisionEnter");
		Ground(plane, "OnCollisionStay");
		Assert.True(roll.isPlaying && CollisionSystem.Grounded());
		Assert.Equal(1, roll.playCount);
		// (0, 30, 40) is 50 m/s, which gives a volume of 0.5. The 150 m/s below caps the volume at
		// 1.
		plane.rigidbody.velocity = new Vector3(0, 30, 40);
		Engine.Frame();
		Assert.Equal(0.5f, roll.volume, 3);
		plane.rigidbody.velocity = new Vector3(0, 0, 150);
		Engine.Frame();
		Assert.Equal(1f, roll.volume);
		// While paused, the next stay contact stops the roll. After unpausing, another stay
		// contact starts it again, which is the second Play.
		GameUIManager.pausedMode = true;
		Engine.Frame();
		Ground(plane, "OnCollisionStay");
		Assert.False(roll.isPlaying);
		GameUIManager.pausedMode = false;
		Ground(plane, "OnCollisionStay");
		Assert.Equal(2, roll.playCount);
		Ground(plane, "OnCollisionExit");
		Assert.False(roll.isPlaying || CollisionSystem.Grounded());
	}

	// Slow steps, then taxiing, then 60 slow steps: no stop yet, none while a scripted sequence
	// holds it off, and the stop on the next slow step once that ends.
	static void TaxiThenStop(GameObject plane, System.Action prevent, System.Action activate)
	{
		Rig.Steps(40);   // slow, then taxiing again
		plane.rigidbody.velocity = Vector3.forward;   // 1 m/s is not slow
		Rig.Steps(30);
		plane.rigidbody.velocity = Vector3.zero;
		// After the taxiing restarts the count, 60 slow steps stay one short of the 61 that end
		// the flight.
		Rig.Steps(60);
		Assert.False(GameUIManager.planeHasStoppedSafely);
		prevent();
		Rig.Steps(30);
		Assert.False(GameUIManager.planeHasStoppedSafely);
		activate();
		Rig.Steps(1);
		Assert.True(GameUIManager.planeHasStoppedSafely);
	}

	[Fact]
	public void AirlinerStopsSafelyAfter61SlowGroundedStepsUnlessHeldOffOrBounced()
	{
		Host.NewRun();
		CollisionSystem747 cs;
		GameObject plane = Airliner(out cs);
		Ground(plane, "OnCollisionEnter");
		Rig.Steps(40);
		// If the exit did not restart the count, these 40 slow steps plus TaxiThenStop's first 40
		// would pass 61 before its taxiing.
		Ground(plane, "OnCollisionExit");   // a bounce
		Ground(plane, "OnCollisionEnter");
		TaxiThenStop(plane, CollisionSystem747.PreventGameEnd, CollisionSystem747.ActivateGameEnd);
	}

	[Fact]
	public void FrontWheelScreechesOnceOnLandingAndStopsThePlaneSafely()
	{
		Host.NewRun();
		GameObject plane = Levels.Flight();
		Engine.Frame();
		foreach (WheelCollider w in plane.GetComponentsInChildren<WheelCollider>()) w.isGrounded = true;
		AudioSource screech = GameObject.Find("WheelFront").GetComponent<Wheel>().screechAudio;
		Rig.Steps(25);
		Assert.True(screech.isPlaying);
		Rig.Steps(1);   // cut 0.5 s after touch-down
		Assert.False(screech.isPlaying);
		// 25 + 1 + 34 makes 60 slow grounded steps, one short of the stop.
		Rig.Steps(34);
		Assert.False(GameUIManager.planeHasStoppedSafely);
		Rig.Steps(1);   // the 61st slow grounded step
		Assert.True(GameUIManager.planeHasStoppedSafely);
		Assert.Equal(1, screech.playCount);
		// Only the front wheel screeches; the rear wheel's sound never plays.
		Assert.Equal(0, GameObject.Find("WheelRearLeft").GetComponent<Wheel>().screechAudio.playCount);
	}

	[Fact]
	public void WheelsGripBySpeedAndOnlyTheFrontWheelsSlowGroundedStepsCountTheStop()
	{
		Host.NewRun();
		GameObject plane = Levels.Flight();
		plane.GetComponent<AlignToStart>().enabled = false;
		GameObject front = GameObject.Find("WheelFront"), rear = GameObject.Find("WheelRearLeft");
		rear.AddComponent<BrakeAuto>();
		Levels.Make("Water").AddComponent<WheelWater>();
		WheelCollider fc = front.GetComponent<WheelCollider>(), rc = rear.GetComponent<WheelCollider>();
		// (6, 0, 8) is 10 m/s, the speed used in the stiffness check below.
		plane.rigidbody.velocity = new Vector3(6, 0, 8);
		Engine.Frame();
		// The asserts expect BrakeAuto to put 5000 on the rear wheel's brake, and WheelWater to
		// have layer 9 ignore itself.
		Assert.Equal(5000f, rc.brakeTorque);
		Assert.Contains("9,9", Physics.ignoredLayerPairs);
		// 0.01 + 0.022 / (10 + 1) at 10 m/s, on every wheel.
		Assert.Equal(0.012f, fc.sidewaysFriction.stiffness, 4);
		Assert.Equal(0.012f, rc.sidewaysFriction.stiffness, 4);
		plane.rigidbody.velocity = Vector3.zero;
		// Seventy slow steps on the rear wheel alone never end the flight, because only the front
		// wheel counts.
		rc.isGrounded = true;
		Rig.Steps(70);
		Assert.False(GameUIManager.planeHasStoppedSafely);
		fc.isGrounded = true;
		Rig.Steps(1);
		fc.isGrounded = false;   // a bounce cuts the screech and the count
		Rig.Steps(1);
		Assert.False(front.GetComponent<Wheel>().screechAudio.isPlaying);
		fc.isGrounded = true;
		TaxiThenStop(plane, Wheel.PreventGameEnd, Wheel.ActivateGameEnd);
	}
}
