// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. Written from what src/ calls, not from the engine's source.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public enum HideFlags { None = 0, HideAndDontSave = 61 }

	public class Object {
		public virtual string name { get; set; }
		public HideFlags hideFlags;
		internal bool destroyed;
		internal virtual bool dead { get { return destroyed; } }

		// A destroyed object compares equal to null, as in the engine.
		static bool IsNull(Object o) { return (object)o == null || o.dead; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && (object)a == b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return this == o as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object o) { Engine.pending.Add(o); }
		public static void DestroyImmediate(Object o) { Engine.Kill(o); }

		public static Object Instantiate(Object original) {
			// Only a GameObject can be copied here, and a component gives an InvalidCastException.
			// Unity clones a component's whole object instead.
			Transform t = ((GameObject)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = Copy((GameObject)original, null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Wake(copy);
			return copy;
		}

		// Copies the object, its components' field values and its children into the scene.
		static GameObject Copy(GameObject o, Transform parent) {
			GameObject c = new GameObject(o.name);
			c.active = o.active;
			c.tag = o.tag;
			c.transform.parent = parent;
			c.transform.localPosition = o.transform.localPosition;
			c.transform.localRotation = o.transform.localRotation;
			c.transform.localScale = o.transform.localScale;
			foreach (Component k in o.components.Skip(1)) {
				// Fields are copied shallowly, so references to objects inside the copied
				// hierarchy still point at the originals. Unity remaps them to the clones.
				Component n = (Component)k.MemberwiseClone();
				n.Reset();
				c.Add(n);
			}
			foreach (Transform child in o.transform.children) {
				Copy(child.gameObject, c.transform);
			}
			return c;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool prefab;
		public string tag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			Add(new Transform());
			Engine.objects.Add(this);
		}
		public GameObject() : this("New Game Object") { }

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool inScene { get { return !dead && !transform.root.gameObject.prefab; } }

		internal void Add(Component c) {
			c.gameObject = this;
			components.Add(c);
			Engine.components.Add(c);
			if (c is Camera) Engine.cameras.Add((Camera)c);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Add(c);
			Engine.Wake(this);
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T) return (T)(object)c;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}
		void Collect<T>(List<T> found) {
			if (!activeInHierarchy) return;
			found.AddRange(components.OfType<T>());
			foreach (Transform t in transform.children) t.gameObject.Collect(found);
		}

		public void SetActive(bool value) {
			if (active == value) return;
			List<MonoBehaviour> before = Engine.Behaviours(this).ToList();
			active = value;
			if (value) {
				Engine.Wake(this);
			} else {
				foreach (MonoBehaviour b in before) Engine.Call(b, "OnDisable");
			}
		}

		public static GameObject Find(string name) {
			// Matches on the name only, so a path with slashes finds nothing here. Unity follows
			// the path.
			return Engine.objects.FirstOrDefault(o => o.name == name && o.inScene && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		internal override bool dead { get { return destroyed || gameObject.dead; } }
		internal virtual void Reset() { }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component {
		bool on = true;
		public bool enabled {
			get { return on; }
			set {
				bool wasLive = this is MonoBehaviour && Engine.Live((MonoBehaviour)this);
				on = value;
				// Setting true never calls OnEnable here, unlike Unity.
				if (wasLive && !value) Engine.Call((MonoBehaviour)this, "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		internal override void Reset() { awoken = started = false; }
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the world position and rotation.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }

		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 l = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}

		public void LookAt(Vector3 target) { LookAt(target, Vector3.up); }
		public void LookAt(Vector3 target, Vector3 up) { rotation = Quaternion.LookRotation(target - position, up); }
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }

		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name && !c.dead); }
	}
}
