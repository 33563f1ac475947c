// Stand-in for the Unity engine: its loop, scenes, assets, time, screen, input and contacts. The public
// members of Engine are the host side, for the example and the tests only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		// Scene builders, by the name Application.LoadLevel gives.
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static bool quit;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static string sceneToLoad;
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int frame;
		static float now { get { return frame * Time.deltaTime; } }

		// Makes an object an asset for Resources.Load (a prefab is never started or updated itself).
		public static T Asset<T>(string path, T asset) where T : Object {
			if (asset is GameObject g) {
				foreach (Transform t in g.transform) Asset(null, t.gameObject);
				objects.Remove(g);
			}
			if (path != null) Resources.assets[path] = asset;
			return asset;
		}

		public static void LoadScene(string name) {
			foreach (GameObject g in objects) {
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			touching.Clear();
			destroyQueue.Clear();
			scenes[name]();
		}

		public static void Run(float seconds) {
			for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0 && !quit; i--) Frame();
		}

		// One frame with the left button pressed at a screen point.
		public static void Click(Vector3 screenPoint) {
			Input.mousePosition = screenPoint;
			Input.mouseButton = true;
			Frame();
			Input.mouseButton = false;
		}

		public static void Frame() {
			frame++;
			foreach (MonoBehaviour b in Behaviours()) {
				if (!b.started) {
					b.started = true;
					Call(b, "Start", null);
				}
			}
			foreach (MonoBehaviour b in Behaviours()) {
				// FixedUpdate runs exactly once per frame here, whereas Unity runs it on its own
				// fixed timestep, zero or more times per frame.
				if (b.started) Call(b, "FixedUpdate", null);
			}
			foreach (GameObject g in objects) {
				Rigidbody2D r = g.GetComponent<Rigidbody2D>();
				// Only velocity moves a body here. There is no gravity, mass or pushing apart on
				// contact, all of which Unity's 2D physics applies.
				if (r != null && g.activeInHierarchy) g.transform.position = g.transform.position + (Vector3)(r.velocity * Time.deltaTime);
			}
			Contacts();
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.started) Call(b, "Update", null);
			}
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
				else if (coroutines.Contains(c) && c.frame < frame && now >= c.wakeAt - 0.0001f) Step(c);
			}
			foreach (Object o in destroyQueue.ToArray()) Remove(o);
			destroyQueue.Clear();
			Input.wasDown = Input.mouseButton;
			if (sceneToLoad != null) {
				string name = sceneToLoad;
				sceneToLoad = null;
				LoadScene(name);
			}
		}

		// Enabled behaviours on active objects, as they stand when the phase begins.
		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objects) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components) {
					if (c is MonoBehaviour b && b.enabled) list.Add(b);
				}
			}
			return list;
		}

		// Calls a method of the behaviour's own class by name, private ones too, as the engine's messages do.
		internal static object Call(MonoBehaviour b, string name, object arg) {
			(Type, string) key = (b.GetType(), name);
			if (!methods.TryGetValue(key, out MethodInfo m)) {
				Type[] types = arg == null ? Type.EmptyTypes : new[] { arg.GetType() };
				m = methods[key] = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
			}
			return m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
		}

		internal static void StartCoroutine(MonoBehaviour owner, string name, IEnumerator routine) {
			Coroutine c = new Coroutine { owner = owner, name = name, routine = routine };
			coroutines.Add(c);
			Step(c);
		}

		// yield return null waits a frame, WaitForSeconds that much game time.
		static void Step(Coroutine c) {
			c.frame = frame;
			if (!c.routine.MoveNext()) {
				coroutines.Remove(c);
				return;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.wakeAt = now + (wait == null ? 0 : wait.seconds);
		}

		// Enabled colliders on active objects touch while their circles overlap.
		static void Contacts() {
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (GameObject g in objects) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components) {
					if (c is Collider2D col && col.enabled) colliders.Add(col);
				}
			}
			HashSet<(Collider2D, Collider2D)> next = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					if (Vector2.Distance(a.transform.position, b.transform.position) < a.radius + b.radius) next.Add((a, b));
				}
			}
			foreach ((Collider2D, Collider2D) p in next) Touch(p, touching.Contains(p) ? "Stay" : "Enter");
			foreach ((Collider2D a, Collider2D b) p in touching) {
				if (!next.Contains(p) && !p.a.destroyed && !p.b.destroyed) Touch(p, "Exit");
			}
			touching = next;
		}

		static void Touch((Collider2D a, Collider2D b) p, string phase) {
			bool trigger = p.a.isTrigger || p.b.isTrigger;
			// Triggers get no Stay message here, unlike Unity, which sends OnTriggerStay2D while
			// they overlap.
			if (trigger && phase == "Stay") return;
			Send(p.a.gameObject, p.b, trigger, phase);
			Send(p.b.gameObject, p.a, trigger, phase);
		}

		static void Send(GameObject to, Collider2D other, bool trigger, string phase) {
			object arg = trigger ? other : new Collision2D { gameObject = other.gameObject };
			foreach (Component c in to.components.ToArray()) {
				if (c is MonoBehaviour b) Call(b, (trigger ? "OnTrigger" : "OnCollision") + phase + "2D", arg);
			}
		}

		// A GameObject goes with its children.
		static void Remove(Object o) {
			o.destroyed = true;
			if (o is Component c) {
				c.gameObject.components.Remove(c);
				return;
			}
			GameObject g = (GameObject)o;
			objects.Remove(g);
			g.transform.parent?.children.Remove(g.transform);
			foreach (Component comp in g.components) comp.destroyed = true;
			foreach (Transform t in g.transform) Remove(t.gameObject);
		}
	}

	internal class Coroutine {
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal float wakeAt;
		internal int frame;
	}

	public static class Time {
		/// <summary>
		/// A fixed, writable 0.02 here, whereas Unity's deltaTime is read-only and varies from
		/// frame to frame.
		/// </summary>
		public static float deltaTime = 0.02f;
	}

	public static class Screen {
		public static int width = 800;
		public static int height = 600;
	}

	public static class Input {
		// Set by the host: the mouse in screen pixels and whether the left button is held.
		public static Vector3 mousePosition;
		public static bool mouseButton;
		internal static bool wasDown;

		/// <summary>
		/// Only the left button is handled; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButton && !wasDown; }
	}

	public static class Resources {
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path) {
			assets.TryGetValue(path, out Object asset);
			return asset;
		}
	}

	public static class Application {
		public static void LoadLevel(string name) { Engine.sceneToLoad = name; }
		public static void Quit() { Engine.quit = true; }
	}
}
