// Stand-in for the engine core (UnityEngine): objects, components, messages, the frame loop, time, scenes and resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int _nextId;
		[NonSerialized] internal int _id = ++_nextId;
		[NonSerialized] internal bool _destroyed;
		string _name = "";

		public string name
		{
			get => this is Component c && c._gameObject != null ? c._gameObject.name : _name;
			set { if (this is Component c && c._gameObject != null) c._gameObject.name = value; else _name = value; }
		}

		public int GetInstanceID() => _id;
		public override string ToString() => name;
		public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
		public override int GetHashCode() => _id;

		internal static bool Alive(Object o) => (object)o != null && !o._destroyed;

		public static bool operator ==(Object x, Object y)
		{
			if ((object)y == null) return !Alive(x);
			if ((object)x == null) return !Alive(y);
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) => !(x == y);
		public static implicit operator bool (Object exists) => Alive(exists);

		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);
		public static void Destroy(Object obj) { if (Alive(obj) && !Engine._toDestroy.Contains(obj)) Engine._toDestroy.Add(obj); }
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?._gameObject;
			// Unity logs a warning when given an object that is not at the root; here a non-root
			// object is silently left as it is.
			if (go != null && go.transform.parent == null) go._dontDestroy = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Engine.AllObjects().Where(go => go.activeInHierarchy).SelectMany(go => go._components)
				.Where(c => type.IsInstanceOfType(c) && Alive(c)).ToList();
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject _gameObject;
		[NonSerialized] internal bool _awoken, _onEnabled, _started;

		public Transform transform => _gameObject?.transform;
		public GameObject gameObject => _gameObject;

		public T GetComponent<T>() => _gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => _gameObject.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => _gameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
		public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get => _enabled;
			set { if (_enabled == value) return; _enabled = value; if (_gameObject != null) Engine.Refresh(_gameObject, false); }
		}

		public bool isActiveAndEnabled => _enabled && _gameObject != null && _gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) => Engine._invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Time.time + time, rate = -1 });
		/// <summary>
		/// Here a repeat rate of zero or less gives a single call, because Step removes the
		/// invocation once it has run; Unity throws for a repeat rate that small.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine._invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Time.time + time, rate = repeatRate });
		public void CancelInvoke() => Engine._invokes.RemoveAll(i => i.target == (object)this);
		public void CancelInvoke(string methodName) => Engine._invokes.RemoveAll(i => i.target == (object)this && i.method == methodName);
		public bool IsInvoking() => Engine._invokes.Any(i => i.target == (object)this);
		public bool IsInvoking(string methodName) => Engine._invokes.Any(i => i.target == (object)this && i.method == methodName);

		/// <summary>
		/// On an object that is not active in the hierarchy, Unity logs an error and does not start
		/// the coroutine; here Resume stops at once and marks it done, with nothing logged.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this };
			co.stack.Push(routine);
			Engine._coroutines.Add(co);
			Engine.Resume(co);
			return co;
		}

		public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), methodName, 0).Invoke(this, null));
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> _components = new List<Component>();
		[NonSerialized] internal bool _dontDestroy;
		internal bool _active = true;
		string _tag = "Untagged";
		int _layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Engine._objects.Add(this);
			AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			foreach (Type t in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
		}

		internal GameObject(bool bare) { }

		public Transform transform => (Transform)_components[0];
		public GameObject gameObject => this;
		public bool activeSelf => _active;
		public bool activeInHierarchy => _active && !_destroyed && (transform.parent == null || transform.parent._gameObject.activeInHierarchy);
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
		/// the project.
		/// </summary>
		public string tag { get => _tag; set => _tag = value; }
		/// <summary>
		/// Any number is accepted as a layer here; Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get => _layer; set => _layer = value; }

		public void SetActive(bool value)
		{
			if (_active == value) return;
			_active = value;
			Engine.Refresh(this, true);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!_components.Any(c => req.requiredComponent.IsInstanceOfType(c))) AddComponent(req.requiredComponent);
			if (typeof(EventSystems.UIBehaviour).IsAssignableFrom(type) && !(transform is RectTransform)) UseRectTransform();
			var comp = (Component)Activator.CreateInstance(type, true);
			comp._gameObject = this;
			Engine.FillSerialized(comp, 0);
			_components.Add(comp);
			Engine.Refresh(this, false);
			return comp;
		}

		void UseRectTransform()
		{
			Transform old = transform;
			var rect = new RectTransform { _gameObject = this, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
			rect._parent = old._parent;
			old._parent?._children.Insert(old._parent._children.IndexOf(old), rect);
			old._parent?._children.Remove(old);
			rect._children = old._children;
			rect._children.ForEach(c => c._parent = rect);
			_components[0] = rect;
		}

		public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault(c => Alive(c as Object));
		public T[] GetComponents<T>() => _components.OfType<T>().Where(c => Alive(c as Object)).ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Engine.Subtree(this, includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray();

		/// <summary>
		/// Parents that are inactive are searched here too, while Unity's form without
		/// includeInactive returns only components on active objects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t._gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.AllObjects().Where(go => go.activeInHierarchy && go._tag == tag).ToArray();
		/// <summary>
		/// The name is compared whole, so a "/" path is not followed as it is in Unity.
		/// </summary>
		public static GameObject Find(string name) => Engine.AllObjects().FirstOrDefault(go => go.activeInHierarchy && go.name == name);

		internal void SendMessageToComponents(string methodName, object arg)
		{
			foreach (MonoBehaviour mb in _components.OfType<MonoBehaviour>().ToList())
				if (Alive(mb) && activeInHierarchy) Engine.Send(mb, methodName, arg);
		}
	}

	public class Transform : Component
	{
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal List<Transform> _children = new List<Transform>();

		public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
		public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
		public Vector3 localScale { get => _localScale; set => _localScale = value; }
		public Vector3 lossyScale => _parent != null ? Vector3.Scale(_parent.lossyScale, _localScale) : _localScale;
		public Vector3 position { get => _parent != null ? _parent.TransformPoint(_localPosition) : _localPosition; set => _localPosition = _parent != null ? _parent.InverseTransformPoint(value) : value; }
		public Quaternion rotation { get => _parent != null ? _parent.rotation * _localRotation : _localRotation; set => _localRotation = _parent != null ? Quaternion.Inverse(_parent.rotation) * value : value; }
		public Vector3 eulerAngles => rotation.eulerAngles;
		public Transform parent { get => _parent; set => SetParent(value, true); }
		public Transform GetChild(int index) => _children[index];
		/// <summary>
		/// Only direct children are searched and the name is not split on "/", while Unity treats a
		/// name with "/" as a path down the hierarchy.
		/// </summary>
		public Transform Find(string name) => _children.FirstOrDefault(c => c.name == name);

		public void SetParent(Transform parent) => SetParent(parent, true);

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			_parent?._children.Remove(this);
			_parent = parent;
			parent?._children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				_localScale = parent != null ? Divide(scale, parent.lossyScale) : scale;
			}
			Engine.Refresh(_gameObject, true);
		}

		/// <summary>
		/// On a root transform both sibling moves do nothing here, while Unity reorders the object
		/// among the scene's root objects.
		/// </summary>
		public void SetAsFirstSibling() => MoveSibling(0);
		public void SetAsLastSibling() => MoveSibling(int.MaxValue);
		public int GetSiblingIndex() => _parent != null ? _parent._children.IndexOf(this) : Engine._objects.IndexOf(_gameObject);

		void MoveSibling(int index)
		{
			if (_parent == null) return;
			_parent._children.Remove(this);
			_parent._children.Insert(Math.Min(index, _parent._children.Count), this);
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t._parent) if (t == parent) return true;
			return false;
		}

		public void Rotate(Vector3 axis, float angle) => _localRotation = _localRotation * Quaternion.AngleAxis(angle, axis);
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = _localPosition + _localRotation * Vector3.Scale(_localScale, position);
			return _parent != null ? _parent.TransformPoint(p) : p;
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			if (_parent != null) position = _parent.InverseTransformPoint(position);
			return Divide(Quaternion.Inverse(_localRotation) * (position - _localPosition), _localScale);
		}

		static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
	}

	/// <summary>
	/// Adds nothing to Transform: there are no anchors, size or pivot, unlike Unity's
	/// RectTransform.
	/// </summary>
	public sealed class RectTransform : Transform
	{
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float resumeAt;
		internal int yieldFrame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		internal Action activate;
		internal int framesLeft = 1;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	/// <summary>Stand-in resources: files under the game's Resources folder, copied beside the build.</summary>
	public static class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>
		/// Each call makes a new asset object and reads the file again, where Unity returns the
		/// same loaded asset for the same path.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : (T)Asset(typeof(T), file);
		}

		/// <summary>
		/// Every file in the folder becomes a T, whatever its kind, where Unity returns only the
		/// assets of type T.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(root, path);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(f => (T)Asset(typeof(T), f)).ToArray();
		}

		static Object Asset(Type type, string file)
		{
			var asset = (Object)Activator.CreateInstance(type, true);
			asset.name = Path.GetFileNameWithoutExtension(file);
			if (asset is TextAsset text) text.text = File.ReadAllText(file);
			return asset;
		}

		/// <summary>
		/// Reports completion at once; Unity finishes this work over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		static float _timeScale = 1f;
		/// <summary>
		/// A negative value becomes zero here, with no upper bound; Unity rejects values outside 0
		/// to 100 with an error.
		/// </summary>
		public static float timeScale { get => _timeScale; set => _timeScale = Math.Max(0f, value); }

		internal static void ResetState()
		{
			time = deltaTime = realtimeSinceStartup = 0f;
			frameCount = 0;
			_timeScale = 1f;
		}
	}

	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		LinuxPlayer = 13,
		PS4 = 25,
		XboxOne = 27,
		WiiU = 30
	}

	public static class Application
	{
		public static bool isPlaying => true;
		public static string persistentDataPath { get => Directory.CreateDirectory(_dataPath).FullName; set => _dataPath = value; }
		static string _dataPath = DefaultDataPath;
		static string DefaultDataPath => Path.Combine(Path.GetTempPath(), "game-data-" + Environment.ProcessId);
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		/// <summary>
		/// In Unity these two are read-only and come from the device; here they are settable,
		/// defaulting to Linux and English.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static bool quitRequested { get; private set; }

		public static void Quit() => quitRequested = true;

		internal static void ResetState()
		{
			if (Directory.Exists(DefaultDataPath)) Directory.Delete(DefaultDataPath, true);
			_dataPath = DefaultDataPath;
			quitRequested = false;
			platform = RuntimePlatform.LinuxPlayer;
			systemLanguage = SystemLanguage.English;
		}
	}

	public static class Debug
	{
		/// <summary>Stand-in: what scripts logged as errors, and the exceptions they threw, in order.</summary>
		public static List<string> errors = new List<string>();

		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogError(object message) => LogError(message, null);

		public static void LogError(object message, Object context)
		{
			errors.Add(message?.ToString());
			Console.Error.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception) => LogError(exception.ToString());
		internal static void ResetState() => errors.Clear();
	}

	/// <summary>Stand-in input: the host presses and releases keys and mouse buttons between frames.</summary>
	public static class Input
	{
		static HashSet<KeyCode> _held = new HashSet<KeyCode>(), _previous = new HashSet<KeyCode>();

		public static void SetKey(KeyCode key, bool down) { if (down) _held.Add(key); else _held.Remove(key); }
		public static void SetMouseButton(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);
		public static bool GetKey(KeyCode key) => _held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => _held.Contains(key) && !_previous.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !_held.Contains(key) && _previous.Contains(key);
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
		public static bool anyKeyDown => _held.Any(k => !_previous.Contains(k));
		internal static void EndFrame() => _previous = new HashSet<KeyCode>(_held);

		internal static void ResetState()
		{
			_held.Clear();
			_previous.Clear();
		}
	}

	public sealed class SerializeField : Attribute
	{
	}

	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type requiredComponent;
		public RequireComponent(Type requiredComponent) { this.requiredComponent = requiredComponent; }
	}

	public sealed class ExecuteInEditMode : Attribute
	{
	}

	public sealed class DisallowMultipleComponent : Attribute
	{
	}

	/// <summary>
	/// Stand-in only: the host's side of the engine. Step runs one frame; Reset empties the world for the next test.
	/// </summary>
	public static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due, rate;
		}

		internal static List<GameObject> _objects = new List<GameObject>();
		internal static List<Object> _toDestroy = new List<Object>();
		internal static List<Invocation> _invokes = new List<Invocation>();
		internal static List<Coroutine> _coroutines = new List<Coroutine>();
		internal static List<AsyncOperation> _loads = new List<AsyncOperation>();
		static Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
		static int _building;

		internal static IEnumerable<GameObject> AllObjects() => _objects.Where(go => !go._destroyed).ToList();

		internal static IEnumerable<GameObject> Subtree(GameObject go, bool includeInactive)
		{
			yield return go;
			foreach (Transform child in go.transform._children.ToList())
				if (includeInactive || child._gameObject.activeSelf)
					foreach (GameObject g in Subtree(child._gameObject, includeInactive)) yield return g;
		}

		/// <summary>Runs a scene builder: objects made inside get their Awake and OnEnable once it returns, as a loaded scene.</summary>
		public static void Build(Action builder)
		{
			_building++;
			try { builder(); }
			finally { _building--; }
			if (_building == 0) foreach (GameObject go in AllObjects().Where(g => g.transform.parent == null)) Refresh(go, true);
		}

		/// <summary>Advances the game by one frame of the given length (unscaled seconds).</summary>
		public static void Step(float seconds = 1f / 60f)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += seconds;
			Time.frameCount++;
			StartPending();
			// FixedUpdate runs once per step, with the scaled frame time, and not at all while
			// timeScale is zero, where Unity runs it on a fixed timestep zero or more times per
			// frame.
			if (Time.deltaTime > 0f)
			{
				Broadcast("FixedUpdate");
				Physics2D.Simulate(Time.deltaTime);
			}
			foreach (Invocation inv in _invokes.Where(i => i.due <= Time.time).ToList())
			{
				if (!_invokes.Contains(inv)) continue;
				if (inv.rate > 0f) inv.due += inv.rate; else _invokes.Remove(inv);
				if (Object.Alive(inv.target)) Send(inv.target, inv.method, null);
			}
			StartPending();
			Broadcast("Update");
			foreach (Coroutine co in _coroutines.Where(c => c.waitFor == null && c.resumeAt <= Time.time && c.yieldFrame < Time.frameCount).ToList()) Resume(co);
			Broadcast("LateUpdate");
			foreach (Coroutine co in _coroutines.Where(c => c.waitFor is WaitForEndOfFrame).ToList()) Resume(co);
			foreach (Coroutine co in _coroutines.Where(c => c.waitFor is AsyncOperation op && op.isDone || c.waitFor is Coroutine other && other.done).ToList()) Resume(co);
			foreach (Object obj in _toDestroy.ToList()) DestroyNow(obj);
			_toDestroy.Clear();
			foreach (AsyncOperation op in _loads.ToList())
			{
				if (--op.framesLeft > 0) continue;
				op.progress = 0.9f;
				if (!op.allowSceneActivation) continue;
				_loads.Remove(op);
				op.activate();
				op.progress = 1f;
				op.isDone = true;
			}
			if (Application.quitRequested) Quit();
			Input.EndFrame();
		}

		/// <summary>Steps frames of the given length until the given game time has passed.</summary>
		public static void Run(float seconds, float frame = 1f / 60f)
		{
			for (float t = 0; t < seconds - 1e-5f; t += frame) Step(frame);
		}

		/// <summary>Ends the application: OnApplicationQuit, then every object is destroyed.</summary>
		public static void Quit()
		{
			Broadcast("OnApplicationQuit");
			foreach (GameObject go in AllObjects().Where(g => g.transform.parent == null)) DestroyNow(go);
		}

		/// <summary>Empties the world and every stand-in's state (time, input, physics, screen, plug-ins).</summary>
		public static void Reset()
		{
			foreach (GameObject go in _objects) { go._destroyed = true; go._components.ForEach(c => c._destroyed = true); }
			_objects.Clear();
			_toDestroy.Clear();
			_invokes.Clear();
			_coroutines.Clear();
			_loads.Clear();
			_building = 0;
			foreach (Type t in typeof(Engine).Assembly.GetTypes())
				t.GetMethod("ResetState", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null)?.Invoke(null, null);
		}

		internal static void Broadcast(string message)
		{
			foreach (GameObject go in AllObjects())
				foreach (MonoBehaviour mb in go._components.OfType<MonoBehaviour>().ToList())
					if (Object.Alive(mb) && (message == "OnApplicationQuit" || mb._started && mb.isActiveAndEnabled))
						Send(mb, message, null);
		}

		static void StartPending()
		{
			foreach (GameObject go in AllObjects())
				foreach (MonoBehaviour mb in go._components.OfType<MonoBehaviour>().ToList())
					if (!mb._started && mb._awoken && Object.Alive(mb) && mb.isActiveAndEnabled)
					{
						mb._started = true;
						Send(mb, "Start", null);
					}
		}

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			if (_methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && !m.IsGenericMethod && m.GetParameters().Length <= args);
			return _methods[(type, name)] = found;
		}

		/// <summary>Calls a message method by name, as the engine does: a script's exception is logged, not thrown.</summary>
		internal static void Send(MonoBehaviour target, string message, object arg)
		{
			MethodInfo m = FindMethod(target.GetType(), message, arg == null ? 0 : 1);
			if (m == null) return;
			try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		/// <summary>Brings the components of an object and its children in step with their active and enabled state.</summary>
		internal static void Refresh(GameObject root, bool subtree)
		{
			if (_building > 0 || root._destroyed) return;
			foreach (GameObject go in subtree ? Subtree(root, true) : new[] { root })
				foreach (Component c in go._components.ToList())
				{
					if (!go.activeInHierarchy && !c._onEnabled) continue;
					if (!(c is MonoBehaviour mb)) { c._awoken = true; c._onEnabled = go.activeInHierarchy; continue; }
					if (!mb._awoken && go.activeInHierarchy && Object.Alive(mb))
					{
						mb._awoken = true;
						Send(mb, "Awake", null);
					}
					bool enable = mb._awoken && mb.isActiveAndEnabled && Object.Alive(mb);
					if (enable == mb._onEnabled) continue;
					mb._onEnabled = enable;
					if (!go.activeInHierarchy) _coroutines.RemoveAll(co => co.owner == (object)mb);
					Send(mb, enable ? "OnEnable" : "OnDisable", null);
				}
		}

		/// <summary>
		/// A Transform given here reaches the last branch and is only marked destroyed, staying in
		/// its object's component list; Unity refuses to destroy a Transform and logs an error.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform._children.ToList()) DestroyNow(child._gameObject);
				foreach (Component c in go._components.ToList()) DestroyNow(c);
				go._destroyed = true;
				go.transform._parent?._children.Remove(go.transform);
				_objects.Remove(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb)
				{
					if (mb._onEnabled) { mb._onEnabled = false; Send(mb, "OnDisable", null); }
					if (mb._awoken) Send(mb, "OnDestroy", null);
					_invokes.RemoveAll(i => i.target == (object)mb);
					_coroutines.RemoveAll(co => co.owner == (object)mb);
				}
				c._destroyed = true;
				c._gameObject._components.Remove(c);
			}
			else obj._destroyed = true;
		}

		/// <summary>Runs a coroutine until its next yield, and records what it waits for.</summary>
		internal static void Resume(Coroutine co)
		{
			co.waitFor = null;
			while (co.stack.Count > 0)
			{
				if (!Object.Alive(co.owner) || !co.owner.gameObject.activeInHierarchy) break;
				IEnumerator it = co.stack.Peek();
				bool more;
				try { more = it.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); break; }
				if (!more) { co.stack.Pop(); continue; }
				object y = it.Current;
				co.yieldFrame = Time.frameCount;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is WaitForSeconds wait) co.resumeAt = Time.time + wait.seconds;
				else co.waitFor = y is WaitForEndOfFrame || y is AsyncOperation || y is Coroutine ? y : null;
				return;
			}
			co.done = true;
			_coroutines.Remove(co);
		}

		internal static AsyncOperation LoadScene(string sceneName, bool single)
		{
			if (!SceneManagement.SceneManager._scenes.TryGetValue(sceneName, out Action builder))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
				return null;
			}
			var op = new AsyncOperation();
			op.activate = () =>
			{
				if (single) foreach (GameObject go in AllObjects().Where(g => g.transform.parent == null && !g._dontDestroy)) DestroyNow(go);
				Build(builder);
			};
			_loads.Add(op);
			return op;
		}

		internal static Object Clone(Object original)
		{
			var map = new Dictionary<object, object>();
			if (original is Component comp) return (Object)map.GetValueOrDefault(comp, null) ?? (Object)CloneTree(comp._gameObject, map).GetValueOrDefault(comp);
			if (!(original is GameObject source))
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, map, true);
				copy.name = original.name;
				return copy;
			}
			CloneTree(source, map);
			return (GameObject)map[source];
		}

		static Dictionary<object, object> CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject root = CopyObject(source, null, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = source.transform.position;
			root.transform.localRotation = source.transform.rotation;
			foreach (var pair in map.ToList())
				if (pair.Key is Component c) CopyFields(c, pair.Value, map, false);
			foreach (var pair in map.ToList())
				if (pair.Key is GameObject g) ((GameObject)pair.Value)._active = g.activeSelf;
			Refresh(root, true);
			return map;
		}

		static GameObject CopyObject(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(true) { name = source.name, tag = source.tag, layer = source.layer, _active = false };
			map[source] = go;
			_objects.Add(go);
			foreach (Component c in source._components)
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy._gameObject = go;
				go._components.Add(copy);
				map[c] = copy;
			}
			go.transform._parent = parent;
			parent?._children.Add(go.transform);
			foreach (Transform child in source.transform._children) CopyObject(child._gameObject, go.transform, map);
			return go;
		}

		/// <summary>
		/// The engine's serializer never leaves a script's serialized string, array, list or serializable
		/// class empty: they start as "", an empty array or list, or a new instance.
		/// </summary>
		internal static void FillSerialized(object target, int depth)
		{
			// Serializable classes nested more than seven levels below the script stay null here;
			// Unity's serializer allows ten levels.
			for (Type t = target.GetType(); depth < 7 && t != null && !IsEngineType(t) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					if (f.GetValue(target) != null || f.IsNotSerialized || f.IsInitOnly || !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (ft == typeof(string)) f.SetValue(target, "");
					else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
					else if (ft.IsClass && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft))
					{
						object nested = Activator.CreateInstance(ft, true);
						FillSerialized(nested, depth + 1);
						f.SetValue(target, nested);
					}
				}
		}

		static bool IsEngineType(Type t) => t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace == "Rewired" || t.Namespace == "SmartLocalization") || t.Name.StartsWith("tk2d");

		/// <summary>Copies the serialized fields, pointing references to objects inside the clone at their copies.</summary>
		static void CopyFields(object from, object to, Dictionary<object, object> map, bool all)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!all && !IsEngineType(t) && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out object copy) ? copy : o;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType) return value;
			if (value is Array a)
			{
				Array arr = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
				return arr;
			}
			if (value is IList list && t.IsGenericType)
			{
				var copyList = (IList)Activator.CreateInstance(t);
				foreach (object item in list) copyList.Add(CopyValue(item, map));
				return copyList;
			}
			// An instance of a class that is not serializable is shared with the original here; in
			// Unity the clone's field keeps its own initial value.
			if (!t.IsSerializable) return value;
			object nested = Activator.CreateInstance(t, true);
			// Nested serializable objects get all their instance fields copied, private ones
			// without SerializeField included, where Unity copies only serialized fields.
			CopyFields(value, nested, map, true);
			return nested;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public static class SceneManager
	{
		internal static Dictionary<string, Action> _scenes = new Dictionary<string, Action>();

		/// <summary>Stand-in only: scenes are builders registered by name (scene files are not written).</summary>
		public static void Register(string sceneName, Action builder) => _scenes[sceneName] = builder;

		public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Engine.LoadScene(sceneName, mode == LoadSceneMode.Single);

		/// <summary>Stand-in only: a scene here is no more than the objects its builder made, which the caller destroys; nothing else is held.</summary>
		public static AsyncOperation UnloadSceneAsync(string sceneName) => new AsyncOperation { isDone = true, progress = 1f };

		internal static void ResetState() => _scenes.Clear();
	}
}
