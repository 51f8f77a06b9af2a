/*
 * Tests the plane-part scripts (landing gear, flaps, the seaplane's speed cap and spray, the menu
 * scenery, and mesh combining). Each test starts a new run with Host.NewRun, builds objects with
 * Levels.Make, and advances time with Engine.Run or Engine.Frame. It then checks active states,
 * animation clip time and speed, drag, rotations and mesh data. Parts fills a script's GameObject
 * fields by reflection, and Clip and Clips find each clip by its object's name, so they only work
 * on parts that Parts made.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PartsTests
{
	// Gives each GameObject field of the script a child of its object named like the field; the
	// clipped ones get an Animation with a clip of their own name.
	static GameObject[] Parts(Component script, System.Func<string, bool> clipped, float length)
	{
		// Only public fields whose type is exactly GameObject are filled. A test that relies on
		// their order, such as the spray one, depends on the order reflection returns them.
		return script.GetType().GetFields().Where(f => f.FieldType == typeof(GameObject)).Select(f =>
		{
			GameObject go = Levels.Make(f.Name, script.gameObject);
			// The clip takes the field's name, the same as the child's, which is what lets Clip
			// find it by go.name.
			if (clipped(f.Name)) go.AddComponent<Animation>().AddClip(f.Name, length);
			f.SetValue(script, go);
			return go;
		}).ToArray();
	}

	/// <summary>
	/// Indexes the Animation by the object's own name, so the object must have been made by Parts
	/// with a clip; otherwise the lookup has no such clip.
	/// </summary>
	static AnimationState Clip(GameObject go) { return go.animation[go.name]; }

	static void Clips(GameObject[] parts, float time, float speed)
	{
		// Parts without an Animation are skipped. Time is compared to three decimals, but speed
		// must match exactly.
		foreach (GameObject go in parts.Where(p => p.animation != null))
		{
			Assert.True(Clip(go).playing);
			Assert.Equal(time, Clip(go).time, 3);
			Assert.Equal(speed, Clip(go).speed);
		}
	}

	// The airliner with its five gear legs (2 s clips) and three wheels.
	static LandingGear747 Jumbo(bool startUp, out GameObject[] legs, out GameObject[] wheels)
	{
		GameObject plane = Levels.Make("Airline", null, "Player");
		plane.AddComponent<Rigidbody>();
		LandingGear747 gear = plane.AddComponent<LandingGear747>();
		gear.gearBeginInUpState = startUp;
		// Every GameObject field of the gear gets a 2 s clip. The wheels are separate children
		// with WheelCollider and are not fields.
		legs = Parts(gear, n => true, 2);
		wheels = Enumerable.Range(0, 3).Select(i => Levels.Make("Wheel" + i, plane)).ToArray();
		foreach (GameObject w in wheels) w.AddComponent<WheelCollider>();
		return gear;
	}

	static bool[] Active(params GameObject[] gos) { return gos.Select(g => g.activeSelf).ToArray(); }

	[Fact]
	public void GearStartsUpThenLowersBackwardAndRaisesForward()
	{
		Host.NewRun();
		GameObject[] legs, wheels;
		Rigidbody body = Jumbo(true, out legs, out wheels).rigidbody;
		Engine.Run(0.5f);
		// Started up, each clip is held at time 1 with speed 0, and the wheels are off.
		Clips(legs, 1, 0);
		Assert.Equal(new[] { false, false, false }, Active(wheels));

		// Lowering returns false, raises drag to 0.105 and turns the wheels on. The clips run
		// backward from the 2 s end: 2 - 0.5 = 1.5, and after 2 more seconds they stay at 0 while
		// still playing.
		Assert.False(InputMobile.GearSwitch((int)Gear.IL2M3));
		Assert.Equal(0.105f, body.drag);
		Assert.Equal(new[] { true, true, true }, Active(wheels));
		Engine.Run(0.5f);
		Clips(legs, 1.5f, -1);
		Engine.Run(2);
		Clips(legs, 0, -1);

		// Raising returns true, sets drag to 0.075 and turns the wheels off. The clips play
		// forward from 0, so they reach 0.5 after 0.5 s.
		Assert.True(InputMobile.GearSwitch((int)Gear.IL2M3));
		Assert.Equal(0.075f, body.drag);
		Assert.Equal(new[] { false, false, false }, Active(wheels));
		Engine.Run(0.5f);
		Clips(legs, 0.5f, 1);
	}

	[Fact]
	public void GearStartedDownOnlyRaisesOnRaiseGear()
	{
		Host.NewRun();
		GameObject[] legs, wheels;
		LandingGear747 gear = Jumbo(false, out legs, out wheels);
		Engine.Frame();
		Assert.DoesNotContain(legs, l => Clip(l).playing);
		Assert.Equal(new[] { true, true, true }, Active(wheels));
		// The second RaiseGear call leaves the clips where the first call put them: after 0.5 s
		// they are at 0.5, not further along or restarted.
		gear.RaiseGear();
		gear.RaiseGear();
		Assert.Equal(0.075f, gear.rigidbody.drag);
		Assert.Equal(new[] { false, false, false }, Active(wheels));
		Engine.Run(0.5f);
		Clips(legs, 0.5f, 1);
	}

	[Fact]
	public void FlapsTurnTheModelsByTheOffsetAndSwitchTheAerofoils()
	{
		Host.NewRun();
		Flaps[] planes = new[] { "Airplane", "SeaPlane", "BeechCraft" }.Select(n =>
		{
			GameObject p = Levels.Flight();
			p.name = n;
			return p.GetComponent<Flaps>();
		}).ToArray();
		Engine.Frame();
		Assert.True(InputMobile.FlapsSwitch());   // the first plane with the Player tag
		Assert.True(planes[1].TriggerFlaps() && planes[2].TriggerFlaps());
		Engine.Run(10);
		// The names decide the direction. The SeaPlane's right flap and the BeechCraft's left flap
		// turn to -0.35 in quaternion x, and all the others turn to 0.35.
		float[] expected = { 0.35f, 0.35f, -0.35f, 0.35f, 0.35f, -0.35f };
		for (int i = 0; i < 3; i++)
		{
			Assert.True(planes[i].flapsAerofoilRight.activeSelf && planes[i].flapsAerofoilLeft.activeSelf);
			Assert.Equal(expected[2 * i], planes[i].flapRightModel.localRotation.x, 2);
			Assert.Equal(expected[2 * i + 1], planes[i].flapLeftModel.localRotation.x, 2);
		}

		// TriggerFlaps returns false when retracting. The aerofoils go off at once, and the models
		// are back at 0 after 10 s.
		Assert.False(planes[0].TriggerFlaps());
		Assert.False(planes[0].flapsAerofoilRight.activeSelf || planes[0].flapsAerofoilLeft.activeSelf);
		Engine.Run(10);
		Assert.Equal(0, planes[0].flapRightModel.localRotation.x, 2);
		Assert.Equal(0, planes[0].flapLeftModel.localRotation.x, 2);
		// After 200 s of run time, one frame still moves the flap by less than 0.1, so the step
		// does not grow with session time.
		Engine.Run(200);   // late in a session the flaps move at the same pace
		planes[0].TriggerFlaps();
		Engine.Frame();
		Assert.True(planes[0].flapRightModel.localRotation.x < 0.1f);
	}

	[Fact]
	public void JumboFlapsPlayForwardOutAndBackwardFromTheEndIn()
	{
		Host.NewRun();
		GameObject plane = Levels.Make("Airline", null, "Player");
		// Fields whose names contain "Wing" get no clip; the other twelve get 1.5 s clips.
		GameObject[] parts = Parts(plane.AddComponent<Flaps747>(), n => !n.Contains("Wing"), 1.5f);
		GameObject[] wings = parts.Where(p => p.name.StartsWith("flapsWing")).ToArray();
		Assert.Equal(12, parts.Length - wings.Length);
		Engine.Frame();
		Assert.DoesNotContain(wings, w => w.activeSelf);

		Assert.True(InputMobile.FlapsSwitch());
		Assert.True(wings.All(w => w.activeSelf));
		Engine.Run(0.5f);
		Clips(parts, 0.5f, 1);
		Assert.False(InputMobile.FlapsSwitch());
		Assert.DoesNotContain(wings, w => w.activeSelf);
		// Retracting jumps the clips to the 1.5 s end at speed -1, so 0.5 s later they are at 1.
		// Extending again continues forward from there: 1 + 0.2 = 1.2.
		Clips(parts, 1.5f, -1);
		Engine.Run(0.5f);
		Clips(parts, 1, -1);
		Assert.True(InputMobile.FlapsSwitch());
		Engine.Run(0.2f);
		Clips(parts, 1.2f, 1);
	}

	[Fact]
	public void SpeedIsCappedAndTheSprayFollowsSpeedAndWaterLine()
	{
		Host.NewRun();
		for (int level = 0; level < 2; level++)
		{
			GameObject plane = Levels.Make("SeaPlane");
			Rigidbody body = plane.AddComponent<Rigidbody>();
			plane.AddComponent<MaxSpeed>();
			WaterActive water = Levels.Make("Float", plane).AddComponent<WaterActive>();
			water.airplane = body;
			// No field gets a clip, so Clips and Clip are not used on the spray.
			GameObject[] spray = Parts(water, n => false, 0);   // slow left, slow right, fast left, fast right
			foreach (GameObject s in spray) s.SetActive(false);
			// Each check places the plane at height y, sets its velocity, steps one frame, then
			// reads the four spray objects.
			System.Action<float, Vector3, bool, bool> check = (y, velocity, slow, fast) =>
			{
				plane.transform.position = new Vector3(0, y, 0);
				body.velocity = velocity;
				Engine.Frame();
				Assert.Equal(new[] { slow, slow, fast, fast }, Active(spray));
			};
			if (level == 0)
			{
				check(0, new Vector3(0, 0, 19), true, false);
				// Speed 19 shows the slow pair and speed 20 shows the fast pair. At 20 the
				// velocity is left as it was.
				check(0, new Vector3(0, 12, 16), false, true);   // 20: fast
				Assert.Equal(new Vector3(0, 12, 16), body.velocity);
				check(0, new Vector3(0, 0, 19), true, false);
				check(1, new Vector3(0, 0, 19), false, false);
				// A speed of 45 is scaled down to 30, a factor of 2/3, giving y 27 to 18 and z 36
				// to 24.
				check(0, new Vector3(0, 27, 36), false, true);   // 45: capped at 30
				Assert.Equal(18, body.velocity.y, 3);
				Assert.Equal(24, body.velocity.z, 3);
				Application.LoadLevelAsync(6);
				Engine.Frame();
			}
			else
			{
				// After level 6 loads, the water line sits lower: at -29 there is no spray, and at
				// -31 the slow pair shows even at rest.
				check(-29, Vector3.zero, false, false);
				check(-31, Vector3.zero, true, false);
			}
		}
	}

	[Fact]
	public void MenuSceneryMovesAndTheMusicStarts()
	{
		Host.NewRun();
		GameObject cam = Levels.Make("Main Camera", null, "MainCamera");
		Vector3 start = new Vector3(0, 10, -20);
		cam.transform.position = start;
		cam.AddComponent<CameraFloatUpDown>();
		AudioSource music = cam.AddComponent<AudioSource>();
		cam.AddComponent<MusicOnStart>();
		Quaternion east = Quaternion.AngleAxis(90, Vector3.up);
		GameObject prop = Levels.Make("Propeller");
		prop.transform.rotation = east;
		prop.AddComponent<MenuPropRotate>();
		GameObject plane = Levels.Make("MenuPlane");
		plane.transform.rotation = east;
		plane.AddComponent<MoveForward>();

		Engine.Run(0.1f);
		// The plane faces +x, and after 0.1 s it has moved 20 units along it. The propeller stays
		// in place and still faces +x, while its up axis has turned by an angle whose cosine
		// equals that of 50°.
		Assert.Equal(20, plane.transform.position.x, 3);
		Assert.Equal(0, plane.transform.position.z, 3);
		Assert.Equal(Vector3.zero, prop.transform.position);
		Assert.Equal(1, prop.transform.forward.x, 3);
		Assert.Equal(System.Math.Cos(50 * System.Math.PI / 180), Vector3.Dot(prop.transform.rotation * Vector3.up, Vector3.up), 3);

		float farthest = 0;
		for (int i = 0; i < 1500; i++)
		{
			Vector3 was = cam.transform.position;
			Engine.Frame();
			Vector3 now = cam.transform.position, off = now - start;
			// Over 1500 frames the camera moves less than 0.04 per frame, stays within 1.8 of its
			// start on each axis, keeps looking along +z, and drifts at least 0.2 at some point.
			Assert.True(Vector3.Distance(was, now) < 0.04f);
			Assert.True(Mathf.Abs(off.x) < 1.8f && Mathf.Abs(off.y) < 1.8f && Mathf.Abs(off.z) < 1.8f);
			Assert.True(Vector3.Dot(cam.transform.forward, Vector3.forward) > 0.99f);
			farthest = System.Math.Max(farthest, off.magnitude);
		}
		Assert.True(farthest > 0.2f);
		Assert.True(music.isPlaying);
		// The music started exactly once over the whole run.
		Assert.Equal(1, music.playCount);
	}

	static Mesh Triangle(int subMeshes)
	{
		Mesh mesh = new Mesh();
		mesh.vertices = new[] { Vector3.zero, new Vector3(1, 0, 0), new Vector3(0, 1, 0) };
		mesh.subMeshCount = subMeshes;
		mesh.SetTriangles(new[] { 0, 1, 2 }, 0);
		// The second submesh reuses the same triangle with its winding reversed.
		if (subMeshes > 1) mesh.SetTriangles(new[] { 2, 1, 0 }, 1);
		return mesh;
	}

	static Renderer Piece(GameObject parent, Vector3 at, Mesh mesh, params Material[] materials)
	{
		GameObject go = Levels.Make("Piece", parent);
		go.transform.localPosition = at;
		go.AddComponent<MeshFilter>().mesh = mesh;
		Renderer r = go.AddComponent<MeshRenderer>();
		r.sharedMaterials = materials;
		return r;
	}

	static Mesh Combined(GameObject root, Material material)
	{
		// Single throws unless exactly one "Combined mesh" child uses that material.
		return root.GetComponentsInChildren<MeshFilter>().Single(f => f.name == "Combined mesh" && f.renderer.material == material).mesh;
	}

	[Fact]
	public void ChildrenCombineIntoOneMeshPerMaterial()
	{
		Host.NewRun();
		Material a = new Material(), b = new Material(), c = new Material();
		GameObject one = Levels.Make("Rocks");
		one.transform.position = new Vector3(10, 0, 0);
		one.AddComponent<CombineChildren>();
		one.AddComponent<MeshFilter>();   // set up empty and off
		one.AddComponent<MeshRenderer>().enabled = false;
		Renderer[] rocks = { Piece(one, new Vector3(1, 0, 0), Triangle(1), a), Piece(one, new Vector3(0, 2, 0), Triangle(1), a) };

		GameObject many = Levels.Make("Houses");
		many.AddComponent<CombineChildren>();
		Renderer[] houses = { Piece(many, Vector3.zero, Triangle(1), a, b), Piece(many, Vector3.zero, Triangle(2), b, c) };
		Renderer off = Piece(many, Vector3.zero, Triangle(1), a);
		off.enabled = false;
		Renderer empty = Piece(many, Vector3.zero, null, a);
		Engine.Frame();

		Mesh rock = one.GetComponent<MeshFilter>().mesh;
		// The combined vertices are in the root's local space, so the root's x of 10 does not
		// appear. The piece at (1,0,0) gives x 1, 2, 1, and the piece at (0,2,0) gives y 2, 2, 3.
		// The second triangle's indices are offset by 3.
		Assert.Equal(new[] { 1f, 2, 1, 0, 1, 0 }, rock.vertices.Select(v => v.x));
		Assert.Equal(new[] { 0f, 0, 1, 2, 2, 3 }, rock.vertices.Select(v => v.y));
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, rock.GetTriangles(0));
		Assert.True(one.renderer.enabled && one.renderer.material == a);
		Assert.DoesNotContain(rocks, r => r.enabled);

		// Without a MeshFilter on the root, one "Combined mesh" child is made per material (a, b
		// and c), and the root gets none. Material b collects two triangles.
		Assert.Equal(3, many.GetComponentsInChildren<MeshFilter>().Count(f => f.name == "Combined mesh"));
		Assert.Null(many.GetComponent<MeshFilter>());
		Assert.Equal(new[] { 0, 1, 2 }, Combined(many, a).GetTriangles(0));
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, Combined(many, b).GetTriangles(0));
		Assert.Equal(new[] { 2, 1, 0 }, Combined(many, c).GetTriangles(0));
		Assert.False(houses.Any(r => r.enabled) || off.enabled);
		// The disabled renderer adds nothing to material a, and the piece with no mesh is left
		// enabled.
		Assert.True(empty.enabled);
	}
}
