// A stand-in for the Unity engine, not the engine itself: the members that the game's scripts
// call, and in Engine the engine's own part of running them, which the host drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public Vector2 normalized {
			get {
				float length = (float) Math.Sqrt (x * x + y * y);
				return length > 0f ? new Vector2 (x / length, y / length) : zero;
			}
		}

		public static Vector2 zero => new Vector2 (0f, 0f);

		public static Vector2 operator * (Vector2 v, float d) => new Vector2 (v.x * d, v.y * d);

		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	// Nothing reads a rotation here, so every Quaternion is the identity.
	public struct Quaternion {
	}

	public struct Bounds {
		public Vector3 size;
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color clear => new Color (0f, 0f, 0f, 0f);

		public static Color Lerp (Color a, Color b, float t) {
			t = Math.Clamp (t, 0f, 1f);
			return new Color (a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	public class Object {
		// A new object in the loaded scene with the original's tag, layer and copies of its
		// components (their public fields); the copies get Awake now and Start before their first Update.
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			var clone = new GameObject { tag = original.tag, layer = original.layer };
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (var component in original.components) {
				var copy = (Component) Activator.CreateInstance (component.GetType ());
				foreach (var field in component.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
					field.SetValue (copy, field.GetValue (component));
				}
				copy.gameObject = clone;
				clone.components.Add (copy);
			}
			foreach (var copy in clone.components.ToList ()) {
				Engine.Send (copy, "Awake");
			}
			return clone;
		}

		public static T[] FindObjectsOfType<T> () where T : Component {
			return Engine.objects.Where (o => o.activeSelf).SelectMany (o => o.components.OfType<T> ()).ToArray ();
		}

		public static T FindObjectOfType<T> () where T : Component {
			return FindObjectsOfType<T> ().FirstOrDefault ();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public int layer;

		public GameObject () {
			Engine.objects.Add (this);
		}

		public Transform transform { get; } = new Transform ();

		public bool activeSelf { get; private set; } = true;

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public bool CompareTag (string tag) {
			return this.tag == tag;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add (component);
			Engine.Send (component, "Awake");
			return component;
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return FindGameObjectsWithTag (tag).FirstOrDefault ();
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.objects.Where (o => o.activeSelf && o.CompareTag (tag)).ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Transform {
		public Vector3 position;
		public Quaternion rotation;

		public void Translate (float x, float y, float z) {
			position = new Vector3 (position.x + x, position.y + y, position.z + z);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	public class Collider2D : Component {
		public Bounds bounds;
	}

	public class Collision2D {
		public GameObject gameObject;
		public Collider2D collider;
	}

	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }

		public void Play () {
			isPlaying = true;
		}
	}

	public static class Physics2D {
		// Like Unity's layer-collision matrix, it outlives scene loads.
		internal static bool[,] ignored = new bool[32, 32];

		public static void IgnoreLayerCollision (int layer1, int layer2, bool ignore = true) {
			ignored [layer1, layer2] = ignore;
			ignored [layer2, layer1] = ignore;
		}

		public static bool GetIgnoreLayerCollision (int layer1, int layer2) {
			return ignored [layer1, layer2];
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
	}

	public static class Input {
		// The stand-in keyboard: the host holds an axis by setting its value here.
		public static Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static float GetAxis (string axisName) {
			return axes.TryGetValue (axisName, out float value) ? value : 0f;
		}
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static float Range (float minInclusive, float maxInclusive) {
			return minInclusive + (float) random.NextDouble () * (maxInclusive - minInclusive);
		}
	}

	public static class Application {
		public static event Action quitting;

		public static void Quit () {
			quitting?.Invoke ();
		}
	}

	/// <summary>
	/// Not part of Unity's API: the engine's own work of running scripts, which the host calls.
	/// </summary>
	public static class Engine {
		// The loaded scene's objects, in the order they were made.
		public static List<GameObject> objects = new List<GameObject> ();

		// A new run of the game: an empty scene, no keys held, every layer pair colliding.
		public static void Reset () {
			objects.Clear ();
			Input.axes.Clear ();
			Array.Clear (Physics2D.ignored);
		}

		// One frame: Start once on each enabled MonoBehaviour of an active object, then Update.
		public static void Frame (float deltaTime) {
			Time.deltaTime = deltaTime;
			foreach (var behaviour in Running ().Where (b => !b.started)) {
				behaviour.started = true;
				Send (behaviour, "Start");
			}
			foreach (var behaviour in Running ()) {
				// One that an earlier Update of this frame switched off is skipped.
				if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeSelf) {
					Send (behaviour, "Update");
				}
			}
		}

		// A contact that the physics would find: message goes to the behaviours of both objects,
		// each with the other's Collider2D, or a Collision2D for OnCollision messages. None where
		// an object is inactive or Physics2D ignores the pair of layers.
		public static void Contact (string message, GameObject a, GameObject b) {
			if (!a.activeSelf || !b.activeSelf || Physics2D.GetIgnoreLayerCollision (a.layer, b.layer)) {
				return;
			}
			Deliver (message, a, b);
			Deliver (message, b, a);
		}

		static void Deliver (string message, GameObject to, GameObject other) {
			var collider = other.GetComponent<Collider2D> ();
			object argument = message.StartsWith ("OnCollision") ? new Collision2D { gameObject = other, collider = collider } : collider;
			foreach (var component in to.components.ToList ()) {
				Send (component, message, argument);
			}
		}

		static List<MonoBehaviour> Running () {
			return Object.FindObjectsOfType<MonoBehaviour> ().Where (b => b.enabled).ToList ();
		}

		// Messages are found by name, as Unity does, and only where the parameters fit.
		internal static void Send (Component component, string message, params object[] arguments) {
			if (component is MonoBehaviour) {
				var types = arguments.Select (a => a.GetType ()).ToArray ();
				component.GetType ().GetMethod (message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, types)?.Invoke (component, arguments);
			}
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		static Scene activeScene;

		// Tells the host that a scene is loaded, so that it builds the scene's objects.
		public static event Action<Scene> sceneLoaded;

		public static Scene GetActiveScene () {
			return activeScene;
		}

		public static void LoadScene (string sceneName) {
			Engine.objects.Clear ();
			activeScene = new Scene { name = sceneName };
			sceneLoaded?.Invoke (activeScene);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}

	public class Slider : Behaviour {
		public float value;
	}

	public class Image : Behaviour {
		public Color color;
	}
}
