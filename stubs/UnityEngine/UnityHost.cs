// Stand-in for the Unity player itself: the scene, the frame loop (Start, FixedUpdate, triggers,
// Update, coroutines, animator, LateUpdate, OnGUI, destruction), Instantiate and the player's input.
// Tests and the example call it as Unity would: make prefabs, run frames, feed input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class UnityHost
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		static HashSet<Tuple<Collider, Collider>> overlaps = new HashSet<Tuple<Collider, Collider>>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static readonly Dictionary<Type, List<FieldInfo>> serialized = new Dictionary<Type, List<FieldInfo>>();
		internal static readonly List<string> gui = new List<string>();
		internal static readonly List<string> guiClicks = new List<string>();

		/// <summary>Seconds of each frame; the fixed step is the same.</summary>
		public static float DeltaTime = 1f / 30f;
		/// <summary>Whether the pointer is over the UI (EventSystem answers it).</summary>
		public static bool PointerOverUI;
		/// <summary>Whether the tracker runs (QCARRuntimeUtilities answers it).</summary>
		public static bool TrackerRunning;
		/// <summary>Every line that the scripts logged, and the errors among them.</summary>
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		/// <summary>The labels and buttons that OnGUI drew in the last frame.</summary>
		public static IList<string> Gui { get { return gui.AsReadOnly(); } }

		/// <summary>Empties the scene and starts time, input and preferences anew.</summary>
		public static void Reset(int seed = 0)
		{
			Clear();
			Random.seed = seed;
		}

		static void Clear()
		{
			foreach (var go in scene.ToArray()) MarkDestroyed(go);
			scene.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			overlaps.Clear();
			gui.Clear();
			guiClicks.Clear();
			Log.Clear();
			Errors.Clear();
			PlayerPrefs.ints.Clear();
			Input.touches.Clear();
			Input.keysDown.Clear();
			Input.mouseHeld = Input.mouseDown = false;
			Input.deviceOrientation = DeviceOrientation.Unknown;
			PointerOverUI = TrackerRunning = false;
			Time.now = Time.levelStart = 0;
			Time.frameCount = 0;
		}

		/// <summary>A prefab: kept out of the scene, it gets no messages and no Find sees it.</summary>
		public static GameObject Prefab(string name, GameObject parent = null)
		{
			var go = new GameObject(name, true, typeof(Transform));
			if (parent != null) go.transform.SetParentRaw(parent.transform);
			return go;
		}

		public static void Run(float seconds)
		{
			double end = Time.now + seconds - 1e-6;
			while (Time.now < end) Frame();
		}

		public static void Frame()
		{
			Time.deltaTime = DeltaTime;
			Time.now += DeltaTime;
			Time.frameCount++;
			foreach (var mb in Behaviours())
				if (!mb.started && mb.awoken && Live(mb))
				{
					mb.started = true;
					Call(mb, "Start", null, false);
				}
			// Unlike Unity, which may run FixedUpdate zero or several times a frame at its own
			// fixed step, the stub runs it exactly once per frame with the frame's DeltaTime.
			Phase("FixedUpdate");
			Triggers();
			Phase("Update");
			foreach (var agent in Active<NavMeshAgent>(a => a.enabled)) agent.Step(DeltaTime);
			foreach (var co in coroutines.ToArray())
				if (!co.done && co.steppedFrame != Time.frameCount && co.resumeAt <= Time.now + 1e-6) Step(co);
			coroutines.RemoveAll(c => c.done);
			foreach (var animator in Active<Animator>(a => a.enabled)) animator.Step();
			Phase("LateUpdate");
			gui.Clear();
			// Unity calls OnGUI once per GUI event, so several times a frame; the stub calls it
			// once, after clearing the list of drawn labels and buttons.
			Phase("OnGUI");
			DestroyDue();
			Input.mouseDown = false;
			Input.keysDown.Clear();
			Input.touches.Clear();
		}

		// ---- input ----

		public static void Mouse(Vector3 screenPosition, bool held)
		{
			Input.mousePosition = screenPosition;
			Input.mouseDown = held && !Input.mouseHeld;
			Input.mouseHeld = held;
		}

		public static void Touches(params Touch[] touches)
		{
			Input.touches.Clear();
			Input.touches.AddRange(touches);
		}

		public static void Key(KeyCode key) { Input.keysDown.Add(key); }

		public static DeviceOrientation Orientation { set { Input.deviceOrientation = value; } }

		/// <summary>Clicks a UI button: it acts only when interactable and active.</summary>
		public static void Click(Button button)
		{
			if (button.interactable && button.enabled && button.gameObject.activeInHierarchy) button.onClick.Invoke();
		}

		/// <summary>Queues a click on the next IMGUI button whose caption starts with the text.</summary>
		public static void ClickGui(string captionStart) { guiClicks.Add(captionStart); }

		public static void SetStatus(TrackableBehaviour trackable, TrackableBehaviour.Status status) { trackable.ChangeStatus(status); }

		// ---- the scene ----

		internal static void Register(GameObject go) { scene.Add(go); }

		internal static List<GameObject> SceneObjects() { return scene; }

		static bool Live(Behaviour b)
		{
			return b && b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy;
		}

		static List<MonoBehaviour> Behaviours()
		{
			var all = new List<MonoBehaviour>();
			foreach (var go in scene)
				foreach (var c in go.components)
					if (c is MonoBehaviour) all.Add((MonoBehaviour)c);
			return all;
		}

		/// <summary>The components of type T on active scene objects that the filter keeps.</summary>
		internal static List<T> Active<T>(Func<T, bool> keep) where T : Component
		{
			var all = new List<T>();
			foreach (var go in scene)
				if (go.activeInHierarchy)
					foreach (var c in go.components)
						if (c is T && keep((T)c)) all.Add((T)c);
			return all;
		}

		static void Phase(string message)
		{
			foreach (var mb in Behaviours())
				if (mb.started && Live(mb)) Call(mb, message, null, false);
		}

		internal static void Awaken(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null, false);
			}
			if (mb.enabled && mb) Call(mb, "OnEnable", null, false);
		}

		internal static void Activate(GameObject go)
		{
			foreach (var c in go.components.ToArray()) Awaken(c);
			foreach (var child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && ((MonoBehaviour)c).enabled) Call(c, "OnDisable", null, false);
			foreach (var child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			var mb = b as MonoBehaviour;
			if (mb != null && mb.awoken && mb.gameObject.inScene && mb.gameObject.activeInHierarchy)
				Call(mb, mb.enabled ? "OnEnable" : "OnDisable", null, false);
		}

		// ---- messages ----

		static MethodInfo Find(Type type, string name)
		{
			var key = Tuple.Create(type, name);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				foreach (var m in t.GetMethods(Members))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract) { found = m; break; }
			methods[key] = found;
			return found;
		}

		/// <summary>Calls the message on the component; false when it has no such method.</summary>
		internal static bool Call(Component c, string name, object value, bool hasValue)
		{
			var m = Find(c.GetType(), name);
			if (m == null) return false;
			var parameters = m.GetParameters();
			object[] args = null;
			if (parameters.Length == 1)
			{
				Type p = parameters[0].ParameterType;
				if (hasValue && !p.IsInstanceOfType(value)) return false;
				args = new[] { hasValue ? value : (p.IsValueType ? Activator.CreateInstance(p) : null) };
			}
			try
			{
				var result = m.Invoke(c, args);
				if (result is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Exception(e.InnerException);
			}
			return true;
		}

		internal static void Exception(Exception e) { Write("Error: ", e); }

		internal static void Write(string prefix, object message)
		{
			string line = prefix + message;
			Console.WriteLine(line);
			Log.Add(line);
			if (prefix.StartsWith("Error")) Errors.Add(line);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine(owner, routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (var co in coroutines) if (ReferenceEquals(co.owner, owner)) co.done = true;
		}

		static void Step(Coroutine co)
		{
			co.steppedFrame = Time.frameCount;
			if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception e)
			{
				co.done = true;
				Exception(e);
				return;
			}
			// Only WaitForSeconds delays a coroutine here; any other yielded value, including a
			// Coroutine that Unity would wait on until it finishes, resumes on the next frame.
			var wait = co.routine.Current as WaitForSeconds;
			co.resumeAt = wait != null ? Time.now + wait.seconds : 0;
		}

		// ---- triggers ----

		internal static List<SphereCollider> ActiveColliders() { return Active<SphereCollider>(c => c.enabled); }

		/// <summary>Sends OnTriggerEnter / OnTriggerExit when two colliders, one a trigger, start or stop overlapping.</summary>
		static void Triggers()
		{
			// Unity sends trigger messages only when one of the two colliders has a Rigidbody,
			// tests the real shapes and also sends OnTriggerStay; here only enabled sphere
			// colliders are checked, by centre distance against the sum of the radii, with no
			// Rigidbody needed and no OnTriggerStay.
			var colliders = ActiveColliders();
			var now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					SphereCollider a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
					if (Vector3.Distance(a.worldCenter, b.worldCenter) < a.worldRadius + b.worldRadius)
						now.Add(Tuple.Create<Collider, Collider>(a, b));
				}
			var live = new HashSet<Collider>(colliders);
			foreach (var pair in now)
				if (!overlaps.Contains(pair) && !overlaps.Contains(Tuple.Create(pair.Item2, pair.Item1)))
					Touch(pair, "OnTriggerEnter");
			foreach (var pair in overlaps)
				if (!now.Contains(pair) && !now.Contains(Tuple.Create(pair.Item2, pair.Item1)) && live.Contains(pair.Item1) && live.Contains(pair.Item2))
					Touch(pair, "OnTriggerExit");
			overlaps = now;
		}

		static void Touch(Tuple<Collider, Collider> pair, string message)
		{
			Send(pair.Item1, message, pair.Item2);
			Send(pair.Item2, message, pair.Item1);
		}

		static void Send(Collider to, string message, Collider other)
		{
			if (!to || !other) return;
			foreach (var c in to.gameObject.components.ToArray())
				if (c is MonoBehaviour && Live((MonoBehaviour)c)) Call(c, message, other, true);
		}

		// ---- Instantiate and Destroy ----

		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(source, null, map);
			foreach (var pair in map)
			{
				var from = pair.Key as Component;
				if (from == null) continue;
				// Reference fields that are neither Objects nor arrays, such as lists, are
				// assigned as they are, so the copy shares them with the original, while Unity's
				// Instantiate serializes and copies them.
				foreach (var f in SerializedFields(from.GetType()))
					f.SetValue(pair.Value, Remap(f.GetValue(from), map));
			}
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = position.HasValue ? rotation : source.transform.rotation;
			if (copy.activeSelf) Activate(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, GameObject parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, false, source.transform.GetType());
			go.tag = source.tag;
			if (!source.activeSelf) go.SetActive(false);
			if (parent != null) go.transform.SetParentRaw(parent.transform);
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (var c in source.components)
			{
				if (c is Transform) continue;
				var made = (Component)Activator.CreateInstance(c.GetType(), true);
				made.gameObject = go;
				go.components.Add(made);
				map[c] = made;
			}
			foreach (var child in source.transform.children) CopyTree(child.gameObject, go, map);
			return go;
		}

		/// <summary>The fields that Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
		static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> fields;
			if (serialized.TryGetValue(type, out fields)) return fields;
			fields = new List<FieldInfo>();
			for (var t = type; t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(Members))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						fields.Add(f);
			serialized[type] = fields;
			return fields;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object mapped;
			if (value is Object) return map.TryGetValue((Object)value, out mapped) ? mapped : value;
			var array = value as Array;
			if (array == null) return value;
			var copy = (Array)array.Clone();
			for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
			return copy;
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (obj) pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
		}

		static void DestroyDue()
		{
			var due = pendingDestroy.FindAll(p => p.Value <= Time.now + 1e-6);
			pendingDestroy.RemoveAll(p => p.Value <= Time.now + 1e-6);
			foreach (var p in due)
			{
				var go = p.Key as GameObject;
				var c = p.Key as Component;
				if (go != null)
				{
					go.transform.SetParentRaw(null);
					MarkDestroyed(go);
				}
				else if (c != null && !(c is Transform))
				{
					c.gameObject.components.Remove(c);
					c.destroyed = true;
				}
				else p.Key.destroyed = true;
			}
		}

		/// <summary>
		/// Unlike Unity, which sends OnDisable and OnDestroy to the behaviours it destroys, this
		/// only flags the object, its components and its children as destroyed and drops the object
		/// from the scene.
		/// </summary>
		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			scene.Remove(go);
			foreach (var c in go.components) c.destroyed = true;
			foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
		}
	}
}
