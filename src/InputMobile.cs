/*
 * Turns the on-screen joystick or device tilt into static pitch, roll, yaw and throttle values,
 * which other code reads through GetAxis. It also holds static cockpit switch flags for gear,
 * brakes and camera. Each Update picks the input source from GameUIManager.touchControls and
 * disables the joystick while the game is on hold. It also clears the one-shot gear and camera
 * flags once their 0.1 s window has passed. The static switch methods either flip these flags or
 * forward to components on the object tagged Player. FixedUpdate caps this object's rigidbody
 * speed at 350.
 */
using UnityEngine;
using YounGenTech.AnimationScaler;

/**
 * Description:This class handle all mobile inputs control and their corresponding methods
 */
public class InputMobile : MonoBehaviour {

	[HideInInspector]
	public static float pitch;
	[HideInInspector]
	public static float roll;	
	[HideInInspector]
    public static float tiltSensitivity = 1f;
	[HideInInspector]
	public static float yaw;
	[HideInInspector]
	public static float throttle;
	
	private int fingerCount;
	private float minDragDistance = 3;
	private float touchFactor = 1;
	private Vector3 lowPassAcc = Vector3.zero;

	private Vector2 initalTouch = Vector2.zero;
	private Vector2 updatedTouch = Vector2.zero;
	private float dTouch = 0;
	private Vector3 drivingVector = Vector3.zero;
	private Vector3 drivingVectorNorm = Vector3.zero;
	private float widthTouchFactor;
	private float heightTouchFactor;
	private float widthTiltFactor;
	private float heightTiltFactor;
	
	[HideInInspector]
	public GameObject JoystickGO;
	[HideInInspector]
	public Joystick joystick;
	public static bool brakes;
	public static bool gear;
	public static bool camera;
	public static bool gearAreDown = true;
	public static bool brakesAreOn;

	/// <summary>
	/// Gear and camera share this expiry time, so a later GearSwitch or CameraSwitch call also
	/// extends the other flag's window.
	/// </summary>
	private static float boolTimeDelay;

	void Start(){
		brakes = false;
		gear = false;
		camera = false;
		gearAreDown = true;
		brakesAreOn = false;
		
		widthTouchFactor = Screen.width/2.5f;
		heightTouchFactor = Screen.height/1.5f;
		// With an 800x480 screen, widthTiltFactor is 200 and heightTiltFactor is 240.
		widthTiltFactor = Screen.width/4.0f;
		heightTiltFactor = Screen.height/2.0f;
		
		JoystickGO = GameObject.Find("Joystick");
		joystick = JoystickGO.GetComponentInChildren<Joystick>();
		
		if(!GameUIManager.touchControls)
			DisableJoystick();
		else
			EnableJoystick();
	}
	
	void FixedUpdate(){
		if(rigidbody.velocity.magnitude > 350)
			rigidbody.velocity = rigidbody.velocity.normalized * 350;
	}
	
	void Update () {
		
		//if the joystick is missing, look it up again
		if (joystick == null || JoystickGO == null) {
			JoystickGO = GameObject.Find("Joystick");
			joystick = JoystickGO.GetComponentInChildren<Joystick>();
		}
		
		// Gear and camera act as short pulses: they stay true until Time.time passes the expiry
		// set by the switch method, then the next frame clears them.
		if(gear && boolTimeDelay < Time.time)
			gear = false;
		
		if(camera && boolTimeDelay < Time.time)
			camera = false;
		
		//Handles tilting and virtual joystick display
		if((GameUIManager.IsGameOnHold()))
		{
			if((joystick.enabled))
				DisableJoystick();
		}
		else
		{			
			// Keeps the joystick's enabled state in step with the setting, so it can change while
			// playing.
			if(GameUIManager.touchControls && !joystick.enabled)
				EnableJoystick();
			else if(!GameUIManager.touchControls && joystick.enabled)
				DisableJoystick();
			
			if(GameUIManager.touchControls)
			{
				#region Joystick
				pitch = joystick.position.y * tiltSensitivity;
				roll = joystick.position.x * tiltSensitivity;
				// Yaw is always one tenth of roll in both input modes.
				yaw = roll * 0.1f;					
				#endregion /*joystick*/				
			}
			else
			{
				#region Tilt
				drivingVector.x = Input.acceleration.x;
				// The forward axis combines z and y. Lying flat face up, acceleration (0,0,-1)
				// gives y = 1, and upright facing the user, (0,-1,0) gives y = -1.
				drivingVector.y = - (Input.acceleration.z - Input.acceleration.y);
				
				// Limits the combined tilt to unit length before it is scaled to screen units.
				if(drivingVector.magnitude > 1)
					drivingVector.Normalize();
				
				drivingVector.x *= Screen.height + 200;
				drivingVector.y *= Screen.height;
				
				pitch = (drivingVector.y/heightTiltFactor) * tiltSensitivity;
				// Pitch works out to 2·y·sensitivity on any screen, because heightTiltFactor is
				// half the screen height. Roll depends on the screen size: for 800x480, x = 0.5
				// gives 0.5·680 = 340, divided by 200 = 1.7.
				roll = (drivingVector.x/widthTiltFactor) * tiltSensitivity;	
				yaw = roll * 0.1f;
				#endregion /*tilt*/	
			}
		}
	}
	
	private void EnableJoystick()
	{
		foreach(GUITexture gui in JoystickGO.GetComponentsInChildren<GUITexture>())
			gui.enabled = true;
		
		joystick.enabled = true;
	}
	
	private void DisableJoystick()
	{
		joystick.enabled = false;
		foreach(GUITexture gui in JoystickGO.GetComponentsInChildren<GUITexture>())
			gui.enabled = false;
	}

	//Throttle given by touchscreen
	public static void UpdateThrottle(float val)
	{
		throttle = val;
	}
	
	public static void UpdateSensitivity(float val)
	{
		// Keeps sensitivity within [0.3, 1], so 2 becomes 1 and 0 becomes 0.3.
		tiltSensitivity = Mathf.Clamp(val, 0.3f,1);
	}
	
	public static float GetAxis(string axisName)
	{
		// Throttle is stored raw but read back clamped to [0, 1]. Any other axis name returns 0.
		if(axisName == "Pitch")
			return pitch;
		else if(axisName == "Roll")
			return roll;
		else if(axisName == "Yaw")
			return yaw;
		else if(axisName == "Throttle")
			return Mathf.Clamp(throttle,0,1);
		else
			return 0;
	}
	
	public static bool AirBrakeSwitch()
	{
		return GameObject.FindGameObjectWithTag("Player").GetComponent<AirBrakes747>().TriggerAirBrake();
	}
	
	public static bool BrakeSwitch()
	{
		// Flips brakes and brakesAreOn together and returns the new brakesAreOn value.
		if(brakes)
			brakes = false;
		else
			brakes = true;
			
		if(brakesAreOn)
			brakesAreOn = false;
		else
			brakesAreOn = true;
		
		return brakesAreOn;
	}

    public static bool FlapsSwitch()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // A Player named Airline uses Flaps747; any other Player is expected to carry a Flaps
        // component.
        if (player.name == "Airline")
        {
            return player.GetComponent<Flaps747>().TriggerFlaps();
        }
        else {
            return player.GetComponent<Flaps>().TriggerFlaps();
        }
    }
	
	public static bool GearSwitch(int type)
	{
		// NORMAL toggles the local gear state, raises the gear pulse, and returns true when the
		// gear is now down. IL2M3 forwards to LandingGear747 and returns its gearUp, where true
		// means up. Every other type returns false.
		if(type == (int)Gear.NORMAL)
		{
			gear = true;
			boolTimeDelay = Time.time + 0.1f;
			
			if(gearAreDown)
				gearAreDown = false;
			else
				gearAreDown = true;
			
			return gearAreDown; 
		}
		else if(type == (int)Gear.IL2M3)
		{
			return GameObject.FindGameObjectWithTag("Player").GetComponent<LandingGear747>().TriggerLandingGear();
		}
		else if(type == (int)Gear.IL2AM)
		{
			return false;
		}
		else
			return false;
	}
	
	public static void CameraSwitch()
	{
		camera = true;
		boolTimeDelay = Time.time + 0.1f;
	}
	
	public static void ResetGear()
	{
		// Raises the gear pulse without setting a new expiry, so Update clears it on the next
		// frame if the last expiry has already passed.
		if(!gearAreDown)
		{
			gear = true;
			gearAreDown = true;
		}
	}
	
	public static void ResetBrake()
	{
		if(brakesAreOn)
		{
			brakes = false;
			brakesAreOn = false;
		}
	}
}

/// <summary>
/// A serializable min/max pair, both zero by default, that can be edited in the inspector.
/// </summary>
[System.Serializable]
public class Boundary 
{
	public Vector2 min = Vector2.zero;
	public Vector2 max = Vector2.zero;
}
