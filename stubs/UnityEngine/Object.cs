// Stand-in for the Unity engine (not the engine): the objects, components and transforms that the game's
// scripts call. Every live GameObject is kept in Engine's list, which the host side (Engine.cs) steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		private string m_name;
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		// A destroyed object tests false and equals null, as Unity's do.
		static bool IsNull(Object _o) { return ReferenceEquals(_o, null) || _o.m_destroyed; }
		public static implicit operator bool(Object _o) { return !IsNull(_o); }
		public static bool operator ==(Object _a, Object _b) { return IsNull(_a) || IsNull(_b) ? IsNull(_a) && IsNull(_b) : ReferenceEquals(_a, _b); }
		public static bool operator !=(Object _a, Object _b) { return !(_a == _b); }
		public override bool Equals(object _o) { return _o is Object && this == (Object)_o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>
		/// Destruction happens at once here: the object leaves Engine's list and OnDestroy runs
		/// straight away, while Unity waits until the end of the current frame.
		/// </summary>
		public static void Destroy(Object _o)
		{
			if (IsNull(_o))
				return;
			GameObject go = _o as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform)
					Destroy(child.gameObject);
				foreach (Component c in go.m_components.ToArray())
					Destroy(c);
				go.transform.parent = null;
				go.transform.m_destroyed = true;
				Engine.s_objects.Remove(go);
			}
			else
			{
				Component c = (Component)_o;
				c.gameObject.m_components.Remove(c);
				c.m_destroyed = true;
				Engine.Call(c, "OnDestroy");
			}
			_o.m_destroyed = true;
		}

		public static void DontDestroyOnLoad(Object _o)
		{
			GameObject go = _o as GameObject ?? ((Component)_o).gameObject;
			go.m_keep = true;
		}

		// Copies a GameObject with its components and children; the copy's scripts are woken as new ones.
		public static Object Instantiate(Object _original)
		{
			// This stub calls no Awake on the copy's scripts and copies no rotation, while Unity
			// wakes the new scripts with Awake and copies the rotation; here only the started flag
			// is cleared.
			return Copy((GameObject)_original, null);
		}

		static GameObject Copy(GameObject _original, Transform _parent)
		{
			GameObject copy = new GameObject(_parent ? _original.name : _original.name + "(Clone)");
			copy.tag = _original.tag;
			copy.active = _original.active;
			copy.transform.parent = _parent;
			copy.transform.localPosition = _original.transform.localPosition;
			copy.transform.localScale = _original.transform.localScale;
			foreach (Component c in _original.m_components)
			{
				Component k = (Component)c.MemberwiseClone();
				k.m_gameObject = copy;
				copy.m_components.Add(k);
				if (k is MonoBehaviour)
					((MonoBehaviour)k).m_started = false;
			}
			foreach (Transform child in _original.transform)
				Copy(child.gameObject, copy.transform);
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public bool active = true;
		internal bool m_keep;
		internal List<Component> m_components = new List<Component>();
		private Transform m_transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string _name)
		{
			name = _name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			Engine.s_objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>() where T : Component { return m_components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(string _type) { return m_components.FirstOrDefault(c => c.GetType().Name == _type); }
		public T[] GetComponents<T>() where T : Component { return m_components.OfType<T>().ToArray(); }

		/// <summary>
		/// Inactive children are searched too, after the object itself, while Unity's default call
		/// skips inactive objects.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform)
				found = found ?? child.gameObject.GetComponentInChildren<T>();
			return found;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string _type)
		{
			return AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(_type)).First(t => t != null));
		}

		// Private constructors are allowed, and Awake runs at once, as Unity does.
		Component AddComponent(Type _type)
		{
			Component c = (Component)Activator.CreateInstance(_type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			Engine.Call(c, "Awake");
			return c;
		}

		public static GameObject FindGameObjectWithTag(string _tag)
		{
			// A tag that no object carries gives null here, where Unity throws for a tag that is
			// not defined.
			return Engine.s_objects.FirstOrDefault(o => o.tag == _tag && o.active);
		}

		// Active itself and under active parents: what the player can see and touch.
		public bool Visible()
		{
			return active && (transform.parent == null || transform.parent.gameObject.Visible());
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return m_gameObject.GetComponents<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;

		public void StartCoroutine(string _methodName)
		{
			Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, _methodName));
		}
	}

	// Positions are world positions of the parent plus the local offset; rotation is only recorded.
	public sealed class Transform : Component, IEnumerable
	{
		private Transform m_parent;
		private List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		public Vector3 position
		{
			// World position here is a plain sum of offsets up the parent chain, while Unity also
			// applies each parent's rotation and scale.
			get { return m_parent ? m_parent.position + localPosition : localPosition; }
			set { localPosition = m_parent ? value - m_parent.position : value; }
		}

		// Keeps the world position, as Unity does.
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 world = position;
				if (!ReferenceEquals(m_parent, null))
					m_parent.m_children.Remove(this);
				m_parent = value;
				if (value)
					value.m_children.Add(this);
				position = world;
			}
		}

		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int _index) { return m_children[_index]; }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
		public void Translate(Vector3 _move) { localPosition = localPosition + _move; }
		public void Rotate(Vector3 _axis, float _angle) { eulerAngles = eulerAngles + _axis * _angle; }
	}

	// A unit box scaled by its transform.
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureScale;

		// Only the main texture is kept.
		public void SetTextureScale(string _propertyName, Vector2 _scale) { mainTextureScale = _scale; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.localScale)); } }
	}

	public class AudioSource : Behaviour
	{
		public void Play()
		{
			// Nothing is played here, unlike Unity: the stub prints which AudioSource of the
			// object, counted from one, was asked to play.
			Engine.Print(string.Format("sound {0} of {1}", Array.IndexOf(GetComponents<AudioSource>(), this) + 1, gameObject.name));
		}
	}

	public class Shader : Object { }

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int _width, int _height)
		{
			width = _width;
			height = _height;
		}

		// Lays the textures side by side, grows to hold them, and returns each one's place in 0..1 units.
		public Rect[] PackTextures(Texture2D[] _textures, int _padding)
		{
			width = Math.Max(1, _textures.Sum(t => (t ? t.width : 0) + _padding));
			height = Math.Max(1, _textures.Max(t => t ? t.height : 0));
			Rect[] rects = new Rect[_textures.Length];
			float x = 0;
			for (int i = 0; i < _textures.Length; i++)
			{
				Texture2D t = _textures[i];
				rects[i] = t ? new Rect(x / width, 0, (float)t.width / width, (float)t.height / height) : new Rect(x / width, 0, 0, 0);
				x += (t ? t.width : 0) + _padding;
			}
			return rects;
		}
	}
}
