/*
 * Turns the first touch's drag, or device tilt when touch controls are off, into pitch, roll and
 * yaw. These are stored with a throttle in static fields that GetAxis reads. Nothing updates while
 * the game is on hold, so the last values stay in place.
 */
using UnityEngine;

public class TouchJoystick : MonoBehaviour {
	
	private float minDragDistance = 3;
	private float touchFactor = 1;
	
	private int fingerCount;
	private Vector2 initalTouch;
	private Vector2 updatedTouch;
	private float dTouch;
	private Vector3 drivingVector;
	private Vector3 drivingVectorNorm;	
	
	private float widthTouchFactor;
	private float heightTouchFactor;

	private float widthTiltFactor;
	private float heightTiltFactor;
	
	private static float roll;
	private static float yaw;
	private static float pitch=0;
	private static float throttle;
	
	// Use this for initialization
	void Start () {
		// Touch drags are divided by these factors. On a 1280 by 720 screen, a 256-pixel
		// horizontal drag gives roll 0.5, and a 240-pixel vertical drag gives pitch 0.5.
		widthTouchFactor=Screen.width/2.5f;
		heightTouchFactor=Screen.height/1.5f;
	
		
		widthTiltFactor=Screen.width/4f;
		heightTiltFactor=Screen.height/2f;
	}	

	void Update () {
		if(!GameUIManager.IsGameOnHold()){
				if (GameUIManager.touchControls) {
					fingerCount=0;
					
					foreach (Touch touch in Input.touches){
							fingerCount++;
							// Only the first touch in the list feeds the drag; other fingers are
							// counted and ignored.
							switch (fingerCount) {
							case 1:
									TouchLogic(touch);
									break;
							}
					}
					// The axes are computed before the decay below, so they lag it by one frame.
					// Yaw is always a tenth of roll.
					pitch=drivingVector.y/heightTouchFactor;
					roll=drivingVector.x/widthTouchFactor;
					yaw=roll*0.1f;
					// stop the vectors if there are no fingers on the screen
					if(Input.touchCount==0){
							// With no fingers down, the vector shrinks by 1.2 times the frame time
							// each frame, about 2.4 percent at 0.02 s, which eases the controls
							// back toward center.
							drivingVector-=drivingVector*1.2f*Time.deltaTime;
					}

			}else{
				drivingVector.x=Input.acceleration.x;
				// Forward tilt is the difference between the z and y acceleration, and the pair is
				// clamped to length 1 before scaling.
				drivingVector.y=-(Input.acceleration.z-Input.acceleration.y);
				if(drivingVector.magnitude>1){
					drivingVector.Normalize();}
				// After scaling, full tilt on a 1280 by 720 screen gives roll 920 / 320 = 2.875
				// and pitch 720 / 360 = 2, so tilt values can exceed 1.
				drivingVector.x*=Screen.height+200;
				drivingVector.y*=Screen.height;
				pitch=drivingVector.y/heightTiltFactor;
				roll=drivingVector.x/widthTiltFactor;
				yaw=roll*0.1f;
			}
		}
	}	
	

	private void TouchLogic( Touch touch ) {
			// Began sets the drag origin and Moved measures from it. A finger that rests without
			// moving leaves the last vector in place.
			if (touch.phase == TouchPhase.Began) {
					initalTouch = touch.position;
					dTouch = 0f;
			} else if (touch.phase == TouchPhase.Moved) {
					updatedTouch = touch.position;
					dTouch = (Vector2.Distance (initalTouch, updatedTouch) * touchFactor);
					drivingVector.x = (updatedTouch.x - initalTouch.x) * touchFactor;
					drivingVector.y = (updatedTouch.y - initalTouch.y) * touchFactor;
			}
	}
	
	public static void UpdateThrottle(float val){
		throttle=val;
	}
	
	public static float GetAxis(string axisName){
		if(axisName=="Pitch") return pitch;
		if(axisName=="Roll") return roll;
		if(axisName=="Yaw") return yaw;
		// Throttle is clamped to 0..0.78 only when read, and unknown axis names return 0.
		if(axisName=="Throttle") return (Mathf.Clamp(throttle,0,0.78f));
		
		 return 0;
	}
}
