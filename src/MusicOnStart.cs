/*
 * Plays this object's AudioSource once, when the object starts.
 */
using UnityEngine;

public class MusicOnStart : MonoBehaviour
{
	void Start ()
	{
		audio.Play();
	}
}
