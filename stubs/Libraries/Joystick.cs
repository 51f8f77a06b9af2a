// Replacement for the on-screen joystick script of the mobile assets: sits on the stick's
// GUITexture and follows the finger that touches inside its pixelInset.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	// The finger's offset from the centre of the pixelInset, -1..1 on each axis; 0 inside deadZone.
	public Vector2 position;
	public Vector2 deadZone = Vector2.zero;
	int finger = -1;

	void Update()
	{
		Rect r = guiTexture.pixelInset;
		Touch? held = null;
		foreach (Touch t in Input.touches)
		{
			bool lifted = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
			if (finger < 0 && !lifted && r.Contains(t.position)) finger = t.fingerId;
			if (t.fingerId == finger && !lifted) held = t;
		}
		if (held == null)
		{
			finger = -1;
			position = Vector2.zero;
			return;
		}
		float x = Mathf.Clamp((held.Value.position.x - (r.x + r.width / 2)) / (r.width / 2), -1, 1);
		float y = Mathf.Clamp((held.Value.position.y - (r.y + r.height / 2)) / (r.height / 2), -1, 1);
		position = new Vector2(Mathf.Abs(x) <= deadZone.x ? 0 : x, Mathf.Abs(y) <= deadZone.y ? 0 : y);
	}

	void OnDisable()
	{
		finger = -1;
		position = Vector2.zero;
	}
}
