// Stand-in for the game engine (UnityEngine, 4.x API), not the engine itself: objects, components,
// behaviours and coroutines, with only the members that src/, stubs/ and play/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		// The earliest of several delays wins.
		public static void Destroy(Object obj, float t) {
			float earlier;
			if(obj && !(Engine.doomed.TryGetValue(obj, out earlier) && earlier <= t)) Engine.doomed[obj] = t;
		}
		internal virtual void Kill() { destroyed = true; }

		public static Object Instantiate(Object original) {
			// A component passed here throws an invalid cast in this stub, unlike Unity, which
			// clones the component's whole object and returns the copied component.
			Transform t = ((GameObject)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject go = ((GameObject)original).Clone(null);
			go.name += "(Clone)";
			// The clone is always made active in this stub, unlike Unity, where the clone of an
			// inactive original stays inactive.
			go.active = true;
			go.transform.position = position;
			go.transform.rotation = rotation;
			go.Refresh();
			return go;
		}

		public static Object[] FindObjectsOfType(Type type) {
			Component[] found = Engine.Live().Where(type.IsInstanceOfType).ToArray();
			Array typed = Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return (Object[])typed;
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.kept = true;
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		internal bool active = true, kept;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			transform = (Transform)Attach(new Transform());
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return !destroyed && active && (transform.up == null || transform.up.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) {
			active = value;
			Refresh();
		}
		internal void Refresh() {
			foreach(Component c in components.ToArray()) c.Refresh();
			foreach(Transform child in transform.children.ToArray()) child.gameObject.Refresh();
		}

		internal Component Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			foreach(RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if(!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
			Component c = Attach((Component)Activator.CreateInstance(type));
			if(!Application.isPlaying) Engine.Call(c, "Reset");
			c.Refresh();
			return c;
		}
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			foreach(Component c in components.ToArray())
				if(c is MonoBehaviour) received |= Engine.Call(c, methodName, value);
			if(!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}

		internal GameObject Clone(Transform parent) {
			GameObject go = new GameObject(name) { tag = tag, layer = layer, active = active };
			go.transform.parent = parent;
			go.transform.position = transform.position;
			go.transform.rotation = transform.rotation;
			go.transform.localScale = transform.localScale;
			foreach(Component c in components)
				if(!(c is Transform)) go.Attach(c.Copy());
			foreach(Transform child in transform.children) child.gameObject.Clone(go.transform);
			return go;
		}
		internal override void Kill() {
			destroyed = true;
			foreach(Transform child in transform.children.ToArray()) child.gameObject.Kill();
			foreach(Component c in components.ToArray()) c.Kill();
			if(transform.up != null) transform.up.children.Remove(transform);
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>(gameObject.components.OfType<T>());
			foreach(Transform child in transform.children) found.AddRange(child.GetComponentsInChildren<T>());
			return found.ToArray();
		}
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		internal virtual void Refresh() {}
		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
		internal override void Kill() {
			destroyed = true;
			gameObject.components.Remove(this);
			Refresh();
		}
	}

	public class Behaviour : Component {
		bool on = true;
		public bool enabled { get { return on; } set { on = value; Refresh(); } }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, live, started;
		internal List<Coroutine> routines = new List<Coroutine>();

		// Awake once on the first activation; OnEnable and OnDisable as the behaviour comes and goes.
		internal override void Refresh() {
			if(Engine.loading) return;
			bool act = !destroyed && gameObject.activeInHierarchy;
			if(act && !awoken) {
				awoken = true;
				Engine.Call(this, "Awake");
			}
			if(!act) routines.Clear();
			bool now = act && enabled;
			if(now != live) {
				live = now;
				Engine.Call(this, now ? "OnEnable" : "OnDisable");
			}
		}
		internal override Component Copy() {
			MonoBehaviour m = (MonoBehaviour)base.Copy();
			m.awoken = m.live = m.started = false;
			m.routines = new List<Coroutine>();
			return m;
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine(routine);
			routines.Add(c);
			c.Step();
			return c;
		}
	}

	public class Transform : Component {
		Vector3 local;
		internal Transform up;
		internal List<Transform> children = new List<Transform>();
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		// Parents' rotation and scale are not applied.
		public Vector3 position {
			get { return up == null ? local : up.position + local; }
			set { local = up == null ? value : value - up.position; }
		}
		public Transform parent {
			get { return up; }
			set {
				Vector3 world = position;
				if(up != null) up.children.Remove(this);
				up = value;
				if(up != null) up.children.Add(this);
				position = world;
				gameObject.Refresh();
			}
		}
		/// <summary>
		/// In this stub only direct children match, by exact name. Unity's Transform.Find also
		/// takes a path such as "a/b".
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
		public void DetachChildren() {
			foreach(Transform child in children.ToArray()) child.parent = null;
		}
	}

	public class WaitForSeconds {
		internal float left;
		public WaitForSeconds(float seconds) { left = seconds; }
	}

	public class Coroutine {
		IEnumerator routine;
		object wait;
		int frame;
		internal bool done;

		internal Coroutine(IEnumerator routine) { this.routine = routine; }

		internal void Tick() {
			if(done || frame == Engine.frames) return;
			WaitForSeconds seconds = wait as WaitForSeconds;
			if(seconds != null && (seconds.left -= Time.deltaTime) > 0.0001f) return;
			Coroutine other = wait as Coroutine;
			if(other != null && !other.done) return;
			Step();
		}
		internal void Step() {
			frame = Engine.frames;
			try {
				if(routine.MoveNext()) {
					wait = routine.Current;
					return;
				}
			}
			catch(Exception e) { Engine.Report(e); }
			done = true;
		}
	}
}
