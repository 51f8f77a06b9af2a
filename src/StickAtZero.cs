/*
 * Detaches this object, moves it to the world origin and sizes two on-screen joystick textures
 * from the screen width at startup.
 */
using UnityEngine;

public class StickAtZero : MonoBehaviour {

public GameObject top;
public GameObject bottom;
private float screenRatio;

	// Use this for initialization
	void Start () {
	// Clearing the parent first makes the zero position and identity rotation world values.
	transform.parent= null;
	transform.position=Vector3.zero;
	transform.rotation=Quaternion.identity;
	 
	screenRatio=(float)Screen.width/Screen.height;	 
	
	 // Every branch sets the same insets. At 1280 pixels wide, the top texture gets an offset of
	 // about 144.6 and a 128-pixel square, and the bottom gets about 93.4 and a 230.4-pixel
	 // square.
	 if((screenRatio-1.775)<=0.15f){
		 top.guiTexture.pixelInset=new Rect(Screen.width*0.113f,Screen.width*0.113f,Screen.width*0.1f,Screen.width*0.1f);
		 bottom.guiTexture.pixelInset=new Rect(Screen.width*0.073f,Screen.width*0.073f,Screen.width*0.18f,Screen.width*0.18f);
	 }else if((screenRatio-1.5f)<=0.15){
		 top.guiTexture.pixelInset=new Rect(Screen.width*0.113f,Screen.width*0.113f,Screen.width*0.1f,Screen.width*0.1f);
		 bottom.guiTexture.pixelInset=new Rect(Screen.width*0.073f,Screen.width*0.073f,Screen.width*0.18f,Screen.width*0.18f);
	}else{
		top.guiTexture.pixelInset=new Rect(Screen.width*0.113f,Screen.width*0.113f,Screen.width*0.1f,Screen.width*0.1f);
		bottom.guiTexture.pixelInset=new Rect(Screen.width*0.073f,Screen.width*0.073f,Screen.width*0.18f,Screen.width*0.18f);
	}	
	// Sets a 0.05 dead zone on both axes of the top texture's Joystick.
	top.GetComponent<Joystick>().deadZone=new Vector2(0.05f,0.05f);
	}
	
}
