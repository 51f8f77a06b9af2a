/*
 * Spins this object about its own forward axis at 500 degrees per second.
 */
using UnityEngine;

public class MenuPropRotate : MonoBehaviour
{
	void Update ()
	{
		transform.RotateAround (transform.position, transform.forward, 500 * Time.deltaTime);
	}
}
