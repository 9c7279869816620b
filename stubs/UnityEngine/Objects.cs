// A plain stand-in of the Unity engine's objects, written from what the project's scripts call;
// it is not the engine. Frames.cs runs them.
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }

		/// <summary>Clones the original's object and components, placed at position.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject o = original is Component ? ((Component)original).gameObject : (GameObject)original;
			GameObject g = new GameObject(o.name + "(Clone)");
			g.tag = o.tag;
			g.active = o.active;
			g.components.Clear();
			foreach (Component c in o.components)
				g.Add(c.Clone());
			g.transform.parent = null;
			g.transform.position = position;
			g.transform.rotation = rotation;
			return original is Component ? g.components[o.components.IndexOf((Component)original)] : g;
		}

		/// <summary>Removes the object at the end of the frame.</summary>
		public static void Destroy(Object o) {
			Frames.destroyed.Add((GameObject)o);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool active = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			Add(new Transform());
			Frames.scene.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }

		public T GetComponent<T>() {
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default(T);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Add(c);
			return c;
		}

		internal void Add(Component c) {
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour)
				Frames.pending.Add((MonoBehaviour)c);
		}

		public static GameObject Find(string name) {
			return Frames.scene.Find(g => g.active && g.name == name);
		}

		/// <summary>Calls the method, public or not, on each behaviour of the object that has it.</summary>
		public void SendMessage(string method, params object[] args) {
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour)
					Frames.Call(c, method, args);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		internal Component Clone() {
			return (Component)MemberwiseClone();
		}
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine(System.Collections.IEnumerator routine) {
			Frames.Resume(new Frames.Coroutine { owner = this, routine = routine });
		}
	}

	public class Transform : Component {
		Vector3 _position;
		public Transform parent;
		public Vector3 eulerAngles;

		/// <summary>Setting it moves the children by as much.</summary>
		public Vector3 position {
			get { return _position; }
			set {
				foreach (GameObject g in Frames.scene)
					if (g.transform.parent == this)
						g.transform.position += value - _position;
				_position = value;
			}
		}

		public Quaternion rotation {
			get { return new Quaternion { eulerAngles = eulerAngles }; }
			set { eulerAngles = value.eulerAngles; }
		}

		public void Rotate(float x, float y, float z) {
			eulerAngles = new Vector3(eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z);
		}
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class SpriteRenderer : Component {
		public Color color;
		public Sprite sprite;
	}

	public class Sprite : Object {
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public void PlayOneShot(AudioClip clip) {
			System.Console.WriteLine("PlayOneShot: " + clip.name);
		}
	}

	/// <summary>A box of size centred on its object; rotation is not taken into account.</summary>
	public class Collider2D : Component {
		public Vector2 size;
	}
}
