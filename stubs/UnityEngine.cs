// Stand-in for the Unity engine: only the UnityEngine members that src/ calls, plus what the host side needs to build a scene.
// It simulates no physics: touches, axis, tilt, wheel rpm and grounding, velocity and deltaTime are plain state that the host sets.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class GameObject {
		static List<GameObject> all = new List<GameObject>();
		List<Component> components = new List<Component>();
		public string name;
		public bool active = true;

		public GameObject(string name) {
			this.name = name;
			all.Add(this);
			AddComponent<Transform>();
		}

		/// <summary>
		/// Returns the last object created with that name even if it is inactive, unlike Unity,
		/// whose GameObject.Find skips inactive objects.
		/// </summary>
		public static GameObject Find(string name) {
			return all.FindLast(g => g.name == name);
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			return (T)components.Find(c => c is T);
		}

		/// <summary>
		/// An object with no matching method is silently passed over here, unlike Unity, which by
		/// default logs an error when no receiver is found.
		/// </summary>
		public void SendMessage(string methodName) {
			foreach (Component component in components) {
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null)
					method.Invoke(component, null);
			}
		}
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.GetComponent<Transform>(); } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
		public bool active { get { return gameObject.active; } set { gameObject.active = value; } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour { }

	public class Transform : Component {
		public Vector3 position;
	}

	public class Rigidbody : Component {
		public Vector3 centerOfMass;
		public Vector3 velocity;
		public float drag;
	}

	public class WheelCollider : Component {
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;
		public float rpm;
		public bool isGrounded;
	}

	public class Texture2D { }

	public class GUITexture : Behaviour {
		public Texture2D texture;
	}

	public class GUIText : Behaviour {
		public string text;
	}

	public class AudioSource : Behaviour {
		public float pitch = 1;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Kept in memory for the process only and shared by every Host, unlike Unity, which saves
		/// PlayerPrefs across sessions.
		/// </summary>
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) {
			int value;
			return ints.TryGetValue(key, out value) ? value : 0;
		}
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public struct RaycastHit {
	}

	public static class Physics {
		// The ground is the flat plane y = 0.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			return origin.y >= 0 && direction.y < 0;
		}
	}

	public struct Color {
		public float r, g, b, a;
		public static Color red { get { return new Color { r = 1, a = 1 }; } }
	}

	public static class Debug {
		/// <summary>
		/// Draws nothing, unlike Unity, which shows the ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public struct Vector2 {
		public float x, y;
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public override string ToString() { return string.Format("({0}, {1}, {2})", x, y, z); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 acceleration;
		public static float GetAxis(string axisName) {
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0;
		}
	}

	public static class Screen {
		public static int width;
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Mathf {
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, Android }

	public static class Application {
		public static RuntimePlatform platform;
	}
}
