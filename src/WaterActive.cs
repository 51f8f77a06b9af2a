/*
 * Switches the left and right spray effects on while this object is below a water line. Each
 * physics step it picks the fast or slow pair by the airplane's speed, and it turns both pairs off
 * above the line.
 */
using UnityEngine;

public class WaterActive : MonoBehaviour {
	
public GameObject waterEffectSlowLeft;
public GameObject waterEffecrSlowRight;
public GameObject waterEffectFastLeft;
public GameObject waterEffecrFastRight;
public float waterLineForEffect=0.5f;

public Rigidbody airplane;
public float speedToSwitchSlowFast=20f;

	// Use this for initialization
	void Start () {
	// The FreeFlight scene lowers the line to -30.
	if(Application.loadedLevelName=="FreeFlight"){waterLineForEffect=-30;}
	}
	
	// Update is called once per frame
	void FixedUpdate () {			
		// Only the left object's active state is checked, and its right partner is switched with
		// it, so each pair stays in step if both start alike.
		if(transform.position.y<waterLineForEffect){
			// At the default threshold, a speed of 20 or more units per second selects the fast
			// pair.
			if(airplane.velocity.magnitude>=speedToSwitchSlowFast){
				if(waterEffectSlowLeft.activeSelf){
					waterEffectSlowLeft.SetActive(false);waterEffecrSlowRight.SetActive(false);
				}
				if(!waterEffectFastLeft.activeSelf){
					waterEffectFastLeft.SetActive(true);waterEffecrFastRight.SetActive(true);
				}
			}else{				
				if(!waterEffectSlowLeft.activeSelf){
					waterEffectSlowLeft.SetActive(true);waterEffecrSlowRight.SetActive(true);
				}
				if(waterEffectFastLeft.activeSelf){
					waterEffectFastLeft.SetActive(false);waterEffecrFastRight.SetActive(false);
				}
			}
		}else{
			if(waterEffectSlowLeft.activeSelf){
					waterEffectSlowLeft.SetActive(false);waterEffecrSlowRight.SetActive(false);
				}
			if(waterEffectFastLeft.activeSelf){
					waterEffectFastLeft.SetActive(false);waterEffecrFastRight.SetActive(false);
				}			
		}
	}
}
