/*
 * Holds the aircraft still during an on-screen countdown, then pushes it forward until it reaches
 * a target speed. OnGUI draws the countdown every frame. With tilt controls it also draws a
 * crosshair that follows the accelerometer inside a fixed ring, and the count only advances while
 * the device is held near level. When the count steps past 1, LaunchAircraft lifts the freeze and
 * starts AccelerateAircraft. That coroutine disables the component once the speed is reached and
 * restores the countdown state. Start must run before the first OnGUI, because OnGUI builds its
 * crosshair rect from the centres Start computes.
 */
using UnityEngine;
using System.Collections;

public class AlignToStart : MonoBehaviour
{
    /// <summary>
    /// This is the velocity magnitude the launch coroutine accelerates to. Start divides it by 1.9,
    /// so the default 5 becomes about 2.63.
    /// </summary>
    public float initialSpeed = 5f;
	public Font countFont;
    /// <summary>
    /// Built once in OnGUI. The second style uses blue text and is drawn first, in a slightly
    /// larger rect, underneath the white label.
    /// </summary>
    private GUIStyle countDownStyle;
    private GUIStyle countDownBlackStyle;
	
    public Texture annulusTexture;
    public Texture crossHairTexture;
	
    private Vector3 initialPos;
    private Quaternion initialRot;

    /// <summary>
    /// This is the number shown on screen. The initial 4 is visible for only one frame, because the
    /// first qualifying OnGUI call steps it immediately. Later resets go to 3.
    /// </summary>
    private int countDownToStart = 4;

    /// <summary>
    /// Holds the Time.time before which the count may not step again. It starts at 0, so the first
    /// step happens at once.
    /// </summary>
    private float timeCountDown;

    //pozitiile texturilor
    private Rect movableRect;

    private float centerMoveableX;
    private float centerMoveableY;

    private float centerStaticX;
    private float centerStaticY;

    private float centerCountdownX;
    private float centerCountdownY;

    private float screenRatio;

    private bool showGUI = true;

    private bool doOnceOnStartGUI = true;

    private bool freeze = true;

    void Start()
    {
		initialSpeed /= 1.9f;
		
        screenRatio = (float)Screen.width / Screen.height;

        //setarile pozitiilor manuale in functie de rezolutie
        centerMoveableX = Screen.width * 0.5f - (Screen.width * 0.08f * 0.5f);
        // The rects are squares sized from Screen.width, so the Y centre also subtracts half of a
        // width-based side. For 1920x1080 the side is 153.6, giving X = 960 - 76.8 = 883.2 and Y =
        // 540 - 76.8 = 463.2.
        centerMoveableY = Screen.height * 0.5f - (Screen.width * 0.08f * 0.5f);

        centerStaticX = Screen.width * 0.5f - (Screen.width * 0.35f * 0.5f);
        centerStaticY = Screen.height * 0.5f - (Screen.width * 0.35f * 0.5f);

        centerCountdownX = Screen.width * 0.5f - (Screen.width * 0.08f * 0.5f);

        // Ratios from about 1.625 to 1.925 (16:9 is 1.778) place the count at 0.74 of the height.
        // Ratios from 1.35 to 1.65 (3:2) use 0.72, with the overlap going to the first branch.
        // Anything else, such as 4:3 at 1.333, uses 0.69.
        if (Mathf.Abs(screenRatio - 1.775f) <= 0.15f)
            centerCountdownY = Screen.height * 0.74f - (Screen.width * 0.08f * 0.5f);
        else if(Mathf.Abs(screenRatio - 1.5f) <= 0.15f)
            centerCountdownY = Screen.height * 0.72f - (Screen.width * 0.08f * 0.5f);
        else
            centerCountdownY = Screen.height * 0.69f - (Screen.width * 0.08f * 0.5f);

    }

    void Update()
    {
        // Zeroing both velocities every frame keeps physics from moving the plane before launch.
        if (freeze)
        {
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;
        }
    }


    void LaunchAircraft()
    {
        freeze = false;
        StartCoroutine(AccelerateAircraft());
    }
	
    // Apply thrust forward
    private IEnumerator AccelerateAircraft()
    {
        // The thrust added per step grows 1, 2, 3 and so on, capped at 10.
        int countAccel = 1;
		
        // Starting from rest with no other forces, two steps are enough for the default speed: 1,
        // then 1 + 2 = 3, which exceeds 2.63.
        while(rigidbody.velocity.magnitude <= initialSpeed)
        {
			// While paused no thrust is added, but the loop keeps waiting.
			if(!GameUIManager.pausedMode)
            {
                rigidbody.velocity += transform.forward * countAccel;        
                
                if(countAccel < 10f)
                    countAccel++;
            }
            yield return new WaitForSeconds(Time.deltaTime);
        }

        // Disabling stops Update and OnGUI. The freeze set below therefore does not zero the
        // velocity until the component is enabled again.
        enabled = false;

        countDownToStart = 4;

        showGUI = true;

        freeze = true; //daca vrei sa repeti idle mode

        doOnceOnStartGUI = true;

        yield return null;
    }


    void OnGUI ()
    {
        // Styles are built here rather than in Start because GUI.skin is only available inside
        // OnGUI.
        if (doOnceOnStartGUI)
        {
            doOnceOnStartGUI = false;

            countDownStyle = new GUIStyle (GUI.skin.label);
            countDownStyle.alignment = TextAnchor.MiddleCenter;
            // The font scales with width; 1920 gives size 76.
            countDownStyle.fontSize = (int)(Screen.width / 25f);
            countDownStyle.normal.textColor = Color.white;
			countDownStyle.font = countFont;
            
            countDownBlackStyle = new GUIStyle(GUI.skin.label);
            countDownBlackStyle.alignment = TextAnchor.MiddleCenter;
            countDownBlackStyle.fontSize = (int)(Screen.width / 25f);
            countDownBlackStyle.normal.textColor = Color.blue;
			countDownBlackStyle.font = countFont;

            movableRect = new Rect(centerMoveableX, centerMoveableY, (Screen.width * 0.08f), (Screen.width * 0.08f));
        }


		
        // A pause or a visible ad hides the countdown and resets it to 3 in the outer else branch.
        if(!GameUIManager.pausedMode && !Chartboost.CBBinding.isImpressionVisible())
		{
            if(showGUI)
			{       if(!GameUIManager.touchControls)
                {
                    //calculele pentru miscare

                    movableRect.x = centerMoveableX + (Input.acceleration.x * Screen.width * 0.3f);
                    
                    // Tilting forward or back changes z - y and moves the crosshair vertically;
                    // sideways tilt moves it horizontally.
                    movableRect.y = centerMoveableY - ((Input.acceleration.z - Input.acceleration.y) * Screen.height * 0.3f);

                    //draw moveable
                    GUI.DrawTexture(movableRect, crossHairTexture, ScaleMode.ScaleToFit, true, 0f);

                    //draw static annulus
                    GUI.DrawTexture(new Rect(centerStaticX, centerStaticY, (Screen.width * 0.35f), (Screen.width * 0.35f)),
                        annulusTexture, ScaleMode.ScaleToFit, true, 0f);


                    // The count runs only while |x| < 0.35 and |z - y| < 0.5. Leaving either
                    // window resets it to 3.
                    if (Mathf.Abs(Input.acceleration.x) < 0.35f)
                    {
                        if (Mathf.Abs(Input.acceleration.z - Input.acceleration.y) < 0.5f)
                        {
                            GUI.Label(new Rect(centerCountdownX, centerCountdownY, (Screen.width * 0.0825f), (Screen.width * 0.083f)),
                                countDownToStart.ToString(), countDownBlackStyle);
                            GUI.Label(new Rect(centerCountdownX, centerCountdownY, (Screen.width * 0.08f), (Screen.width * 0.08f)),
                                countDownToStart.ToString(), countDownStyle);

                            // Steps at most once per second. The visible sequence is 4 for one
                            // frame, then 3, 2 and 1 about a second apart, then launch.
                            if (timeCountDown < Time.time)
                            {
                                timeCountDown = Time.time + 1f;

                                // The launch fires on the step taken while 1 is shown. The count
                                // then drops to 0, but showGUI hides it.
                                if (countDownToStart == 1)
                                {
                                    LaunchAircraft();
                                    showGUI = false;
                                }

                                countDownToStart--;
                            }
                        }
                        else
                            countDownToStart = 3;
                    }
                    else
                        countDownToStart = 3;
                }
                else
                {
                    
					// With touch controls the same countdown runs without the level check.
					GUI.Label(new Rect(centerCountdownX, centerCountdownY, (Screen.width * 0.0825f), (Screen.width * 0.083f)),
                        countDownToStart.ToString(), countDownBlackStyle);
                    GUI.Label(new Rect(centerCountdownX, centerCountdownY, (Screen.width * 0.08f), (Screen.width * 0.08f)),
                        countDownToStart.ToString(), countDownStyle);
					
					if (timeCountDown < Time.time)
                    {
                        timeCountDown = Time.time + 1f;

                        if (countDownToStart == 1)
                        {
                            LaunchAircraft();
                            showGUI = false;
                        }

                        countDownToStart--;
                    }
                }
            }
        }
        else
            countDownToStart = 3;
    }
}
