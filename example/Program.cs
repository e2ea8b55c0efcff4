/*
 * Builds a scene in the stub engine and drives it frame by frame from the command line. The scene
 * holds a camera carrying the game model and an audio source, a hand, a pulsing sprite and two
 * splash sprites. Scene sets each script's fields in its constructor, before the first
 * Engine.Step, which is where the stub sends Start. Frame writes the mouse state into Input before
 * stepping, because the stub derives button down and up by comparing it with the previous step.
 * Main reports through Log, which keeps the last text per key in a static dictionary, so only
 * changes print.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The host's part: the scene, and frames of 0.02 s as in the editor.
public class Scene {
	public GameModel model;
	public HandController hand;
	public PulsateEffect pulse;
	public SplashSpray left, right;

	public Scene() {
		// Engine.Clear empties the static component and coroutine lists and sets time to 0, so
		// each new Scene starts with no objects left from an earlier one.
		Engine.Clear();
		Application.isEditor = true;
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		// The model shares the camera's GameObject with the AudioSource, so model.audio, which
		// Main reads, finds that source.
		model = cam.AddComponent<GameModel>();
		model.swishSounds = new[] { new AudioClip { name = "swish1" }, new AudioClip { name = "swish2" } };
		hand = Add<HandController>("Hand");
		hand.gameObject.AddComponent<BoxCollider>();
		hand.transform.eulerAngles = new Vector3(0, 0, 300);
		pulse = Add<PulsateEffect>("Pulse");
		pulse.transform.localScale = new Vector3(64, 64, 1);
		pulse.canPulsate = pulse.canAlterSpeed = pulse.canShake = true;
		pulse.shakeDir = PulsateEffect.ShakeDirection.Both;
		pulse.shakeAmplitude = 6;
		pulse.shakeSpeed = 0.05f;
		pulse.pulseAmplitude = 3;
		pulse.pulseSpeed = 4;
		left = Add<SplashSpray>("Left splash");
		right = Add<SplashSpray>("Right splash");
		right.dir = SplashSpray.travelDirection.Right;
	}

	// A sprite with the script T.
	static T Add<T>(string name) where T : Component, new() {
		GameObject g = new GameObject(name);
		// Every object made here carries an OTAnimatingSprite beside its script.
		g.AddComponent<OTAnimatingSprite>();
		return g.AddComponent<T>();
	}

	public void Frame(bool held, float mouseX) {
		Input.mouseButton = held;
		Input.mouseX = mouseX;
		Engine.Step(0.02f);
	}

	static Dictionary<string, string> last = new();

	// Prints a value when it changes.
	static void Log(string key, object value) {
		string text = value.ToString();
		// A key not seen yet gives null, which never equals the text, so every key prints the
		// first time it is logged.
		if (last.GetValueOrDefault(key) != text) {
			Console.WriteLine($"{Time.time:F2}s {key}: {last[key] = text}");
		}
	}

	// Holds the button a frame per argument, its Mouse X, then runs on for 20 s.
	public static void Main(string[] args) {
		Scene s = new Scene();
		HandController h = s.hand;
		// With two arguments, frames 0 and 1 hold the button and the next 1000 release it; 1000
		// frames of 0.02 s is the 20 s run-on.
		for (int i = 0; i < args.Length + 1000; i++) {
			bool held = i < args.Length;
			s.Frame(held, held ? float.Parse(args[i]) : 0);
			Log("hand", $"z {h.minZ} to {h.maxZ}, volume {h.audio.volume}, collider {h.GetComponent<BoxCollider>().size}");
			if (held) {
				Console.WriteLine($"{Time.time:F2}s Mouse X {args[i]}: swipeDir {h.swipeDir}, z {h.curRot.z}, {h.handSprite.animation}");
			}
			// Every 200th frame, that is every 4 s, because these values change on most frames and
			// would flood the output.
			if (i % 200 == 0) {
				Log("hand position", h.handSprite.position);
				Log("pulse scale", s.pulse.transform.localScale);
			}
			Log("swishes", string.Join(" ", s.model.audio.played.Select(c => c.name)));
			Log("pulse amplitude", s.pulse.pulseAmplitude);
			Log("shake offset", s.pulse.sprite.position);
			foreach (SplashSpray p in new[] { s.left, s.right }) {
				// The stub's bool conversion turns false once the splash is destroyed, and then
				// "removed" is printed.
				Log(p.gameObject.name, p ? $"size {p.sprite.size}, at {p.sprite.position}, tilt {p.transform.eulerAngles.z:F1}" : "removed");
			}
		}
	}
}
