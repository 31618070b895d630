// Stand-in for the Unity engine (4.x API), the part the game's scripts call: objects, components,
// their lifecycle and messages. No physics and no pixels: the host builds a level, calls
// Engine.Load, then Engine.Frame once a frame, and moves the bodies itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		/// <summary>
		/// Truth here is only a null check; Unity also treats a destroyed object as false.
		/// </summary>
		public static implicit operator bool (Object o) => (object)o != null;
	}

	public class Component : Object {
		public GameObject gameObject;
		public override string name => gameObject.name;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T>();
		public void SendMessage (string method, object value = null) { gameObject.SendMessage(method, value); }
	}

	public class Behaviour : Component {
		bool on = true;
		internal bool awoken, started;
		public bool enabled {
			get => on;
			set {
				bool was = on;
				on = value;
				// Turning a behaviour off calls nothing here, where Unity calls OnDisable.
				if(value && !was && awoken && gameObject.activeInHierarchy) Engine.Call(this, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine (IEnumerator routine) { Engine.Step(routine); }
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public static GameObject Find (string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public static GameObject FindWithTag (string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

		// Switching an object on wakes it and what is under it, as a loaded level does.
		public void SetActive (bool value) {
			activeSelf = value;
			if(value && Engine.loaded)
				foreach(Transform t in transform.Tree())
					if(t.gameObject.activeInHierarchy) Engine.Wake(t.gameObject);
		}
		/// <summary>
		/// Awake and OnEnable wait for Load or SetActive here; Unity calls them during AddComponent
		/// on an active object.
		/// </summary>
		public T AddComponent<T> () where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public T GetComponent<T> () where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent (Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponentsInChildren<T> () where T : Component => transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

		// Calls the method on every component that has it, private ones included.
		public void SendMessage (string method, object value = null) {
			bool received = false;
			foreach(Component c in components.ToList())
				received |= Engine.Call(c, method, value);
			if(!received) Console.WriteLine("SendMessage " + method + " has no receiver!");
		}
	}

	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		internal static bool loaded;
		static int frame;
		static List<(IEnumerator routine, float at, int frame)> waiting = new List<(IEnumerator, float, int)>();

		public static void Clear () {
			objects.Clear();
			waiting.Clear();
			loaded = false;
		}

		// Awake and OnEnable for every active object of the level just built.
		public static void Load () {
			loaded = true;
			foreach(GameObject g in objects.ToList())
				if(g.activeInHierarchy) Wake(g);
		}

		internal static void Wake (GameObject g) {
			foreach(Behaviour b in g.components.OfType<Behaviour>().ToList())
				if(!b.awoken) {
					b.awoken = true;
					Call(b, "Awake");
					if(b.enabled) Call(b, "OnEnable");
				}
		}

		public static void Frame (float seconds = 1 / 60f) {
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.Next();
			foreach(Behaviour b in Live())
				if(!b.started) {
					b.started = true;
					Call(b, "Start");
				}
			// FixedUpdate runs once per frame here, while Unity runs it at a fixed timestep, zero
			// or more times a frame.
			Each("FixedUpdate");
			Each("Update");
			foreach(var w in waiting.ToList())
				if(w.frame < frame && w.at <= Time.time) {
					waiting.Remove(w);
					Step(w.routine);
				}
			Each("LateUpdate");
			GUI.drawn.Clear();
			foreach(Behaviour b in Live()) {
				GUI.matrix = Matrix4x4.identity;
				// OnGUI runs once per frame here; Unity calls it once or more per frame, once for
				// each GUI event.
				if(b.enabled) Call(b, "OnGUI");
			}
			GUI.click = null;
		}

		static List<Behaviour> Live () => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.enabled && b.awoken).ToList();

		static void Each (string method) {
			foreach(Behaviour b in Live())
				if(b.enabled && b.started) Call(b, method);
		}

		// Runs a coroutine to its next yield; WaitForSeconds counts in scaled time.
		internal static void Step (IEnumerator routine) {
			if(routine.MoveNext())
				waiting.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), frame));
		}

		internal static bool Call (Component c, string method, object value = null) {
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(m == null) return false;
			try {
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch(TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException);
			}
			return true;
		}
	}
}
