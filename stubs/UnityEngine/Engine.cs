// Part of the plain stand-in for the Unity engine (see Host.cs): objects, components and the
// engine's own components, as the game's scripts call them. No drawing and no sound: sprites are
// blank placeholders, and a sound played is handed to the host, which prints it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		static int lastId;
		internal int id = ++lastId;
		internal bool destroyed;
		public string name;

		internal virtual bool dead { get { return destroyed; } }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) {
			bool anull = (object)a == null || a.dead;
			bool bnull = (object)b == null || b.dead;
			if (anull || bnull) {
				return anull && bnull;
			}
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return this == o as Object; }
		public override int GetHashCode() { return id; }

		public static T Instantiate<T>(T original) where T : Object {
			// An original that is not a GameObject fails here at o.transform, unlike Unity, which
			// clones any Object.
			GameObject o = original as GameObject;
			return (T)(Object)Host.instantiate(o, o.transform.position, o.transform.rotation);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			return (T)(Object)Host.instantiate(original as GameObject, position, rotation);
		}
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) {
			// Only GameObjects are destroyed in this stub, so a component passed here stays,
			// unlike Unity, which removes the component.
			GameObject go = obj as GameObject;
			if (go != null) {
				Host.destroyAt(go, Time.time + t);
			}
		}
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject;
			if (go != null) {
				go.kept = true;
			}
		}
	}

	public sealed class GameObject : Object {
		internal bool prefab;
		internal bool kept;
		internal List<Component> components = new List<Component>();

		internal GameObject(string n, bool prefabp) {
			name = n;
			prefab = prefabp;
			Host.attach(this, typeof(Transform));
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) {
				T t = c as T;
				if ((object)t != null) {
					return t;
				}
			}
			return null;
		}
	}

	public class Component : Object {
		internal GameObject owner;
		internal override bool dead { get { return destroyed || owner.destroyed; } }
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public T GetComponentInParent<T>() where T : Component {
			for (Transform t = transform; t != null; t = t.parentT) {
				T c = t.GetComponent<T>();
				if (c != null) {
					return c;
				}
			}
			return null;
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.startCoroutine(this, routine); }
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int wakeFrame;
		internal double wakeTime;
	}

	public sealed class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	/// <summary>
	/// World = parent's position + parent's rotation * (parent's scale * local). Setting the
	/// parent keeps the world position, rotation and scale.
	/// </summary>
	public sealed class Transform : Component {
		internal Vector3 lpos;
		internal Quaternion lrot = Quaternion.identity;
		internal Vector3 lscale = new Vector3(1, 1, 1);
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Vector3 localScale { get { return lscale; } set { lscale = value; } }
		internal Vector3 lossyScale { get { return parentT == null ? lscale : mul(parentT.lossyScale, lscale, false); } }
		public Quaternion rotation { get { return parentT == null ? lrot : parentT.rotation * lrot; } }
		public Vector3 eulerAngles { set { lrot = toLocal(Quaternion.Euler(value)); } }
		public Vector3 localEulerAngles { set { lrot = Quaternion.Euler(value); } }

		public Vector3 position {
			get { return parentT == null ? lpos : parentT.position + parentT.rotation * mul(parentT.lossyScale, lpos, false); }
			set { lpos = parentT == null ? value : mul(parentT.rotation.inverse * (value - parentT.position), parentT.lossyScale, true); }
		}

		public Transform parent { get { return parentT; } set { SetParent(value); } }

		public void SetParent(Transform p) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (parentT != null) {
				parentT.children.Remove(this);
			}
			parentT = p;
			if (p != null) {
				p.children.Add(this);
			}
			lrot = toLocal(rot);
			lscale = p == null ? scale : mul(scale, p.lossyScale, true);
			position = pos;
		}

		public void Rotate(Vector3 euler) { lrot = lrot * Quaternion.Euler(euler); }

		Quaternion toLocal(Quaternion world) { return parentT == null ? world : parentT.rotation.inverse * world; }

		static Vector3 mul(Vector3 a, Vector3 b, bool divide) {
			if (divide) {
				return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
			}
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}
	}

	/// <summary>
	/// Orthographic. ScreenToWorldPoint(p) = position + ((p.x/W*2-1)*size*aspect, (p.y/H*2-1)*size, p.z).
	/// </summary>
	public sealed class Camera : Component {
		public float orthographicSize = 5f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main {
			get {
				// Any live object with a Camera is taken here, unlike Unity, which returns only a
				// camera tagged MainCamera.
				foreach (GameObject go in Host.objects) {
					Camera c = go.GetComponent<Camera>();
					if (!go.destroyed && c != null) {
						return c;
					}
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			return transform.position + new Vector3((p.x / Screen.width * 2 - 1) * orthographicSize * aspect, (p.y / Screen.height * 2 - 1) * orthographicSize, p.z);
		}

		internal Vector2 WorldToScreenPoint(Vector3 w) {
			Vector3 d = w - transform.position;
			return new Vector2((d.x / (orthographicSize * aspect) + 1) / 2 * Screen.width, (d.y / orthographicSize + 1) / 2 * Screen.height);
		}
	}

	/// <summary>A blank placeholder: a name and a size in world units.</summary>
	public sealed class Sprite : Object {
		internal Vector2 size;
	}

	public struct Bounds {
		public Vector3 size;
	}

	public sealed class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color = Color.white;

		/// <summary>The sprite's size times the object's absolute scale.</summary>
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				Vector2 size = sprite == null ? new Vector2(0, 0) : sprite.size;
				return new Bounds { size = new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0) };
			}
		}
	}

	/// <summary>A circle of the host's radius, scaled with its object.</summary>
	public sealed class Collider2D : Component {
		public float radius = 0.5f;

		internal float worldRadius {
			get {
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			}
		}

		public bool OverlapPoint(Vector2 point) {
			return (point - (Vector2)transform.position).magnitude <= worldRadius;
		}
	}

	/// <summary>Keeps its state; it plays from the start, as a system that plays on awake.</summary>
	public sealed class ParticleSystem : Component {
		public bool isPlaying = true;
		public Color startColor = Color.white;
		public float emissionRate = 10f;
		public float startLifetime = 5f;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() {
		}
	}

	public sealed class AudioClip : Object {
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	/// <summary>PlayOneShot hands the clip's name and the volume it plays at to the host.</summary>
	public sealed class AudioSource : Component {
		public float volume = 1f;
		public bool ignoreListenerVolume;
		public void PlayOneShot(AudioClip clip) {
			float v = volume * (ignoreListenerVolume ? 1f : AudioListener.volume);
			Host.Print(string.Format("sound: {0} at volume {1:0.##}", clip == null ? "none" : clip.name, v));
		}
	}

	public sealed class Animator : Component {
		internal Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
	}
}
