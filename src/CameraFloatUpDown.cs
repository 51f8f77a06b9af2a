/*
 * Makes the camera drift randomly around where it started. Each fixed step either eases toward the
 * current target or, once within 0.5 units of it, picks a new target. A new target lies up to 1.5
 * units from the start position on each axis, with a facing jittered by up to 0.05 per axis.
 */
using UnityEngine;

public class CameraFloatUpDown : MonoBehaviour
{
	private Vector3 startPosition;
	private Vector3 startRotation;
	private Vector3 targetPos;
	private Vector3 targetRot;

	void Start()
	{
		startPosition = transform.position;
		targetPos = transform.position;

		startRotation = transform.forward;
		targetRot = startRotation;
	}

	void FixedUpdate()
	{
		// The step that picks a new target does not move the camera.
		if(Vector3.Distance(transform.position, targetPos) < 0.5f)
		{
			targetPos = startPosition + new Vector3((Random.value - 0.5f) * 3f, (Random.value - 0.5f) * 3f, (Random.value - 0.5f) * 3f);					
			targetRot = startRotation + new Vector3((Random.value - 0.5f) * 0.1f, (Random.value - 0.5f) * 0.1f, (Random.value - 0.5f) * 0.1f);
		}
		else
		{
			// Each step covers a fraction of the remaining gap, so the motion slows near the
			// target. At a 0.02 step that fraction is 0.006.
			transform.position = Vector3.Slerp(transform.position, targetPos, Time.deltaTime * 0.3f);
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation(targetRot), Time.deltaTime * 0.2f);
		}
	}
}
