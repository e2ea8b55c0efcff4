// Plain stand-in of the Unity engine (no registry serves it): only the members src/ calls, and
// Engine.Step, one frame of the engine's loop. Rotations are about z alone. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public override string ToString() => $"({x:F1}, {y:F1})";
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static float Distance(Vector3 a, Vector3 b) => new System.Numerics.Vector3(a.x - b.x, a.y - b.y, a.z - b.z).Length();
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion {
		public Vector3 eulerAngles;
		/// <summary>
		/// The angles are stored as given, so a z of 375 reads back as 375; Unity converts them to
		/// a quaternion and reads back angles from 0 to 360, here 15.
		/// </summary>
		public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
	}

	public static class Mathf {
		public const float Rad2Deg = 180 / MathF.PI;
		public static float Sin(float f) => MathF.Sin(f);
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);
		public static float Max(float a, float b) => Math.Max(a, b);
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
		// Both ends, in either order.
		public static float Range(float a, float b) => a + (b - a) * random.Next(0x1000001) / 0x1000000;
	}

	public static class Time {
		public static float time, deltaTime;
	}

	public enum TouchPhase { Began, Moved }
	public struct Touch { public TouchPhase phase; }
	public enum RuntimePlatform { LinuxEditor, Android }

	// Set by the host; the button's down and up frames follow from it.
	public static class Input {
		public static bool mouseButton, wasHeld;
		public static float mouseX;
		public static Touch[] touches = new Touch[0];
		public static bool GetMouseButtonDown(int button) => mouseButton && !wasHeld;
		public static bool GetMouseButtonUp(int button) => !mouseButton && wasHeld;
		public static float GetAxisRaw(string axis) => axis == "Mouse X" ? mouseX : 0;
	}

	public static class Application {
		public static RuntimePlatform platform;
		public static bool isEditor;
	}

	public class RequireComponent : Attribute {
		public RequireComponent(Type type) { }
	}

	public class Object {
		public string name;
		internal bool destroyed;
		// False for a missing or destroyed object, or a component of a destroyed one.
		public static implicit operator bool(Object o) => o != null && !o.destroyed && (!(o is Component c) || c.gameObject);
		/// <summary>
		/// The object counts as gone at once in this stub, whereas Unity delays destruction until
		/// after the current Update loop.
		/// </summary>
		public static void Destroy(Object o) { o.destroyed = true; }
	}

	public class GameObject : Object {
		public Transform transform;
		public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); }
		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			Engine.components.Add(c);
			return c;
		}
		public T GetComponent<T>() where T : Component => Engine.components.OfType<T>().FirstOrDefault(c => c.gameObject == this);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public AudioSource audio => GetComponent<AudioSource>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Transform : Component {
		public Vector3 position, eulerAngles, localScale = new Vector3(1, 1, 1);
		public Quaternion rotation { set => eulerAngles = value.eulerAngles; }
		// Along the object's own axes.
		public void Translate(Vector3 v) {
			float cos = MathF.Cos(eulerAngles.z / Mathf.Rad2Deg), sin = MathF.Sin(eulerAngles.z / Mathf.Rad2Deg);
			position = new Vector3(position.x + v.x * cos - v.y * sin, position.y + v.x * sin + v.y * cos, position.z + v.z);
		}
	}

	public class Camera : Component {
		/// <summary>
		/// This stub returns the first live Camera whatever its tag, unlike Unity, which looks for
		/// an enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.components.OfType<Camera>().FirstOrDefault(c => c);
	}

	public class AudioClip : Object { }

	public class AudioSource : Component {
		public float volume;
		public List<AudioClip> played = new();
		/// <summary>
		/// This stub only records the clip and plays nothing, unlike Unity, which plays the sound.
		/// </summary>
		public void PlayOneShot(AudioClip clip) => played.Add(clip);
	}

	public class BoxCollider : Component {
		public Vector3 size, center;
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Component {
		internal bool started;
		// Runs to the first yield now; Engine.Step resumes it when its wait is over.
		public void StartCoroutine(IEnumerator routine) {
			if (routine.MoveNext()) {
				Engine.waiting.Add((this, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), routine));
			}
		}
		public void Invoke(string methodName, float time) => StartCoroutine(CallLater(methodName, time));
		IEnumerator CallLater(string methodName, float time) {
			yield return new WaitForSeconds(time);
			Send(methodName);
		}
		internal void Send(string methodName) {
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}
	}

	// The engine's loop, which the host drives.
	public static class Engine {
		internal static List<Component> components = new();
		internal static List<(MonoBehaviour owner, float due, IEnumerator routine)> waiting = new();

		// Unloads the scene: no objects, no button held, time 0.
		public static void Clear() {
			components.Clear();
			waiting.Clear();
			Input.wasHeld = false;
			Time.time = 0;
		}

		// One frame: Start once before the first Update, then Update, then the coroutines that are due.
		public static void Step(float deltaTime) {
			Time.time += Time.deltaTime = deltaTime;
			List<MonoBehaviour> live = components.OfType<MonoBehaviour>().Where(b => b).ToList();
			foreach (MonoBehaviour b in live.Where(b => !b.started)) {
				b.started = true;
				b.Send("Start");
			}
			foreach (MonoBehaviour b in live.Where(b => b)) {
				b.Send("Update");
			}
			foreach (var w in waiting.ToList()) {
				if (w.owner && w.due <= Time.time) {
					waiting.Remove(w);
					w.owner.StartCoroutine(w.routine);
				}
			}
			Input.wasHeld = Input.mouseButton;
		}
	}
}
