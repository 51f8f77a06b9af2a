using System;
using System.IO;
using System.Linq;
using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

/// <summary>
/// Does the engine's part for one session: loads level 0, runs frames, builds each level the
/// scripts ask for, and feeds the player's input and the ground's contacts. What it prints is what
/// the game's own scripts computed.
/// </summary>
public static class Program
{
	public static void Main()
	{
		// A fresh install: the prefs start empty in a file of this run's own.
		PlayerPrefs.filePath = Path.Combine(Path.GetTempPath(), "flightgame-example-" + Environment.ProcessId, "PlayerPrefs.txt");
		Engine.levelBuilder = Levels.Build;
		Levels.Build(0);

		Step("Boot", 1);
		Console.WriteLine("  prefs: HideDefaultAd=" + PlayerPrefs.GetBool("HideDefaultAd") + " PopUpShowAt=" + PlayerPrefs.GetFloat("PopUpShowAt"));
		Console.WriteLine("  analytics: " + string.Join(", ", GA.API.Design.events));
		Step("Main menu", 0.5f);
		Tap("PlayUp.png", 0.7f);
		Tap("basicLandingUp.png", 0.04f);
		Console.WriteLine("  prefs: LoadLevel=" + PlayerPrefs.GetInt("LoadLevel"));

		// Held level: the crosshair sits in the annulus while the countdown runs.
		Input.acceleration = new Vector3(0, -0.7071f, -0.7071f);
		GameObject plane = GameObject.FindGameObjectWithTag("Player");
		string shown = "", digit = "";
		for (int i = 0; i < 300 && plane.GetComponent<AlignToStart>().enabled; i++)
		{
			Engine.Frame();
			GUI.Drawn label = GUI.drawn.LastOrDefault(d => d.text != null);
			if (label != null && label.text != digit) shown += (digit = label.text) + " ";
		}
		Console.WriteLine("Countdown: " + shown + "then launch at " + plane.rigidbody.velocity.magnitude.ToString("0.00") + " m/s, t=" + Time.time.ToString("0.00") + " s");

		// Touch down gently on the ground, then roll to a stop.
		Run(2);
		Collision ground = new Collision();
		ground.gameObject = GameObject.FindGameObjectWithTag("Ground");
		ground.contacts = new[] { new ContactPoint(plane.transform.position, Vector3.up) };
		ground.relativeVelocity = new Vector3(0, 1.5f, 0);
		plane.SendMessage("OnCollisionEnter", ground, SendMessageOptions.DontRequireReceiver);
		foreach (WheelCollider wheel in plane.GetComponentsInChildren<WheelCollider>()) wheel.isGrounded = true;
		Engine.Frame();
		Console.WriteLine("Touch-down: soft hit score " + CollisionSystem.softHits + ", tyre screech " + GameObject.Find("WheelFront").audio.isPlaying);
		for (int i = 0; i < 600 && !GameUIManager.IsGameOnHold(); i++)
		{
			plane.rigidbody.velocity *= 0.98f;
			plane.SendMessage("OnCollisionStay", ground, SendMessageOptions.DontRequireReceiver);
			Engine.Frame();
		}
		Engine.Frame();
		Console.WriteLine("Stopped safely: " + GameUIManager.planeHasStoppedSafely + " at t=" + Time.time.ToString("0.00") + " s");
		Console.WriteLine("  prefs: TotalLandings=" + PlayerPrefs.GetInt("TotalLandings") + " TotalCrashes=" + PlayerPrefs.GetInt("TotalCrashes")
			+ " TotalTime=" + PlayerPrefs.GetFloat("TotalTime").ToString("0.00") + " TotalDamage=" + PlayerPrefs.GetFloat("TotalDamage"));

		// The flight's results screen is not among these scripts: the player goes back to the menu.
		Application.LoadLevelAsync(1);
		Step("Back to the main menu", 0.5f);
		Tap("StatsUp.png", 0.7f);
		Console.WriteLine("  drawn: " + string.Join(" | ", GUI.drawn.Skip(GUI.drawn.Count / 2).Select(d => d.text)));
	}

	static void Run(float seconds) { Engine.Run(seconds); }

	static void Step(string what, float seconds)
	{
		Run(seconds);
		Console.WriteLine(what + ": level " + Application.loadedLevel + " (" + Application.loadedLevelName + ")");
		UIToolkit toolkit = UnityEngine.Object.FindObjectOfType<UIToolkit>();
		if (toolkit != null)
			Console.WriteLine("  shows: " + string.Join(", ", toolkit.sprites.Where(s => s.alpha > 0.99f).Select(s => s.image).Distinct()));
	}

	static void Tap(string image, float seconds)
	{
		UnityEngine.Object.FindObjectOfType<UIToolkit>().Tap(image);
		Step("Tap " + image, seconds);
	}
}
