/*
 * Animates five landing-gear legs between up and down, keeping wheel colliders and rigidbody drag
 * in step with the gear state. Start reads each leg's clip name and, when the aircraft begins with
 * the gear up, freezes every clip and turns the wheels off. TriggerLandingGear toggles the state
 * and returns the new gearUp value, and RaiseGear toggles only when the gear is down. Lowering
 * plays each clip backwards from its end, so the clips run from the down pose to the up pose.
 */
using UnityEngine;
using YounGenTech.AnimationScaler;

/**
 * Description:This class handle Landing gear Animation.
 */
public class LandingGear747 : MonoBehaviour {

	public GameObject landingGearFront;
	public GameObject landingGearRearRight1;
	public GameObject landingGearRearRight2;
	public GameObject landingGearRearLeft1;
	public GameObject landingGearRearLeft2;

	string lGFrontAniName;

	string lGRearR1AniName;
	string lGRearR2AniName;
	string lGRearL1AniName;
	string lGRearL2AniName;
	
	WheelCollider[] aircraftWheels;

	//If it's true, the landing gears are in up position
	bool gearUp;
	/// <summary>
	/// Drag is higher with the gear down (0.105) than with it up (0.075).
	/// </summary>
	float gearDownDrag = 0.105f;
	float gearUpDrag = 0.075f;
	public bool gearBeginInUpState = true;	
	
	void Start(){
		
		gearUp = gearBeginInUpState;

		// Component.name is the GameObject's name, so each leg's Animation must hold a clip named
		// exactly like its GameObject.
		lGFrontAniName = landingGearFront.animation.name;
		lGRearR1AniName = landingGearRearRight1.animation.name;
		lGRearR2AniName = landingGearRearRight2.animation.name;
		lGRearL1AniName = landingGearRearLeft1.animation.name;
		lGRearL2AniName = landingGearRearLeft2.animation.name;

		// Collected once here. GetComponentsInChildren skips inactive objects by default, so
		// wheels must be active at Start to be toggled later.
		aircraftWheels = GetComponentsInChildren<WheelCollider>();
		
		//If it's true, the airplane starts in landing gear up configuration
		if(gearBeginInUpState){
			//init reverse play animation
			landingGearFront.animation[lGFrontAniName].time = 1.0f;
			landingGearFront.animation[lGFrontAniName].speed = 0.0f;
			//play it reverse but still 1 frame(which is equil stop when up = 1 )
			landingGearFront.animation.Play(lGFrontAniName);

			landingGearRearRight1.animation[lGRearR1AniName].time = 1.0f;
			landingGearRearRight1.animation[lGRearR1AniName].speed = 0.0f;
			landingGearRearRight1.animation.Play(lGRearR1AniName);
			
			landingGearRearRight2.animation[lGRearR2AniName].time = 1.0f;
			landingGearRearRight2.animation[lGRearR2AniName].speed = 0.0f;
			landingGearRearRight2.animation.Play(lGRearR2AniName);
			
			landingGearRearLeft1.animation[lGRearL1AniName].time = 1.0f;
			landingGearRearLeft1.animation[lGRearL1AniName].speed = 0.0f;
			landingGearRearLeft1.animation.Play(lGRearL1AniName);
			
			landingGearRearLeft2.animation[lGRearL2AniName].time = 1.0f;
			landingGearRearLeft2.animation[lGRearL2AniName].speed = 0.0f;
			landingGearRearLeft2.animation.Play(lGRearL2AniName);

			toggleWheels(false);

				
			
		}
	}
	
	/// <summary>
	/// The return value is true when the gear is now up.
	/// </summary>
	public bool TriggerLandingGear() {
		LandingGear();
		return gearUp;
	}
	
	void LandingGear(){
		
		if(gearUp == true){
			//Down State
			gearUp = false;
			rigidbody.drag = gearDownDrag;
			//start reverse play animation
			landingGearFront.animation[lGFrontAniName].time = landingGearFront.animation[lGFrontAniName].length;
			landingGearFront.animation[lGFrontAniName].speed = -1.0f;

			landingGearRearRight1.animation[lGRearR1AniName].time = landingGearRearRight1.animation[lGRearR1AniName].length;
			landingGearRearRight1.animation[lGRearR1AniName].speed = -1.0f;
			landingGearRearRight2.animation[lGRearR2AniName].time = landingGearRearRight2.animation[lGRearR2AniName].length;
			landingGearRearRight2.animation[lGRearR2AniName].speed = -1.0f;
			landingGearRearLeft1.animation[lGRearL1AniName].time = landingGearRearLeft1.animation[lGRearL1AniName].length;
			landingGearRearLeft1.animation[lGRearL1AniName].speed = -1.0f;
			landingGearRearLeft2.animation[lGRearL2AniName].time = landingGearRearLeft2.animation[lGRearL2AniName].length;
			landingGearRearLeft2.animation[lGRearL2AniName].speed = -1.0f;
			
			//play it	
			landingGearFront.animation.CrossFade(lGFrontAniName);
			landingGearRearRight1.animation.CrossFade(lGRearR1AniName);
			landingGearRearRight2.animation.CrossFade(lGRearR2AniName);
			landingGearRearLeft1.animation.CrossFade(lGRearL1AniName);
			landingGearRearLeft2.animation.CrossFade(lGRearL2AniName);
			
			toggleWheels(true);
		}
		else
		{
			//Up State
			gearUp = true;
			rigidbody.drag = gearUpDrag;
			
			//normal direction
			landingGearFront.animation[lGFrontAniName].speed = 1.0f;

			landingGearRearRight1.animation[lGRearR1AniName].speed = 1.0f;
			landingGearRearRight2.animation[lGRearR2AniName].speed = 1.0f;
			landingGearRearLeft1.animation[lGRearL1AniName].speed = 1.0f;
			landingGearRearLeft2.animation[lGRearL2AniName].speed = 1.0f;
			//play it
			landingGearFront.animation.CrossFade(lGFrontAniName);
			landingGearRearRight1.animation.CrossFade(lGRearR1AniName);
			landingGearRearRight2.animation.CrossFade(lGRearR2AniName);
			landingGearRearLeft1.animation.CrossFade(lGRearL1AniName);
			landingGearRearLeft2.animation.CrossFade(lGRearL2AniName);
			
			toggleWheels(false);
		}
		
		
	}
	
	void toggleWheels(bool val){
		
		// Skips destroyed wheels. Deactivating the wheel's GameObject also removes its collider
		// from the simulation while the gear is up.
		foreach(WheelCollider wheel in aircraftWheels)
		{
			if (null != wheel)
            {
                wheel.gameObject.SetActive(val);
            }
		}
		
	}
	
	/// <summary>
	/// Only ever raises the gear and does nothing if it is already up.
	/// </summary>
	public void RaiseGear(){
		if(!gearUp){
			TriggerLandingGear();
		}
	}
}
