// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, Renderer, Camera, ParticleSystem, 2D colliders and the attributes the game uses. Messages,
// activation, cloning and destruction follow Unity's rules as the frame loop in Engine.cs drives them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Provides Unity's object model for the frame loop in Engine: destroyed objects compare equal
	/// to null, and each GameObject holds its components and registers with the scene unless it is
	/// created as an asset. Activation cascades through the transform hierarchy, and Engine is told
	/// when a change alters whether an object is active in the hierarchy. Transforms hold position
	/// and scale only, colliders test overlap between circles and boxes, and cameras map one world
	/// unit to one screen pixel at zoom 1.
	/// </summary>
	public class Object
	{
		private static int _nextId = 1;
		private readonly int _id = _nextId++;
		internal bool destroyed;

		public virtual string name { get; set; }

		public int GetInstanceID() { return _id; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return _id; }
		/// <summary>
		/// This returns only the name, while Unity's ToString adds the type in brackets.
		/// </summary>
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }

		public static void Destroy(Object obj, float delay = 0f) { Engine.Destroy(obj, delay); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			go.transform.root.gameObject.kept = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (Component c in Engine.ActiveComponents(type)) return c;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

		/// <summary>Returns an array of the given type, holding the components on active scene objects.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Component> found = new List<Component>(Engine.ActiveComponents(type));
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool kept;
		private bool _activeSelf = true;
		private Transform _transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			isAsset = Engine.creatingAssets;
			if (!isAsset) Engine.sceneObjects.Add(this);
			_transform = new Transform();
			Attach(_transform);
			_transform.awoken = _transform.started = true;
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return _transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get { return _activeSelf && !destroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == _activeSelf) return;
			bool before = activeInHierarchy;
			_activeSelf = value;
			if (before != activeInHierarchy) Engine.ActivationChanged(this, !before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Added(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T && !c.destroyed) list.Add(c as T);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>Depth first from this object; inactive objects are skipped, as Unity does.</summary>
		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> list = new List<T>();
			Collect(list);
			return list.ToArray();
		}

		private void Collect<T>(List<T> list) where T : class
		{
			if (!activeInHierarchy) return;
			list.AddRange(GetComponents<T>());
			foreach (Transform child in _transform.children) child.gameObject.Collect(list);
		}

		/// <summary>Calls the method of that name on every component that has it, as Unity's SendMessage.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				Engine.Send(c, methodName, value == null ? new object[0] : new[] { value });
		}

		/// <summary>
		/// Only the object's own name is matched here, so a path with '/' finds nothing, while
		/// Unity's Find accepts a hierarchy path.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.sceneObjects.ToArray())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.sceneObjects)
				if (go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : class { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }

		/// <summary>Copies the state that Unity keeps outside serialized fields.</summary>
		internal virtual void CopyFrom(Component original) { }
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}

		internal override void CopyFrom(Component original) { _enabled = ((Behaviour)original)._enabled; }
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.PendingInvoke { owner = this, method = methodName, due = Time.time + time }); }

		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == (object)this); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform _parent;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		/// <summary>
		/// The parent's rotation is ignored here, while Unity's world rotation combines it with
		/// every ancestor's rotation.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (_parent == value) return;
				Vector3 world = position;
				Vector3 scale = lossyScale;
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (_parent != null) _parent.children.Add(this);
				position = world;
				Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}

		internal void SetParentKeepLocal(Transform value)
		{
			if (_parent != null) _parent.children.Remove(this);
			_parent = value;
			if (_parent != null) _parent.children.Add(this);
		}

		private static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Transform root { get { return _parent == null ? this : _parent.root; } }

		/// <summary>
		/// Rotation takes no part in lossyScale or position in this stub, while Unity applies each
		/// ancestor's rotation.
		/// </summary>
		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(localScale, _parent.lossyScale); } }

		/// <summary>World position: the parent's world position plus the local position scaled by the parent's world scale.</summary>
		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(localPosition, _parent.lossyScale); }
			set
			{
				if (_parent == null) { localPosition = value; return; }
				Vector3 d = value - _parent.position;
				Vector3 s = _parent.lossyScale;
				localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>The direct child of that name, or a path of names separated by '/'.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class Material
	{
		private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string propertyName, Vector2 offset) { _offsets[propertyName] = offset; }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return _offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}
	}

	public class Renderer : Component
	{
		private bool _enabled = true;
		private Material _material;
		internal bool seen;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public Material material { get { return _material ?? (_material = new Material()); } }

		internal override void CopyFrom(Component original) { _enabled = ((Renderer)original)._enabled; }
	}

	public class Camera : Behaviour
	{
		public float farClipPlane = 1000f;
		public int cullingMask = -1;

		/// <summary>The camera tagged MainCamera.</summary>
		public static Camera main
		{
			// No check is made that the camera is enabled, while Unity returns the first enabled
			// camera tagged MainCamera.
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera cam = go.GetComponent<Camera>();
					if (cam != null) return cam;
				}
				return null;
			}
		}

		internal float zoom
		{
			get
			{
				tk2dCamera tk = GetComponent<tk2dCamera>();
				return tk != null && tk.ZoomFactor > 0 ? tk.ZoomFactor : 1f;
			}
		}

		/// <summary>One world unit is one pixel at zoom 1: the camera's position plus the offset from the screen centre over the zoom.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) / zoom, c.y + (p.y - Screen.height / 2f) / zoom, c.z + p.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) * zoom + Screen.width / 2f) / Screen.width, ((p.y - c.y) * zoom + Screen.height / 2f) / Screen.height, p.z - c.z);
		}

		internal bool Sees(Vector3 p, float margin)
		{
			Vector3 v = WorldToViewportPoint(p);
			float mx = margin * zoom / Screen.width, my = margin * zoom / Screen.height;
			return v.x >= -mx && v.x <= 1 + mx && v.y >= -my && v.y <= 1 + my;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public int particleCount { get; private set; }

		/// <summary>
		/// No particles are simulated, so the count never falls on its own and IsAlive stays true
		/// after Stop until Clear, while in Unity it turns false once the particles die.
		/// </summary>
		public void Play() { isPlaying = true; particleCount = Math.Max(particleCount, 1); }
		public void Stop() { isPlaying = false; }
		public void Clear() { particleCount = 0; }
		public bool IsAlive() { return isPlaying || particleCount > 0; }
	}

	/// <summary>
	/// This stub has no body and simulates no physics, unlike Unity's Rigidbody2D.
	/// </summary>
	public class Rigidbody2D : Component { }

	public class Collider2D : Behaviour
	{
		internal Vector2 WorldHalfSize()
		{
			Vector3 s = transform.lossyScale;
			CircleCollider2D circle = this as CircleCollider2D;
			// The radius is scaled by x alone here, while Unity scales a circle collider by the
			// larger of the absolute x and y scales.
			if (circle != null) return new Vector2(circle.radius * Math.Abs(s.x), circle.radius * Math.Abs(s.x));
			BoxCollider2D box = (BoxCollider2D)this;
			return new Vector2(box.size.x * Math.Abs(s.x) / 2f, box.size.y * Math.Abs(s.y) / 2f);
		}

		/// <summary>Circles test by distance, boxes by their extents.</summary>
		internal bool Overlaps(Collider2D other)
		{
			Vector3 a = transform.position, b = other.transform.position;
			Vector2 ha = WorldHalfSize(), hb = other.WorldHalfSize();
			if (this is CircleCollider2D && other is CircleCollider2D)
			{
				float dx = a.x - b.x, dy = a.y - b.y;
				return Math.Sqrt(dx * dx + dy * dy) <= ha.x + hb.x;
			}
			return Math.Abs(a.x - b.x) <= ha.x + hb.x && Math.Abs(a.y - b.y) <= ha.y + hb.y;
		}

		internal Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal bool done;
	}
}
