// Stand-in for the Unity engine: camera, physics, sound, animation, particles and sprites, with only
// the members the game's scripts call. Art and sound are placeholders with a name.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	// An orthographic camera at its object's position.
	public class Camera : Behaviour {
		public float orthographicSize = 5;

		public static Camera main {
			get {
				foreach (GameObject g in Engine.objects) {
					// Any camera on an active MainCamera-tagged object counts, enabled or not,
					// whereas Unity takes the first enabled one.
					if (g.tag == "MainCamera" && g.activeInHierarchy) return g.GetComponent<Camera>();
				}
				return null;
			}
		}

		private Vector2 view { get { return new Vector2(orthographicSize * 2 * Screen.width / Screen.height, orthographicSize * 2); } }

		public Vector3 WorldToViewportPoint(Vector3 p) {
			return new Vector3((p.x - transform.position.x) / view.x + 0.5f, (p.y - transform.position.y) / view.y + 0.5f);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			return new Vector3(transform.position.x + (p.x / Screen.width - 0.5f) * view.x, transform.position.y + (p.y / Screen.height - 0.5f) * view.y);
		}
	}

	public static class RectTransformUtility {
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return cam.WorldToScreenPoint(worldPoint); }
	}

	// A circle of the given radius around its object.
	public class Collider2D : Behaviour {
		public bool isTrigger;
		/// <summary>
		/// Unity's Collider2D has no radius; here every collider is a circle, like a
		/// CircleCollider2D.
		/// </summary>
		public float radius = 0.5f;
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	public class Collision2D {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public class Sprite : Object {
		public Sprite(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying;
		// What was played, for the host to read.
		public List<AudioClip> played = new List<AudioClip>();
		private float vol = 1;

		public float volume { get { return vol; } set { vol = Math.Clamp(value, 0f, 1f); } }

		public void PlayOneShot(AudioClip c) { played.Add(c); }

		public void Play() {
			// Stays true until Stop, whereas Unity's turns false when the clip ends.
			isPlaying = true;
			played.Add(clip);
		}

		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour {
		public Dictionary<string, float> floats;
		public List<string> triggers;

		public void SetFloat(string name, float value) { (floats ??= new Dictionary<string, float>())[name] = value; }
		public void SetTrigger(string name) { (triggers ??= new List<string>()).Add(name); }
	}

	public class ParticleSystem : Component {
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public string sortingLayerName;
		public int sortingOrder;
		public bool flipX;
		public bool flipY;
	}
}
