// Stand-in for the Unity 4 engine's built-in components and assets: plain holders of the state
// the scripts set and read (physics bodies, sound, animation clips, immediate-mode GUI, meshes).
// Nothing is simulated or drawn; what the scripts play or draw is recorded for the host to read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float drag, angularDrag = 0.05f;
		public bool useGravity = true;
	}

	public class Collider : Component { }

	public struct WheelFrictionCurve { public float stiffness; }

	public class WheelCollider : Collider
	{
		public float brakeTorque;
		public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1f };
		public bool isGrounded;   // set by the host's physics
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.rigidbody != null) return t.gameObject.rigidbody;
				return null;
			}
		}
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public ContactPoint(Vector3 point, Vector3 normal) { this.point = point; this.normal = normal; }
	}

	// Built by the host's physics for OnCollisionEnter, Stay and Exit.
	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Vector3 relativeVelocity;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }
		public int playCount { get; private set; }
		public readonly List<KeyValuePair<AudioClip, float>> oneShots = new List<KeyValuePair<AudioClip, float>>();

		public void Play() { isPlaying = true; isPaused = false; playCount++; }
		public void Pause() { if (isPlaying) { isPlaying = false; isPaused = true; } }
		public void Stop() { isPlaying = false; isPaused = false; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add(new KeyValuePair<AudioClip, float>(clip, volumeScale)); }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class AnimationState
	{
		public string name;
		public float time, length, speed = 1f;
		public bool playing;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		// The host adds the clips a level file would hold.
		public void AddClip(string clipName, float length) { states[clipName] = new AnimationState { name = clipName, length = length }; }
		/// <summary>
		/// A clip name that was never added throws KeyNotFoundException here, whereas Unity's
		/// indexer returns null.
		/// </summary>
		public AnimationState this[string clipName] { get { return states[clipName]; } }
		public void Play(string clipName)
		{
			foreach (AnimationState s in states.Values) s.playing = false;
			states[clipName].playing = true;
		}
		/// <summary>
		/// This stub switches clips at once with no blend, whereas Unity fades the new clip in over
		/// a fade time.
		/// </summary>
		public void CrossFade(string clipName) { Play(clipName); }

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.Values.Where(s => s.playing))
				s.time = Mathf.Clamp(s.time + s.speed * dt, 0, s.length);
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class Font : Object { }
	public class Texture : Object { }
	public class Material : Object { }

	public class GUIStyleState { public Color textColor; }

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			alignment = other.alignment;
			fontSize = other.fontSize;
			font = other.font;
			normal.textColor = other.normal.textColor;
		}
	}

	public class GUISkin { public GUIStyle label = new GUIStyle(); }

	// Records what each OnGUI pass draws, for the host to read.
	public static class GUI
	{
		public class Drawn
		{
			public Rect rect;
			public string text;
			public Texture texture;
			public GUIStyle style;
		}

		public static bool enabled = true;
		public static GUISkin skin = new GUISkin();
		public static readonly List<Drawn> drawn = new List<Drawn>();

		internal static void BeginPass() { drawn.Clear(); enabled = true; }

		public static void Label(Rect position, string text, GUIStyle style)
		{
			drawn.Add(new Drawn { rect = position, text = text, style = style });
		}
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			// The scale mode, blending and aspect are left out of the record, though Unity uses
			// them to fit and blend the image in the rect.
			drawn.Add(new Drawn { rect = position, texture = image });
		}
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}

	public class Mesh : Object
	{
		readonly List<int[]> submeshes = new List<int[]> { new int[0] };
		public Vector3[] vertices = new Vector3[0];
		public int subMeshCount
		{
			get { return submeshes.Count; }
			set { while (submeshes.Count < value) submeshes.Add(new int[0]); submeshes.RemoveRange(value, submeshes.Count - value); }
		}
		public int[] GetTriangles(int submesh) { return submeshes[submesh]; }
		public void SetTriangles(int[] triangles, int submesh) { submeshes[submesh] = triangles; }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
		/// <summary>
		/// Both properties share one field here, whereas Unity's mesh getter gives the object its
		/// own copy of a shared mesh.
		/// </summary>
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		public Material material
		{
			get { return sharedMaterials.FirstOrDefault(); }
			set { sharedMaterials = new[] { value }; }
		}
	}

	public class MeshRenderer : Renderer { }
}
