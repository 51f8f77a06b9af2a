/*
 * Exercises the ends of a flight and its running totals: the failed take-off trigger that blows
 * engines in turn, the flight-bounds wall's countdown to a crash, the game-over zone flag with its
 * timers, hold freezing the rigidbody, per-flight resets, and crash and landing totals stored in
 * PlayerPrefs. The helpers build the airliner's pieces by hand and feed collisions and trigger
 * entries through SendMessage instead of physics, with layer 9 standing for the plane. Time moves
 * by Engine.Run and Engine.Frame. Explosions are read back by renaming each spawned clone once it
 * has been counted.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class FlightTests
{
	/// <summary>
	/// No error is raised when the target has no handler for the message.
	/// </summary>
	const SendMessageOptions Any = SendMessageOptions.DontRequireReceiver;

	// A collider of something on the given layer; the plane is on layer 9.
	static Collider Body(int layer)
	{
		// The layer goes into the name so that bodies on different layers stay distinct objects.
		GameObject go = Levels.Make("Body" + layer);
		go.layer = layer;
		return go.AddComponent<Collider>();
	}

	// The airliner's flight as its level builds it: crash system, out-of-bounds sequence, a wall.
	static FlightBounds Jumbo(out FlightBoundsWall wall)
	{
		// The GUI manager and exploder objects exist for the crash system to find, and the ground
		// carries the "Ground" tag that Collide looks up.
		Levels.Make("GameUI").AddComponent<GameUIManager>();
		Levels.Make("Exploder").AddComponent<ExploderObject>();
		Levels.Make("Ground", null, "Ground");
		// Named "Airline", tagged "Player" and put on layer 9 like the real plane.
		GameObject plane = Levels.Make("Airline", null, "Player");
		plane.layer = 9;
		plane.AddComponent<Rigidbody>();
		CollisionSystem747 crash = plane.AddComponent<CollisionSystem747>();
		// Fill covers only GameObject fields, so the two AudioSource fields are assigned by hand.
		Rig.Fill(crash, plane);
		crash.collisionAudio = plane.AddComponent<AudioSource>();
		crash.groundAudio = plane.AddComponent<AudioSource>();
		FlightBounds bounds = plane.AddComponent<FlightBounds>();
		Rig.Fill(bounds, plane);
		// The wall reports to the bounds script, and the bounds script hands crashes to the
		// collision system.
		bounds.collSys = crash;
		wall = Levels.Make("FlightBoundsWall").AddComponent<FlightBoundsWall>();
		wall.airplane = bounds;
		return bounds;
	}

	static bool Any4(FlightBounds b)
	{
		// Any4 is true while any one of the four engine objects is still active.
		return b.Engine1.activeSelf || b.Engine2.activeSelf || b.Engine3.activeSelf || b.Engine4.activeSelf;
	}

	static void Collide(GameObject plane, float speed)
	{
		// The collision is built by hand: one contact at the plane's position with an upward
		// normal, and an upward relative velocity whose size sets how hard the hit is.
		Collision c = new Collision();
		c.gameObject = GameObject.FindGameObjectWithTag("Ground");
		c.contacts = new[] { new ContactPoint(plane.transform.position, Vector3.up) };
		c.relativeVelocity = new Vector3(0, speed, 0);
		plane.SendMessage("OnCollisionEnter", c, Any);
	}

	// The failed take-off trigger with engines 1-4 at x = 1..4 and an explosion prefab.
	static FailedTakeoffTrigger Failure()
	{
		GameObject plane = Levels.Make("Airline", null, "Player");
		FailedTakeoffTrigger t = Levels.Make("FailedTakeoffTrigger").AddComponent<FailedTakeoffTrigger>();
		GameObject[] e = Enumerable.Range(1, 4).Select(i => Levels.Make("Engine" + i, plane)).ToArray();
		// Engine n sits at x = n, so Blasts can tell from an explosion's position which engine it
		// was made at.
		for (int i = 0; i < 4; i++) e[i].transform.position = new Vector3(i + 1, 0, 0);
		t.engineToFail1 = e[0]; t.engineToFail2 = e[1]; t.engineToFail3 = e[2]; t.engineToFail4 = e[3];
		t.explosion = Levels.Make("Blast");
		t.hardHitSound = new AudioClip();
		t.collisionAudio = plane.AddComponent<AudioSource>();
		return t;
	}

	// The engines (1-4) that explosions were made at since the last call, in order.
	static string Blasts()
	{
		string s = "";
		// Each found clone is counted by its x and renamed "Seen" before the next Find, so a later
		// call reports only new explosions; two clones at x = 1 then 2 give "12".
		for (GameObject go; (go = GameObject.Find("Blast(Clone)")) != null; go.name = "Seen")
			s += go.transform.position.x;
		return s;
	}

	/// <summary>
	/// Both flags are compared, so a mismatch between them returns false for either argument.
	/// </summary>
	static bool Ends(bool allowed) { return CollisionSystem747.allowGameToEnd == allowed && Wheel.allowGameToEnd == allowed; }

	[Fact]
	public void FailedTakeoffBlowsTheEnginesInTurnOnceTheLayer9BodyEnters()
	{
		Host.NewRun();
		CollisionSystem747.allowGameToEnd = Wheel.allowGameToEnd = true;
		FailedTakeoffTrigger t = Failure();
		Engine.Run(1);
		// One second after load the trigger has switched game end off in both scripts.
		Assert.True(Ends(false));

		// A body on layer 0 starts nothing, as the empty result 3 s later shows.
		t.gameObject.SendMessage("OnTriggerEnter", Body(0), Any);
		Engine.Run(3);
		Assert.Equal("", Blasts());
		// A second layer-9 entry in the same frame adds no extra explosion.
		t.gameObject.SendMessage("OnTriggerEnter", Body(9), Any);
		t.gameObject.SendMessage("OnTriggerEnter", Body(9), Any);
		Assert.Equal("1", Blasts());
		Engine.Run(2.3f);
		// Over the next 2.3 s, explosions alternate between engines 2 and 1.
		Assert.Equal("21212", Blasts());
		Assert.True(t.engineToFail1.activeSelf && Ends(false));
		Engine.Frame();   // 2.3 s after the trigger
		Assert.Equal("12", Blasts());
		// Engines 1 and 2 go out together, and game end is allowed again at that moment.
		Assert.False(t.engineToFail1.activeSelf || t.engineToFail2.activeSelf);
		Assert.True(Ends(true));

		// 44.9 s of quiet follow, then four explosions each at engines 3 and 4. That makes 16 in
		// all, one hard-hit sound per explosion.
		Engine.Run(44.9f);
		Assert.Equal("", Blasts());
		Engine.Run(2.5f);
		Assert.Equal("43344334", Blasts());
		Assert.False(t.engineToFail3.activeSelf || t.engineToFail4.activeSelf);
		Assert.Equal(16, t.collisionAudio.oneShots.Count(s => s.Key == t.hardHitSound));
	}

	[Theory]
	[InlineData(1f, 2f)]     // on hold when engine 1 is gone
	[InlineData(30f, 25f)]   // on hold when the 45 s wait ends
	public void HoldAtACheckStopsTheLaterEngineFailures(float holdAt, float holdFor)
	{
		Host.NewRun();
		FailedTakeoffTrigger t = Failure();
		Engine.Run(1);
		t.gameObject.SendMessage("OnTriggerEnter", Body(9), Any);
		Engine.Run(holdAt);
		GameUIManager.pausedMode = true;
		Engine.Run(holdFor);
		GameUIManager.pausedMode = false;
		Engine.Run(60);
		Assert.Equal("12121212", Blasts());
		Assert.True(t.engineToFail3.activeSelf && t.engineToFail4.activeSelf);
		Assert.True(!t.engineToFail1.activeSelf && Ends(true));
	}

	[Fact]
	public void AFailedTakeoffCrashedBeforeItsTriggerLetsTheNextFlightStopSafely()
	{
		Host.NewRun();
		// Loading the level by name and stepping a frame puts the run inside that level before its
		// objects are built by hand.
		Application.LoadLevelAsync("FailedTakeoff");
		Engine.Frame();
		FlightBoundsWall wall;
		GameObject jumbo = Jumbo(out wall).gameObject;
		Failure();
		Engine.Run(1);
		// The crash happens before the trigger is ever entered, and it is counted once.
		Collide(jumbo, 25);   // a hangar on the runway
		Engine.Run(2);
		Assert.Equal(1, PlayerPrefs.GetInt("TotalCrashes"));

		// From here a level load builds its objects through Levels.Build.
		Engine.levelBuilder = Levels.Build;
		Application.LoadLevelAsync("BasicLanding");
		Engine.Frame();
		// Grounding every wheel lets the landing plane settle. It is expected to stop safely
		// within 1.5 s and count one landing, despite how the last flight ended.
		foreach (WheelCollider w in GameObject.FindGameObjectWithTag("Player").GetComponentsInChildren<WheelCollider>()) w.isGrounded = true;
		Engine.Run(1.5f);
		Assert.True(GameUIManager.planeHasStoppedSafely);
		Assert.Equal(1, PlayerPrefs.GetInt("TotalLandings"));
	}

	[Fact]
	public void FlightBoundsWallStartsTheCountdownToACrash()
	{
		Host.NewRun();
		FlightBoundsWall wall;
		FlightBounds b = Jumbo(out wall);
		ExploderObject exploder = Object.FindObjectOfType<ExploderObject>();
		Engine.Run(1);
		Assert.False(b.fuelWarning.activeSelf || b.fireWarning.activeSelf);

		// The hit cuts every engine and raises the fuel warning at once; the fire warning comes at
		// 2 s and the explosion at 5 s.
		wall.gameObject.SendMessage("OnTriggerEnter", Body(9), Any);
		Assert.False(Any4(b));
		Assert.True(b.fuelWarning.activeSelf);
		Engine.Run(2);
		Assert.False(b.fireWarning.activeSelf);
		Engine.Frame();   // 2 s after the hit
		Assert.True(b.fireWarning.activeSelf);
		Engine.Run(2.98f);
		Assert.Equal(0, exploder.explosions);
		Engine.Frame();   // 5 s after the hit
		Assert.Equal(1, exploder.explosions);
		Assert.False(GameUIManager.planeHasCrashed);
		Engine.Run(0.2f);
		// The crash flag is set within 0.2 s after the explosion, not with it.
		Assert.True(GameUIManager.planeHasCrashed);
	}

	[Fact]
	public void FlightBoundsReactOnceAFlightHideWarningsOnHoldAndReactAgainNextFlight()
	{
		Host.NewRun();
		FlightBoundsWall wall;
		FlightBounds b = Jumbo(out wall);
		FlightBoundsWall wall2 = Levels.Make("FlightBoundsWall2").AddComponent<FlightBoundsWall>();
		wall2.airplane = b;
		Engine.Run(1);
		// A layer-0 body leaves the engines running and raises no warning.
		wall.gameObject.SendMessage("OnTriggerEnter", Body(0), Any);
		Assert.True(b.Engine1.activeSelf && !b.fuelWarning.activeSelf);
		wall.gameObject.SendMessage("OnTriggerEnter", Body(9), Any);
		// A second wall hit adds nothing, as the single explosion later shows.
		wall2.gameObject.SendMessage("OnTriggerEnter", Body(9), Any);

		// Hold hides the warnings, and the fire warning's 2 s run out during the hold; on release
		// both warnings show together.
		GameUIManager.pausedMode = true;
		Engine.Frame();
		Assert.False(b.fuelWarning.activeSelf);
		Engine.Run(2.1f);   // the fire warning is raised on hold
		Assert.False(b.fuelWarning.activeSelf || b.fireWarning.activeSelf);
		GameUIManager.pausedMode = false;
		Engine.Frame();
		Assert.True(b.fuelWarning.activeSelf && b.fireWarning.activeSelf);
		Engine.Run(4);
		Assert.Equal(1, Object.FindObjectOfType<ExploderObject>().explosions);
		Assert.True(GameUIManager.planeHasCrashed);

		// After loading level 6 and rebuilding the plane, the wall reacts again on the first hit.
		Application.LoadLevelAsync(6);
		Engine.Frame();
		b = Jumbo(out wall);
		Engine.Frame();
		wall.gameObject.SendMessage("OnTriggerEnter", Body(9), Any);
		Assert.False(Any4(b));
		Assert.True(b.fuelWarning.activeSelf);
	}

	[Fact]
	public void GameOverZoneSetsAndClearsTheFlag()
	{
		Host.NewRun();
		Levels.Make("GameUI").AddComponent<GameUIManager>();
		GameObject zone = Levels.Make("GameOverZone");
		zone.AddComponent<EndGame>();
		Collider plane = Body(9);
		Engine.Run(1);
		// Enter sets the flag, exit 0.2 s later clears it, and stay sets it again.
		zone.SendMessage("OnTriggerEnter", plane, Any);
		Assert.True(GameUIManager.airplaneEnteredGameOverZone);
		Engine.Run(0.2f);
		zone.SendMessage("OnTriggerExit", plane, Any);
		Assert.False(GameUIManager.airplaneEnteredGameOverZone);
		zone.SendMessage("OnTriggerStay", plane, Any);
		Assert.True(GameUIManager.airplaneEnteredGameOverZone);
	}

	[Fact]
	public void GameOverZoneKeepsItsSpamTimersAndIgnoresTheZoneOnHold()
	{
		Host.NewRun();
		GameObject zone = Levels.Make("GameOverZone");
		zone.AddComponent<EndGame>();
		Collider plane = Body(9);
		// Each message is followed at once by a check of the zone flag.
		System.Action<string, bool> send = (message, expected) =>
		{
			zone.SendMessage(message, plane, Any);
			Assert.Equal(expected, GameUIManager.airplaneEnteredGameOverZone);
		};
		Engine.Run(1);
		send("OnTriggerEnter", true);
		// An exit right after an enter still clears the flag.
		send("OnTriggerExit", false);   // within 0.1 s of the enter
		Engine.Run(0.12f);
		send("OnTriggerStay", true);
		send("OnTriggerExit", false);
		send("OnTriggerStay", false);   // within 0.1 s of the last stay
		Engine.Run(0.12f);
		send("OnTriggerStay", true);

		// On hold every message is ignored and the flag keeps its value; after release an exit
		// clears it again.
		GameUIManager.pausedMode = true;
		Engine.Run(0.12f);
		send("OnTriggerExit", true);
		GameUIManager.pausedMode = false;
		send("OnTriggerExit", false);
		GameUIManager.pausedMode = true;
		Engine.Run(0.12f);
		send("OnTriggerEnter", false);
		send("OnTriggerStay", false);
	}

	[Fact]
	public void EachFlightStartsOffHoldWithTheStoredControls()
	{
		Host.NewRun();
		// Every flag starts set, and sensitivity is set to 1; one frame of a new flight is
		// expected to clear them and restore the default 0.7.
		GameUIManager.pausedMode = GameUIManager.planeHasCrashed = GameUIManager.planeHasStoppedSafely = true;
		GameUIManager.airplaneEnteredGameOverZone = GameUIManager.touchControls = true;
		InputMobile.tiltSensitivity = 1;
		Levels.Flight();
		Engine.Frame();
		Assert.False(GameUIManager.IsGameOnHold() || GameUIManager.airplaneEnteredGameOverZone || GameUIManager.touchControls);
		Assert.Equal(0.7f, InputMobile.tiltSensitivity);

		// Stored controls and sensitivity are picked up by the next flight after a level load.
		PlayerPrefs.SetBool("Controls", true);
		PlayerPrefs.SetFloat("TiltSensitivity", 0.4f);
		Application.LoadLevelAsync(6);
		Engine.Frame();
		Levels.Flight();
		Engine.Frame();
		Assert.True(GameUIManager.touchControls);
		Assert.Equal(0.4f, InputMobile.tiltSensitivity);

		// Any one of paused, crashed or stopped safely puts the game on hold.
		GameUIManager.pausedMode = true;
		Assert.True(GameUIManager.IsGameOnHold());
		GameUIManager.pausedMode = false;
		GameUIManager.planeHasCrashed = true;
		Assert.True(GameUIManager.IsGameOnHold());
		GameUIManager.planeHasCrashed = false;
		GameUIManager.planeHasStoppedSafely = true;
		Assert.True(GameUIManager.IsGameOnHold());
	}

	[Fact]
	public void HoldFreezesThePlaneAndReleaseGivesBackItsVelocityAndGravity()
	{
		Host.NewRun();
		Rigidbody body = Levels.Flight().rigidbody;
		body.GetComponent<AlignToStart>().enabled = false;   // launched
		Engine.Frame();
		body.velocity = new Vector3(10, 0, 5);
		body.angularVelocity = Vector3.up;
		// Hold zeroes both velocities and turns gravity off.
		GameUIManager.pausedMode = true;
		Engine.Frame();
		Assert.Equal(Vector3.zero, body.velocity);
		Assert.Equal(Vector3.zero, body.angularVelocity);
		Assert.False(body.useGravity);
		body.velocity = Vector3.up;   // a force on hold
		Engine.Frame();
		// A velocity set during hold is zeroed again on the next frame.
		Assert.Equal(Vector3.zero, body.velocity);
		GameUIManager.pausedMode = false;
		Engine.Frame();
		// Release restores the velocity from before the hold, not the one set during it, and turns
		// gravity back on.
		Assert.Equal(new Vector3(10, 0, 5), body.velocity);
		Assert.True(body.useGravity);
	}

	[Fact]
	public void ACrashAndALandingAddToTheTotalsOnceEach()
	{
		Host.NewRun();
		CollisionSystem747.allowGameToEnd = true;
		GameObject plane = Levels.Flight();
		Engine.Run(1);
		Collide(plane, 2);    // soft: 100
		Collide(plane, 5);    // medium: 500
		Collide(plane, 25);   // the crash, counted 1 s later
		Engine.Run(1.1f);
		Engine.Run(1);
		Assert.Equal(1, PlayerPrefs.GetInt("TotalCrashes"));
		Assert.Equal(0, PlayerPrefs.GetInt("TotalLandings"));
		Assert.Equal(2.02f, PlayerPrefs.GetFloat("TotalTime"), 2);
		// Damage is 100 + 500; the crashing hit itself adds none.
		Assert.Equal(600f, PlayerPrefs.GetFloat("TotalDamage"));

		Application.LoadLevelAsync(6);
		Engine.Frame();
		FlightBoundsWall wall;
		plane = Jumbo(out wall).gameObject;
		Engine.Frame();
		// The second flight adds 1.22 s of time, 100 damage and one landing, and the crash count
		// stays at 1.
		Collide(plane, 1);    // soft for the jumbo: 100; then at rest on the ground
		Engine.Run(1.22f);
		Engine.Run(1);
		Assert.True(GameUIManager.planeHasStoppedSafely);
		Assert.Equal(1, PlayerPrefs.GetInt("TotalCrashes"));
		Assert.Equal(1, PlayerPrefs.GetInt("TotalLandings"));
		Assert.Equal(2.02f + 1.22f, PlayerPrefs.GetFloat("TotalTime"), 2);
		Assert.Equal(700f, PlayerPrefs.GetFloat("TotalDamage"));
	}
}
