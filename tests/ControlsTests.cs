/*
 * Exercises the flight controls: the tilt countdown before launch, tilt and on-screen stick
 * steering read through InputMobile axes, clamping of sensitivity, throttle and speed, the gear,
 * brake, flap and air-brake switches, and the TouchJoystick pad. Each test starts from Host.NewRun
 * and builds a flight with Levels.Flight. It then sets Input.acceleration or Input.touches,
 * advances the engine frame by frame, and reads back axes, GUI draws and object state. The
 * countdown helpers look only at GUI.drawn, so they see just what the latest frame drew.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

/// <summary>Small builders the flight tests share.</summary>
static class Rig
{
	// Gives each unset GameObject field of a part a child of that name, with a clip of that name,
	// as the level files do.
	public static T Fill<T>(T part, GameObject parent) where T : Component
	{
		// Walks the public fields of T, the type argument rather than the runtime type of part,
		// and fills only GameObject fields that are still null, so anything a test set beforehand
		// is kept.
		foreach (var f in typeof(T).GetFields())
			if (f.FieldType == typeof(GameObject) && f.GetValue(part) == null)
			{
				GameObject go = Levels.Make(f.Name, parent);
				go.AddComponent<Animation>().AddClip(f.Name, 1f);
				f.SetValue(part, go);
			}
		// Returns the same component so a call can wrap AddComponent and still hand back the typed
		// part, as the flaps and air-brake tests do.
		return part;
	}

	/// <summary>
	/// Runs exactly frames engine frames; zero or a negative count runs none.
	/// </summary>
	public static void Steps(int frames) { for (int i = 0; i < frames; i++) Engine.Frame(); }

	/// <summary>
	/// Defaults to finger 0 in the Moved phase, so a touch built without a phase reads as a drag of
	/// a finger already down.
	/// </summary>
	public static Touch Finger(float x, float y, int id = 0, TouchPhase phase = TouchPhase.Moved)
	{
		return new Touch { fingerId = id, position = new Vector2(x, y), phase = phase };
	}
}

public class ControlsTests
{
	/// <summary>
	/// Gravity split evenly between -y and -z, each about 1/√2, so the reading has unit length and
	/// zero x; this is the pose the countdown accepts as level.
	/// </summary>
	static readonly Vector3 Level = new Vector3(0, -0.7071f, -0.7071f);

	// The countdown digit the last OnGUI pass drew, or null.
	static string Digit()
	{
		// Texture-only draws such as the crosshair carry no text and are skipped; the result is
		// null when the frame drew no label at all, as on hold.
		GUI.Drawn label = GUI.drawn.LastOrDefault(d => d.text != null);
		return label == null ? null : label.text;
	}

	static bool Until(string digit)
	{
		// Gives up after 200 frames, so a digit that never appears makes the caller's Assert.True
		// fail instead of hanging.
		for (int i = 0; i < 200; i++) { Engine.Frame(); if (Digit() == digit) return true; }
		return false;
	}

	static float Axis(string name) { return InputMobile.GetAxis(name); }

	static void Inset(GameObject go, float at, float size)
	{
		Rect r = go.guiTexture.pixelInset;
		// Rounding to two places absorbs float error, and comparing against {at, at, size, size}
		// requires a square inset whose x and y are equal.
		Assert.Equal(new[] { at, at, size, size }, new[] { r.x, r.y, r.width, r.height }.Select(v => (float)System.Math.Round(v, 2)));
	}

	[Fact]
	public void HeldLevelTheCountdownShowsFourToOneThenLaunchesAlongTheNose()
	{
		Host.NewRun();
		GameObject plane = Levels.Flight();
		plane.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);   // nose along +x
		AlignToStart align = plane.GetComponent<AlignToStart>();
		Input.acceleration = Level;
		List<string> shown = new List<string>();
		List<float> at = new List<float>();
		// Stops as soon as AlignToStart switches itself off, with 300 frames as an upper bound.
		for (int i = 0; i < 300 && align.enabled; i++)
		{
			// Time is read before the frame, so each entry in at is the start time of the frame
			// that first drew that digit.
			float t = Time.time;
			Engine.Frame();
			string d = Digit();
			// Only a change of digit is recorded, so the many frames that show "4" collapse into
			// one entry.
			if (d != null && (shown.Count == 0 || shown[shown.Count - 1] != d)) { shown.Add(d); at.Add(t); }
		}
		Assert.Equal(new[] { "4", "3", "2", "1" }, shown);
		Assert.InRange(at[2] - at[1], 0.99f, 1.03f);
		Assert.InRange(at[3] - at[2], 0.99f, 1.03f);
		// Pushes of 1 then 2 take it past 5 / 1.9 = 2.63, and the script switches itself off.
		Assert.False(align.enabled);
		// Turning 90° about up points the nose along +x, so the whole launch speed of 3 shows up
		// in x and none in z.
		Assert.Equal(3f, plane.rigidbody.velocity.x, 3);
		Assert.Equal(0f, plane.rigidbody.velocity.z, 3);
	}

	[Fact]
	public void CountdownGoesBackToThreeOffTheTiltRangeOnPauseOrAdButNotUnderTouchControls()
	{
		Host.NewRun();
		Levels.Flight();
		Vector3 edge = new Vector3(0.34f, -0.5f, -0.01f);   // x and z - y just inside 0.35 and 0.5
		Input.acceleration = edge;
		Assert.True(Until("2"));
		// Each reading puts one quantity exactly on a bound: x at +0.35 and at -0.35 with the
		// level y and z, then z - y at +0.5 and at -0.5 with x at 0. A value equal to the bound
		// therefore counts as out, on both sides.
		foreach (Vector3 bad in new[] { new Vector3(0.35f, -0.7071f, -0.7071f), new Vector3(-0.35f, -0.7071f, -0.7071f),
			new Vector3(0, -0.25f, 0.25f), new Vector3(0, 0.25f, -0.25f) })
		{
			Input.acceleration = bad;
			Engine.Frame();
			Assert.Null(Digit());
			Input.acceleration = edge;
			Engine.Frame();
			// Coming back into range restarts the count at 3 rather than resuming at 2.
			Assert.Equal("3", Digit());
			Assert.True(Until("2"));
		}
		// Hold suppresses every GUI draw for the frame, and release restarts the count at 3.
		GameUIManager.pausedMode = true;
		Engine.Frame();
		Assert.Empty(GUI.drawn);
		GameUIManager.pausedMode = false;
		Engine.Frame();
		Assert.Equal("3", Digit());
		Assert.True(Until("2"));
		// While the interstitial ad is showing nothing is drawn; after onBackPressed the count is
		// drawn again from 3.
		Chartboost.CBBinding.cacheInterstitial("Default");
		Chartboost.CBBinding.showInterstitial("Default");
		Engine.Frame();
		Assert.Empty(GUI.drawn);
		Chartboost.CBBinding.onBackPressed();
		Engine.Frame();
		Assert.Equal("3", Digit());
		// Touch controls count on with the device tilted hard, and draw no crosshair.
		GameUIManager.touchControls = true;
		// An x of 1 is far past the 0.35 bound, yet with touch controls on the count still runs
		// down to 1.
		Input.acceleration = new Vector3(1, 0, 0);
		Assert.True(Until("1"));
		Assert.DoesNotContain(GUI.drawn, d => d.texture != null);
	}

	[Fact]
	public void TiltSteersByTheSensitivityWithTheStickHidden()
	{
		Host.NewRun();
		Levels.Flight();
		Input.acceleration = new Vector3(0.3f, -0.5f, -0.7f);
		Engine.Frame();
		// (0.3, 0.2): roll 0.3 * 1280 / 480 = 0.8 and pitch 0.2 * 1080 / 540 = 0.4, times the default 0.7.
		Assert.Equal(0.56f, Axis("Roll"), 3);
		Assert.Equal(0.28f, Axis("Pitch"), 3);
		// Yaw is a tenth of roll: 0.1 × 0.56 = 0.056.
		Assert.Equal(0.056f, Axis("Yaw"), 3);
		// Touch controls are off because nothing is stored under "Controls", so the stick script
		// and every texture under it are expected to be disabled.
		Assert.False(GameObject.Find("JoystickTop").GetComponent<Joystick>().enabled);
		Assert.All(GameObject.Find("Joystick").GetComponentsInChildren<GUITexture>(), g => Assert.False(g.enabled));
	}

	[Fact]
	public void HardTiltIsCappedSensitivityAndThrottleAreClampedAndSpeedIsCapped()
	{
		Host.NewRun();
		PlayerPrefs.SetFloat("TiltSensitivity", 2f);   // clamped to 1
		GameObject plane = Levels.Flight();
		plane.GetComponent<AlignToStart>().enabled = false;   // launched
		Input.acceleration = new Vector3(1, 0, -1);   // (1, 1) is cut to unit length
		plane.rigidbody.velocity = new Vector3(0, 300, 400);
		Engine.Frame();
		Assert.Equal(1.886f, Axis("Roll"), 3);   // 0.7071 * 1280 / 480
		Assert.Equal(1.414f, Axis("Pitch"), 3);   // 0.7071 * 1080 / 540
		// Again a tenth of roll: 0.1 × 1.886 ≈ 0.189.
		Assert.Equal(0.189f, Axis("Yaw"), 3);
		Assert.Equal(210f, plane.rigidbody.velocity.y, 3);   // 500 cut to 350 along the same line
		Assert.Equal(280f, plane.rigidbody.velocity.z, 3);
		InputMobile.UpdateSensitivity(0.1f);   // clamped to 0.3
		plane.rigidbody.velocity = new Vector3(0, 0, 349);
		Engine.Frame();
		// At the clamped sensitivity of 0.3, roll is 1.886 × 0.3 ≈ 0.566.
		Assert.Equal(0.566f, Axis("Roll"), 3);
		// A speed of 349 is under the 350 cap and passes through unchanged.
		Assert.Equal(349f, plane.rigidbody.velocity.z);
		// Throttle is clamped to the range 0 to 1, whichever direction it overshoots.
		InputMobile.UpdateThrottle(1.5f);
		Assert.Equal(1f, Axis("Throttle"));
		InputMobile.UpdateThrottle(-0.5f);
		Assert.Equal(0f, Axis("Throttle"));
		Assert.Equal(0f, Axis("Rudder"));
	}

	[Fact]
	public void StickIsLaidOutFromTheScreenWidthAndSteersOnlyWhileTouchControlsAreLive()
	{
		Host.NewRun();
		// A 1000 × 750 screen replaces the 1920 × 1080 default so the stick layout is derived from
		// this width.
		Screen.width = 1000;
		Screen.height = 750;
		PlayerPrefs.SetBool("Controls", true);
		Levels.Flight();
		GameObject stick = GameObject.Find("Joystick"), top = GameObject.Find("JoystickTop");
		// The stick is parented and moved on purpose; after one frame it is expected to have no
		// parent, a zero position and no rotation.
		stick.transform.parent = Levels.Make("HUD").transform;
		stick.transform.position = new Vector3(1, 2, 3);
		stick.transform.rotation = Quaternion.AngleAxis(30, Vector3.up);
		Input.touches = new[] { Rig.Finger(188, 123) };
		Engine.Frame();
		Assert.Null(stick.transform.parent);
		Assert.Equal(Vector3.zero, stick.transform.position);
		Assert.Equal(Quaternion.identity, stick.transform.rotation);
		Inset(top, 113, 100);
		// Both insets share the centre 163 (113 + 100 / 2 and 73 + 180 / 2), so knob and base are
		// concentric.
		Inset(GameObject.Find("JoystickBottom"), 73, 180);
		Joystick joystick = top.GetComponent<Joystick>();
		Assert.Equal(new Vector2(0.05f, 0.05f), joystick.deadZone);
		// (25, -40) px off the centre (163, 163) of the 100 px stick: (0.5, -0.8), times 0.7.
		Assert.Equal(0.35f, Axis("Roll"), 3);
		Assert.Equal(-0.56f, Axis("Pitch"), 3);
		// Yaw is 0.1 × roll: 0.1 × 0.35 = 0.035.
		Assert.Equal(0.035f, Axis("Yaw"), 3);
		Input.touches = new[] { Rig.Finger(165, 161) };   // 0.04 off: inside the dead zone
		Engine.Frame();
		// Both axes read zero, not a scaled 0.04, because the offset is inside the 0.05 dead zone.
		Assert.True(Axis("Roll") == 0 && Axis("Pitch") == 0);
		// Hold hides the knob and disables the stick, release brings them back, and turning touch
		// controls off hides them again.
		GameUIManager.pausedMode = true;
		Engine.Frame();
		Assert.False(joystick.enabled || top.guiTexture.enabled);
		GameUIManager.pausedMode = false;
		Engine.Frame();
		Assert.True(joystick.enabled && top.guiTexture.enabled);
		GameUIManager.touchControls = false;
		Engine.Frame();
		Assert.False(joystick.enabled || top.guiTexture.enabled);
	}

	[Fact]
	public void SwitchesToggleGearBrakesFlapsAndAirBrakesOfEachKind()
	{
		Host.NewRun();
		GameObject plane = Levels.Flight();
		// The gear state is seen through whether the wheel collider's object is active.
		GameObject wheel = plane.GetComponentInChildren<WheelCollider>().gameObject;
		Rig.Fill(plane.AddComponent<LandingGear747>(), plane);
		// The 747 parts get their named child objects from Fill, so their switches have objects to
		// toggle.
		Flaps747 big = Rig.Fill(plane.AddComponent<Flaps747>(), plane);
		AirBrakes747 air = Rig.Fill(plane.AddComponent<AirBrakes747>(), plane);
		Engine.Frame();
		Assert.False(InputMobile.GearSwitch((int)Gear.IL2M3));   // lowered
		Assert.True(wheel.activeSelf);
		// Drag with the gear down is expected to be 0.105.
		Assert.Equal(0.105f, plane.rigidbody.drag);
		Assert.True(InputMobile.GearSwitch((int)Gear.IL2M3));   // raised
		Assert.False(wheel.activeSelf);
		// IL2AM and the unnamed value 7 both return false.
		Assert.False(InputMobile.GearSwitch((int)Gear.IL2AM) || InputMobile.GearSwitch(7));
		// Switching the IL2M3 gear leaves the shared gearAreDown flag set and sends no gear pulse.
		Assert.True(InputMobile.gearAreDown && !InputMobile.gear);

		// With the camera switched, a NORMAL gear switch raises the gear and camera flags only as
		// a short pulse: both are set at 0.08 s and cleared by 0.14 s.
		InputMobile.CameraSwitch();
		Assert.False(InputMobile.GearSwitch((int)Gear.NORMAL));   // up
		Engine.Run(0.08f);
		Assert.True(InputMobile.gear && InputMobile.camera);
		Engine.Run(0.06f);
		Assert.False(InputMobile.gear || InputMobile.camera);
		// ResetGear lowers the gear with a pulse that clears on the next frame; when the gear is
		// already down it sends none.
		InputMobile.ResetGear();
		Assert.True(InputMobile.gear && InputMobile.gearAreDown);
		Engine.Frame();
		Assert.False(InputMobile.gear);
		InputMobile.ResetGear();   // already down: no pulse
		Assert.False(InputMobile.gear);

		// BrakeSwitch toggles and returns the new state, and the brakes flag follows it.
		Assert.True(InputMobile.BrakeSwitch() && InputMobile.brakes);
		Assert.False(InputMobile.BrakeSwitch() || InputMobile.brakes);
		Assert.True(InputMobile.BrakeSwitch());
		// ResetBrake clears both flags, so the next switch turns the brakes on again.
		InputMobile.ResetBrake();
		Assert.False(InputMobile.brakes || InputMobile.brakesAreOn);
		Assert.True(InputMobile.BrakeSwitch());

		GameObject aerofoil = plane.GetComponent<Flaps>().flapsAerofoilRight;
		// Under its level name the plane's flaps switch moves only the small aerofoil, not the 747
		// wing flaps.
		Assert.True(InputMobile.FlapsSwitch());
		Assert.True(aerofoil.activeSelf && !big.flapsWingLeft1.activeSelf);
		// Named "Airline", the flaps switch drives the Flaps747 wing objects instead and leaves
		// the aerofoil as it was.
		plane.name = "Airline";
		Assert.True(InputMobile.FlapsSwitch());
		Assert.True(big.flapsWingLeft1.activeSelf && big.flapsWingRight2.activeSelf);
		Assert.False(InputMobile.FlapsSwitch());
		Assert.False(big.flapsWingLeft1.activeSelf);
		Assert.True(aerofoil.activeSelf);

		// One air-brake switch moves both sides together and returns the new state.
		Assert.True(InputMobile.AirBrakeSwitch() && air.airBrakesRight.activeSelf && air.airBrakesLeft.activeSelf);
		Assert.False(InputMobile.AirBrakeSwitch() || air.airBrakesRight.activeSelf || air.airBrakesLeft.activeSelf);
	}

	[Fact]
	public void TouchPadFollowsTheFirstFingerThenEasesBackAndReadsTiltWithoutTouch()
	{
		Host.NewRun();
		PlayerPrefs.SetBool("Controls", true);
		Levels.Flight();
		// The pad is added after the flight is built, with touch controls already stored as on.
		Levels.Make("TouchPad").AddComponent<TouchJoystick>();
		Input.touches = new[] { Rig.Finger(100, 100, 0, TouchPhase.Began) };
		Engine.Frame();
		// Finger 0 moves 384 px right and 360 px up from where it began. That is 384 / 768 and 360
		// / 720, so 0.5 on each axis, and finger 1 plays no part in the reading.
		Input.touches = new[] { Rig.Finger(484, 460), Rig.Finger(1500, 900, 1) };
		Engine.Frame();
		// (384, 360) px over 1920 / 2.5 and 1080 / 1.5.
		Assert.Equal(0.5f, TouchJoystick.GetAxis("Roll"), 3);
		Assert.Equal(0.5f, TouchJoystick.GetAxis("Pitch"), 3);
		Assert.Equal(0.05f, TouchJoystick.GetAxis("Yaw"), 3);
		Input.touches = new Touch[0];
		Rig.Steps(2);   // one step of easing: 1 - 1.2 * 0.02
		// One easing step scales the last roll by 0.976: 0.5 × 0.976 = 0.488.
		Assert.Equal(0.488f, TouchJoystick.GetAxis("Roll"), 3);
		// With touch controls off the pad reads tilt. It gives the raw 0.8 and 0.4 with no
		// sensitivity factor, where InputMobile gives 0.56 and 0.28.
		GameUIManager.touchControls = false;
		Input.acceleration = new Vector3(0.3f, -0.5f, -0.7f);
		Engine.Frame();
		Assert.Equal(0.8f, TouchJoystick.GetAxis("Roll"), 3);
		Assert.Equal(0.4f, TouchJoystick.GetAxis("Pitch"), 3);
		TouchJoystick.UpdateThrottle(1f);
		// A throttle input of 1 reads 0.78 on the pad, and a negative input reads 0.
		Assert.Equal(0.78f, TouchJoystick.GetAxis("Throttle"));
		TouchJoystick.UpdateThrottle(-1f);
		Assert.Equal(0f, TouchJoystick.GetAxis("Throttle"));
		Assert.Equal(0f, TouchJoystick.GetAxis("Rudder"));
	}
}
