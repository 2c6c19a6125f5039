// Stand-in for the Unity engine's player loop: it keeps the scene's objects, sends the messages
// (Awake, OnEnable, Start, Update, ...) by name, clones and destroys objects, runs invokes and coroutines,
// 2D triggers and visibility, and loads scenes through the builder the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class PendingInvoke { public MonoBehaviour owner; public string method; public float due; }

		private class PendingDestroy { public Object target; public float due; }

		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		private static readonly List<PendingDestroy> _destroys = new List<PendingDestroy>();
		private static readonly List<Component> _loadQueue = new List<Component>();
		private static readonly HashSet<string> _touching = new HashSet<string>();
		private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		private static int _pendingLevel = -1;

		/// <summary>While true, new GameObjects are prefabs: never found, updated or awoken.</summary>
		public static bool creatingAssets;

		/// <summary>True while the scene builder runs: awakes wait until it returns.</summary>
		public static bool loading { get; private set; }

		/// <summary>Builds the scene of the given level; the host sets it.</summary>
		public static Action<int> sceneBuilder;

		public static bool quitRequested { get; internal set; }

		public const float FrameStep = 1f / 60f;

		/// <summary>Time.fixedDeltaTime's default: FixedUpdate comes once per this much scaled time.</summary>
		private const float FixedStep = 0.02f;

		private static float _fixedTime;

		/// <summary>True when the last frame loaded a level, whose first frame is still to run.</summary>
		public static bool levelLoaded { get; private set; }

		/// <summary>Builds a level at once, as at start; later loads happen at the end of a frame.</summary>
		public static void LoadLevelNow(int level)
		{
			foreach (GameObject go in sceneObjects.ToArray())
				if (!go.kept && go.transform.parent == null && !go.destroyed) DestroyNow(go);
			_coroutines.RemoveAll(c => c.owner.destroyed);
			invokes.RemoveAll(i => i.owner.destroyed);
			Application.loadedLevel = level;
			Time.timeSinceLevelLoad = 0;
			loading = true;
			try { sceneBuilder(level); }
			finally { loading = false; }
			List<Component> queue = new List<Component>(_loadQueue);
			_loadQueue.Clear();
			foreach (Component c in queue)
				if (!c.destroyed && c.gameObject.activeInHierarchy) Awake(c);
		}

		internal static void RequestLoad(int level) { _pendingLevel = level; }

		/// <summary>Destroys every object, kept ones too, and drops pending work: the program starting afresh.</summary>
		public static void Reset()
		{
			foreach (GameObject go in sceneObjects.ToArray())
				if (go.transform.parent == null && !go.destroyed) DestroyNow(go);
			invokes.Clear();
			_coroutines.Clear();
			_destroys.Clear();
			_loadQueue.Clear();
			_touching.Clear();
			_pendingLevel = -1;
			_fixedTime = 0;
			quitRequested = false;
			Time.timeScale = 1f;
			Social.Active = new SocialPlatforms.Local();
		}

		/// <summary>One frame of 1/60 s: Starts, FixedUpdate, Update, invokes and coroutines, LateUpdate, triggers, visibility, destroys, a pending load.</summary>
		public static void Frame()
		{
			Time.Advance(FrameStep);
			levelLoaded = false;
			RunStarts();
			// As Unity does, FixedUpdate catches up with scaled time: none while time stands still.
			for (_fixedTime += Time.deltaTime; _fixedTime >= FixedStep; _fixedTime -= FixedStep) Broadcast("FixedUpdate");
			Broadcast("Update");
			RunInvokes();
			RunCoroutines();
			Broadcast("LateUpdate");
			CheckTriggers();
			CheckVisibility();
			RunDestroys();
			if (_pendingLevel >= 0)
			{
				int level = _pendingLevel;
				_pendingLevel = -1;
				LoadLevelNow(level);
				levelLoaded = true;
			}
			Input.EndFrame();
		}

		/// <summary>Sends a message to every awoken component of active scene objects, as Unity does for OnApplicationPause and OnApplicationQuit.</summary>
		public static void SendToAll(string message, params object[] args)
		{
			foreach (Component c in AllComponents())
				if (c.awoken && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, message, args);
		}

		internal static IEnumerable<Component> AllComponents()
		{
			foreach (GameObject go in sceneObjects.ToArray())
				foreach (Component c in go.components.ToArray()) yield return c;
		}

		internal static IEnumerable<Component> ActiveComponents(Type type)
		{
			foreach (Component c in AllComponents())
				if (type.IsInstanceOfType(c) && !c.destroyed && c.gameObject.activeInHierarchy) yield return c;
		}

		private static bool Runs(Component c)
		{
			Behaviour b = c as Behaviour;
			return !c.destroyed && c.awoken && c.gameObject.activeInHierarchy && (b == null || b.enabled);
		}

		private static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (Component c in AllComponents())
				{
					if (c.started || !Runs(c)) continue;
					c.started = true;
					any = true;
					Send(c, "Start");
				}
			}
		}

		private static void Broadcast(string message)
		{
			foreach (Component c in AllComponents())
				if (c.started && Runs(c)) Send(c, message);
		}

		private static void RunInvokes()
		{
			foreach (PendingInvoke i in invokes.ToArray())
			{
				if (i.due > Time.time || !invokes.Contains(i)) continue;
				invokes.Remove(i);
				if (!i.owner.destroyed) Send(i.owner, i.method);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			Step(co);
			if (!co.done) _coroutines.Add(co);
			return co;
		}

		private static void Step(Coroutine co)
		{
			if (!co.routine.MoveNext()) { co.done = true; return; }
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			// Only WaitForSeconds delays a coroutine here. Any other yielded value, including
			// null, WaitForEndOfFrame or another coroutine, resumes at the next coroutine pass,
			// and for a coroutine started in Start or Update that pass comes later in the same
			// frame. Unity resumes yield null on the next frame and waits for a yielded coroutine
			// to finish.
			co.resumeAt = wait != null ? Time.time + wait.seconds : 0f;
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine co in _coroutines.ToArray())
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
				else if (co.resumeAt <= Time.time) Step(co);
			}
			_coroutines.RemoveAll(c => c.done);
		}

		private static void CheckTriggers()
		{
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (Component c in ActiveComponents(typeof(Collider2D)))
				if (((Collider2D)c).enabled) colliders.Add((Collider2D)c);
			HashSet<string> now = new HashSet<string>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
					if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
					string key = a.GetInstanceID() + ":" + b.GetInstanceID();
					now.Add(key);
					if (_touching.Contains(key)) continue;
					// Any overlapping pair where at least one collider has a rigidbody gets
					// OnTriggerEnter2D, once per new contact, with no check of trigger flags or
					// layers and no stay or exit message. Unity sends trigger messages only when
					// one collider is a trigger, honours the layer collision matrix, and also
					// sends OnTriggerStay2D and OnTriggerExit2D.
					a.gameObject.SendMessage("OnTriggerEnter2D", b);
					b.gameObject.SendMessage("OnTriggerEnter2D", a);
				}
			_touching.Clear();
			_touching.UnionWith(now);
		}

		private static void CheckVisibility()
		{
			Camera cam = Camera.main;
			foreach (Component c in AllComponents())
			{
				Renderer r = c as Renderer;
				if (r == null || r.destroyed) continue;
				bool seen = cam != null && r.enabled && r.gameObject.activeInHierarchy && cam.Sees(r.transform.position, 32f);
				// Only Camera.main is tested, and only OnBecameInvisible is sent. Unity counts
				// every camera, including the editor's scene view, and also sends OnBecameVisible.
				if (r.seen && !seen && r.gameObject.activeInHierarchy) r.gameObject.SendMessage("OnBecameInvisible");
				r.seen = seen;
			}
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (ReferenceEquals(obj, null)) return;
			_destroys.Add(new PendingDestroy { target = obj, due = Time.time + delay });
		}

		private static void RunDestroys()
		{
			foreach (PendingDestroy d in _destroys.ToArray())
			{
				if (d.due > Time.time) continue;
				_destroys.Remove(d);
				DestroyNow(d.target);
			}
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				Dispose(c);
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray()) Dispose(c);
			go.destroyed = true;
			go.transform.SetParentKeepLocal(null);
			sceneObjects.Remove(go);
		}

		private static void Dispose(Component c)
		{
			Behaviour b = c as Behaviour;
			if (c.awoken && c.gameObject.activeInHierarchy && (b == null || b.enabled)) Send(c, "OnDisable");
			if (c.awoken) Send(c, "OnDestroy");
			c.destroyed = true;
		}

		internal static void Added(Component c)
		{
			if (c.gameObject.isAsset || suspendAwake) return;
			if (loading) _loadQueue.Add(c);
			else if (c.gameObject.activeInHierarchy) Awake(c);
		}

		private static void Awake(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			Send(c, "Awake");
			Behaviour b = c as Behaviour;
			if (!c.destroyed && (b == null || b.enabled) && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
		}

		/// <summary>Awakes or enables the components below an object that became active; disables them when it became inactive.</summary>
		internal static void ActivationChanged(GameObject go, bool active)
		{
			if (go.isAsset) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed) continue;
				Behaviour b = c as Behaviour;
				if (!c.awoken)
				{
					if (active && !loading) Awake(c);
				}
				else if (b == null || b.enabled) Send(c, active ? "OnEnable" : "OnDisable");
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, active);
		}

		/// <summary>Calls the method of that name declared on the component's type or a base, whatever its access.</summary>
		internal static void Send(Component c, string message, params object[] args)
		{
			MethodInfo m = FindMethod(c.GetType(), message, args.Length);
			if (m == null) return;
			// As Unity does, an exception in a message is logged and the frame goes on.
			try { m.Invoke(c, args.Length == m.GetParameters().Length ? args : new object[0]); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}

		private static MethodInfo FindMethod(Type type, string name, int argc)
		{
			string key = type.FullName + "." + name + "/" + argc;
			MethodInfo found;
			if (_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					int n = m.GetParameters().Length;
					if (n == argc) { found = m; break; }
					if (n == 0 && found == null) found = m;
				}
			_methods[key] = found;
			return found;
		}

		internal static bool suspendAwake;

		/// <summary>Clones an object's tree as Unity's Instantiate does; a component or Transform gives the clone's counterpart.</summary>
		internal static Object Clone(Object original)
		{
			GameObject srcRoot = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool wasCreating = creatingAssets;
			creatingAssets = false;
			suspendAwake = true;
			GameObject clone;
			try { clone = CloneTree(srcRoot, map); }
			finally { suspendAwake = false; creatingAssets = wasCreating; }
			clone.name = srcRoot.name + "(Clone)";
			// The position comes from the source's world position, but CloneTree gave the root the
			// source's local rotation. Unity's Instantiate gives the unparented clone the source's
			// world rotation.
			clone.transform.localPosition = srcRoot.transform.position;
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Value is Component) Added((Component)pair.Value);
			return (Object)map[original];
		}

		private static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			map[src] = go;
			go.tag = src.tag;
			go.layer = src.layer;
			if (!src.activeSelf) go.SetActive(false);
			Transform t = go.transform;
			map[src.transform] = t;
			t.localPosition = src.transform.localPosition;
			t.localScale = src.transform.localScale;
			t.localRotation = src.transform.localRotation;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				copy.CopyFrom(c);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, map).transform.SetParentKeepLocal(t);
			return go;
		}

		private static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.IsNotSerialized || f.IsInitOnly) continue;
					if (!Serializable(f.FieldType)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
		}

		private static bool Serializable(Type type)
		{
			// Every value type is copied here, including structs without [Serializable]. Unity's
			// Instantiate leaves such fields as the clone's constructor set them.
			if (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
			if (type.IsArray) return Serializable(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(type.GetGenericArguments()[0]);
			return type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && !typeof(IEnumerable).IsAssignableFrom(type);
		}

		private static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			if (value is Array)
			{
				Array src = (Array)value;
				Array arr = Array.CreateInstance(value.GetType().GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) arr.SetValue(CopyValue(src.GetValue(i), map), i);
				return arr;
			}
			if (value is IList)
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) list.Add(CopyValue(item, map));
				return list;
			}
			object copy = Activator.CreateInstance(value.GetType(), true);
			for (Type t = value.GetType(); t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && !f.IsNotSerialized && !f.IsInitOnly && Serializable(f.FieldType))
						f.SetValue(copy, CopyValue(f.GetValue(value), map));
			return copy;
		}
	}
}
