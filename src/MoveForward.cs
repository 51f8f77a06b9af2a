/*
 * Moves this object along its forward direction at 200 units per second.
 */
using UnityEngine;

public class MoveForward : MonoBehaviour
{
	void Update ()
	{
		transform.position = transform.position + transform.forward * 200 * Time.deltaTime;
	}
}
