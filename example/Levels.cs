using UnityEngine;

/// <summary>
/// Builds the objects of each level as the engine's level files would: the names, tags, layers,
/// children, components and clips that the scripts look up. Level 0 is the boot scene, 1 the main
/// menu, and 2 and up a flight in the first level's set-up.
/// </summary>
public static class Levels
{
	public static void Build(int level)
	{
		if (level == 0) Boot();
		else if (level == 1) Menu();
		else Flight();
	}

	public static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool active = true)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.SetActive(active);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	public static void Boot()
	{
		LoadScene boot = Make("LoadScene").AddComponent<LoadScene>();
		boot.ChartBoostManager = Make("ChartBoostManager", active: false);
		boot.ChartBoostManager.AddComponent<ChartBoostOBRAZO>();
		boot.AdmobManager = Make("AdmobManager", active: false);
		boot.AdmobManager.AddComponent<GoogleAdsOBRAZO>();
		boot.GASysTracker = Make("GA_SystemTracker", active: false);
		boot.GameCenterManager = Make("GameCenterManager", active: false);
	}

	public static MainMenuManager Menu()
	{
		GameObject camera = Make("Main Camera", tag: "MainCamera");
		camera.AddComponent<AudioSource>();
		camera.AddComponent<AudioOptions>();
		GameObject menu = Make("MenuManager");
		menu.AddComponent<AudioSource>();
		MainMenuManager manager = menu.AddComponent<MainMenuManager>();
		manager.menuToolkit = menu.AddComponent<UIToolkit>();
		manager.menuBG = Make("menuBG");
		manager.statsFont = new Font();
		return manager;
	}

	public static GameObject Flight()
	{
		Make("GameUI").AddComponent<GameUIManager>();
		Make("Exploder").AddComponent<ExploderObject>();
		Make("Ground", tag: "Ground").AddComponent<Collider>();

		GameObject joystick = Make("Joystick");
		StickAtZero stick = joystick.AddComponent<StickAtZero>();
		stick.top = Make("JoystickTop", joystick);
		stick.top.AddComponent<GUITexture>();
		stick.top.AddComponent<Joystick>();
		stick.bottom = Make("JoystickBottom", joystick);
		stick.bottom.AddComponent<GUITexture>();

		GameObject plane = Make("Airplane", tag: "Player");
		plane.layer = 9;
		plane.AddComponent<Rigidbody>();
		plane.AddComponent<InputMobile>();
		AlignToStart align = plane.AddComponent<AlignToStart>();
		align.countFont = new Font();
		align.annulusTexture = new Texture();
		align.crossHairTexture = new Texture();
		CollisionSystem collisions = plane.AddComponent<CollisionSystem>();
		collisions.collisionAudio = plane.AddComponent<AudioSource>();
		collisions.groundAudio = plane.AddComponent<AudioSource>();
		collisions.hardHitEffect = Make("HardHitEffect", active: false);
		collisions.mediumHitEffect = Make("MediumHitEffect", active: false);
		collisions.softHitEffect = Make("SoftHitEffect", active: false);
		collisions.model = Make("Model", plane);
		collisions.dynamics = Make("Dynamics", plane);
		plane.AddComponent<PauseAirplane>();
		Flaps flaps = plane.AddComponent<Flaps>();
		flaps.flapRightModel = Make("FlapRight", collisions.model).transform;
		flaps.flapLeftModel = Make("FlapLeft", collisions.model).transform;
		flaps.flapsAerofoilRight = Make("FlapsAerofoilRight", collisions.dynamics, active: false);
		flaps.flapsAerofoilLeft = Make("FlapsAerofoilLeft", collisions.dynamics, active: false);

		foreach (string name in new[] { "WheelFront", "WheelRearLeft", "WheelRearRight" })
		{
			GameObject wheel = Make(name, plane);
			wheel.AddComponent<WheelCollider>();
			Wheel w = wheel.AddComponent<Wheel>();
			w.parentWheel = name == "WheelFront";
			w.screechAudio = wheel.AddComponent<AudioSource>();
		}
		return plane;
	}
}
