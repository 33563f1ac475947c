// Stand-in for the Unity engine (Unity can't run here): objects, components and behaviours, with only
// the members the game's scripts call. Engine.cs plays the engine's loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) {
			if (!(obj is null)) Engine.destroyQueue.Add(obj);
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)(Object)((GameObject)(Object)original).Clone(null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = Instantiate((GameObject)original);
			copy.transform.position = position;
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		private bool active = true;

		public GameObject(string name, params Type[] types) {
			this.name = name;
			Attach(Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
			foreach (Type t in types) {
				if (t != typeof(RectTransform)) Attach((Component)Activator.CreateInstance(t));
			}
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; }

		public T GetComponent<T>() where T : Component {
			// Reaching into a destroyed object fails, as in the engine.
			if (destroyed) throw new MissingReferenceException(name + " has been destroyed");
			foreach (Component c in components) {
				if (c is T t) return t;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new() {
			return (T)Attach(new T());
		}

		private Component Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			if (c is Transform t) transform = t;
			return c;
		}

		// A live copy with its children, components and their field values.
		internal GameObject Clone(Transform parent) {
			GameObject copy = (GameObject)MemberwiseClone();
			copy.components = new List<Component>();
			foreach (Component c in components) copy.Attach(c.Copy());
			copy.transform.children = new List<Transform>();
			copy.transform.parent = parent;
			parent?.children.Add(copy.transform);
			Engine.objects.Add(copy);
			foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform);
			return copy;
		}

		// An active object by name, or by a Parent/Child path.
		public static GameObject Find(string path) {
			string[] names = path.Split('/');
			foreach (GameObject obj in Engine.objects) {
				Transform t = obj.transform;
				int i = names.Length - 1;
				while (i >= 0 && !(t is null) && t.gameObject.name == names[i]) {
					t = t.parent;
					i--;
				}
				if (i < 0 && obj.activeInHierarchy) return obj;
			}
			return null;
		}
	}

	public class MissingReferenceException : Exception {
		public MissingReferenceException(string message) : base(message) { }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		internal Component Copy() {
			Component c = (Component)MemberwiseClone();
			if (c is MonoBehaviour b) b.started = false;
			return c;
		}
	}

	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Vector3 eulerAngles;
		public Transform parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position {
			get { return parent is null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent is null ? value : value - parent.position; }
		}

		// Keeps the world position.
		public void SetParent(Transform p) {
			Vector3 world = position;
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
			position = world;
		}

		public Transform FindChild(string name) {
			foreach (Transform c in children) {
				if (c.gameObject.name == name) return c;
			}
			return null;
		}

		public void Rotate(float x, float y, float z) { eulerAngles = eulerAngles + new Vector3(x, y, z); }

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
	}

	// A UI object's transform; anchoredPosition is its place from the parent's centre.
	public class RectTransform : Transform {
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = value; } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		// Runs the named method of this behaviour as a coroutine, up to its first yield at once.
		public void StartCoroutine(string methodName) {
			Engine.StartCoroutine(this, methodName, (IEnumerator)Engine.Call(this, methodName, null));
		}

		public void StopCoroutine(string methodName) {
			Engine.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
