// A stand-in for the engine's objects and components, a host that can't be had here: only the
// members that src/ and the example call, written from those callers.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine {
	public enum KeyCode { None, W, S, D, UpArrow, DownArrow, LeftArrow }

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return a + -1 * b; }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator *(float f, Vector3 a) { return a * f; }

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	public struct Quaternion {
		public static Quaternion identity = new Quaternion();
	}

	public struct Color {
		public float r, g, b;

		public Color(float r, float g, float b) {
			this.r = r;
			this.g = g;
			this.b = b;
		}
	}

	public class Object {
		public virtual string name { get; set; }

		public static bool operator !(Object o) { return o == null; }

		public static Object Instantiate(Object original) {
			GameObject g = original as GameObject;
			return g == null ? null : g.Copy(null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			return copy;
		}

		/// <summary>Takes the object or component away at the end of the frame.</summary>
		public static void Destroy(Object o) {
			Engine.destroyed.Add(o);
		}
	}

	public class Material : Object {
		public void SetPass(int pass) {
			GL.material = this;
		}
	}

	public class Texture : Object {}

	public class AudioClip : Object {}

	/// <summary>A new one joins the current level, active.</summary>
	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal List<GameObject> children = new List<GameObject>();
		internal GameObject parent;
		private bool activeSelf = true;

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return GetComponent<Transform>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		internal bool activeInHierarchy { get { return activeSelf && (parent == null || parent.activeInHierarchy); } }

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public Component GetComponent(string type) {
			return components.FirstOrDefault(c => c.GetType().Name == type);
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		/// <summary>An active object by name, or "a/b": the child b of the root object a.</summary>
		public static GameObject Find(string path) {
			string[] names = path.Split('/');
			GameObject found = Engine.Active().FirstOrDefault(g => g.name == names[0] && (names.Length == 1 || g.parent == null));
			if (names.Length == 1 || found == null) {
				return found;
			}
			return found.children.FirstOrDefault(c => c.name == names[1] && c.activeInHierarchy);
		}

		internal IEnumerable<GameObject> Tree() {
			return new[] { this }.Concat(children.SelectMany(c => c.Tree()));
		}

		/// <summary>Copies this object with copies of its components and children, as a prefab is copied.</summary>
		internal GameObject Copy(GameObject copyParent) {
			GameObject copy = new GameObject(copyParent == null ? name + "(Clone)" : name);
			copy.components = components.Select(c => c.CopyTo(copy)).ToList();
			if (copyParent != null) {
				copy.transform.parent = copyParent.transform;
			}
			foreach (GameObject child in children) {
				child.Copy(copy);
			}
			return copy;
		}
	}

	public class Component : Object {
		internal bool started;

		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public GUIText guiText { get { return gameObject.guiText; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }

		internal Component CopyTo(GameObject g) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = g;
			c.started = false;
			return c;
		}
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine(string methodName) {
			Engine.StartCoroutine(this, methodName);
		}

		public void StopCoroutine(string methodName) {
			Engine.StopCoroutine(this, methodName);
		}
	}

	/// <summary>Position is the world position; moving a parent moves its children with it.</summary>
	public class Transform : Component {
		private Vector3 at;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position {
			get { return at; }
			set {
				foreach (GameObject child in gameObject.children) {
					child.transform.position += value - at;
				}
				at = value;
			}
		}

		public Transform parent {
			get { return gameObject.parent == null ? null : gameObject.parent.transform; }
			set {
				gameObject.parent = value.gameObject;
				value.gameObject.children.Add(gameObject);
			}
		}
	}

	public class Renderer : Component {
		public Material material;
	}

	public class AudioSource : Component {
		public AudioClip clip;
		/// <summary>The clip it played last, which the screen shows.</summary>
		public AudioClip played;

		public void Play() {
			played = clip;
		}
	}

	public class GUIText : Component {
		public string text = "";
	}

	public class GUITexture : Component {
		public Texture texture;
	}

	/// <summary>Its box is the position plus or minus localScale / 2, in x and y.</summary>
	public class Collider : Component {
		internal bool Overlaps(Collider other) {
			Vector3 a = transform.position, b = other.transform.position;
			Vector3 sa = transform.localScale, sb = other.transform.localScale;
			return System.Math.Abs(a.x - b.x) < (sa.x + sb.x) / 2 && System.Math.Abs(a.y - b.y) < (sa.y + sb.y) / 2;
		}

		internal bool Holds(Vector3 p) {
			Vector3 a = transform.position, s = transform.localScale;
			return System.Math.Abs(p.x - a.x) <= s.x / 2 && System.Math.Abs(p.y - a.y) <= s.y / 2;
		}
	}

	/// <summary>An orthographic camera.</summary>
	public class Camera : Component {
		public float orthographicSize = 5;
		public float aspect = 16f / 9;

		public static Camera main {
			get { return Engine.Active().Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + .5f, (p.y - c.y) / (2 * orthographicSize) + .5f, p.z - c.z);
		}
	}
}
