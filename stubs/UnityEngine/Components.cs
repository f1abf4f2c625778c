// Stand-in for the game engine's built-in components (UnityEngine, 4.x API), not the engine itself:
// rendering data only (nothing is drawn), box colliders with a raycast along the camera's view, an
// orthographic camera, animation clips that send their events, and audio that writes a log line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object {
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2(1, 1), mainTextureOffset;
		internal Material Copy() { return (Material)MemberwiseClone(); }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial = new Material();
		bool own;
		// The first read gives this renderer its own copy of the shared material.
		public Material material {
			get {
				if(!own) sharedMaterial = sharedMaterial.Copy();
				own = true;
				return sharedMaterial;
			}
		}
	}

	public class GUITexture : Behaviour {
		public Texture texture;
		public Rect pixelInset;
	}

	public class GUIText : Behaviour {
		public Vector2 pixelOffset;
		public int fontSize;
	}

	public class TextMesh : Component {
		public string text;
		public Color color;
	}

	// An axis-aligned box of size (scaled by localScale) around its object's position.
	public class Collider : Component {
		public bool enabled = true;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public static class Physics {
		// Rays run along +z, as the orthographic camera casts them.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) {
			hit = new RaycastHit();
			foreach(Collider c in Engine.Live().OfType<Collider>()) {
				if(!c.enabled || (layerMask & 1 << c.gameObject.layer) == 0) continue;
				Vector3 p = c.transform.position, s = c.transform.localScale;
				if(Math.Abs(ray.origin.x - p.x) > c.size.x * s.x / 2 || Math.Abs(ray.origin.y - p.y) > c.size.y * s.y / 2) continue;
				float depth = c.size.z * s.z / 2, distance = Math.Max(0f, p.z - depth - ray.origin.z);
				if(p.z + depth < ray.origin.z || distance > maxDistance || (hit.collider != null && distance >= hit.distance)) continue;
				hit.collider = c;
				hit.distance = distance;
				hit.point = ray.origin + ray.direction * distance;
			}
			return hit.collider != null;
		}
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5f;

		public static Camera main {
			get {
				GameObject go = Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == "MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public Ray ScreenPointToRay(Vector3 position) {
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			Vector3 o = transform.position;
			return new Ray(new Vector3(o.x + (position.x / Screen.width * 2 - 1) * w, o.y + (position.y / Screen.height * 2 - 1) * h, o.z), new Vector3(0, 0, 1));
		}
	}

	public enum WrapMode { Once = 1, Loop = 2 }

	public class AnimationEvent {
		public float time;
		public string functionName, stringParameter;
	}

	public class AnimationClip : Object {
		public float length;
		public WrapMode wrapMode = WrapMode.Once;
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}

	public class AnimationState {
		public float speed = 1f, time;
		internal AnimationClip clip;
		internal bool playing;
	}

	public class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] { get { AnimationState s; states.TryGetValue(name, out s); return s; } }
		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { clip = clip }; }
		// A name with no clip is only marked as played.
		public void Play(string name) {
			if(!states.ContainsKey(name)) states[name] = new AnimationState();
			foreach(KeyValuePair<string, AnimationState> s in states) s.Value.playing = s.Key == name;
		}
		public void Stop() {
			foreach(AnimationState s in states.Values) {
				s.playing = false;
				s.time = 0;
			}
		}

		// Moves each playing state on by deltaTime x speed and sends the events it passes.
		internal void Advance() {
			if(!enabled) return;
			foreach(AnimationState s in states.Values.ToArray()) {
				if(!s.playing || s.clip == null) continue;
				float from = s.time;
				s.time += Time.deltaTime * s.speed;
				while(s.playing) {
					foreach(AnimationEvent e in s.clip.events.ToArray())
						if(e.time > from && e.time <= Math.Min(s.time, s.clip.length)) gameObject.SendMessage(e.functionName, e.stringParameter);
					if(!s.playing || s.time < s.clip.length) break;
					if(s.clip.wrapMode == WrapMode.Loop && s.clip.length > 0) {
						s.time -= s.clip.length;
						from = 0;
					}
					else {
						s.playing = false;
						s.time = 0;
					}
				}
			}
		}
	}

	public class AudioClip : Object {}

	public class AudioSource : Behaviour {
		public bool mute;
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) {
			if(clip == null) Debug.LogError("PlayOneShot was called with a null AudioClip");
			else Debug.Log("sound: " + clip.name + (mute ? " (muted)" : string.Empty));
		}
	}
}
