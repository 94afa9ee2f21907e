// Host-facing part of the engine stand-in (not a Unity API): keeps the scene's objects, steps a
// frame (Start, FixedUpdate, Update, coroutines, OnGUI, destroys, scene load), runs coroutines,
// delivers messages and copies objects for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public Coroutine handle;
			public float resumeTime;
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly HashSet<Component> awoken = new HashSet<Component>();
		static string pendingLevel;

		internal static readonly object NoMethod = new object();

		/// <summary>Builds the named scene; the host sets it. Called at the end of the frame that asked.</summary>
		public static Action<string> SceneLoader;

		/// <summary>Set by Application.Quit; the host's loop ends on it.</summary>
		public static bool QuitRequested;

		/// <summary>The last address Application.OpenURL handed to the device's browser.</summary>
		public static string OpenedURL;

		/// <summary>Assets for Resources.Load that no file holds (prefabs, textures), by path.</summary>
		public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

		/// <summary>Every error logged since the last Reset, an exception in a script's frame call among them.</summary>
		public static readonly List<string> Errors = new List<string>();

		/// <summary>Folder that Resources.Load reads text assets from.</summary>
		public static string ResourcesFolder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>Clears every object, coroutine and pending load, and rewinds time.</summary>
		public static void Reset() {
			objects.Clear();
			routines.Clear();
			pendingDestroys.Clear();
			awoken.Clear();
			Assets.Clear();
			Errors.Clear();
			pendingLevel = null;
			QuitRequested = false;
			OpenedURL = null;
			Time.time = Time.timeSinceLevelLoad = Time.deltaTime = 0f;
		}

		internal static void Register(GameObject g) { objects.Add(g); }

		/// <summary>Takes the object and its children out of the scene, to stand as a prefab that Instantiate copies.</summary>
		public static void MakePrefab(GameObject g) {
			objects.Remove(g);
			foreach (Transform child in g.transform)
				MakePrefab(child.gameObject);
		}

		internal static List<GameObject> Objects() { return objects.FindAll(g => !g.destroyed); }

		internal static void LoadLevel(string name) { pendingLevel = name; }

		/// <summary>Runs one frame of deltaTime seconds.</summary>
		public static void Step(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.smoothDeltaTime = deltaTime;
			Time.time += deltaTime;
			Time.timeSinceLevelLoad += deltaTime;
			StartNew();
			foreach (MonoBehaviour m in LiveBehaviours())
				if (m.started)
					FrameCall(m, "FixedUpdate");
			// As the engine's delayed start: a script made in this frame's Start or FixedUpdate starts before its first Update.
			StartNew();
			foreach (MonoBehaviour m in LiveBehaviours())
				FrameCall(m, "Update");
			StepCoroutines();
			foreach (GameObject g in Objects())
				if (g.active)
					foreach (Component c in g.components.ToArray())
						if (c is Animation a && a.enabled && !a.destroyed)
							a.Advance(deltaTime);
			foreach (MonoBehaviour m in LiveBehaviours())
				FrameCall(m, "OnGUI");
			FinishDestroys();
			Array.Copy(Input.mouseButtons, Input.mouseButtonsBefore, Input.mouseButtons.Length);
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				foreach (GameObject g in Objects())
					if (!g.transform.root.gameObject.keptOnLoad)
						Remove(g);
				routines.RemoveAll(r => r.owner.destroyed);
				Time.timeSinceLevelLoad = 0f;
				if (SceneLoader != null)
					SceneLoader(level);
			}
		}

		static void StartNew() {
			foreach (MonoBehaviour m in LiveBehaviours())
				if (!m.started) {
					m.started = true;
					FrameCall(m, "Start");
				}
		}

		/// <summary>As in the engine, an exception in a script is logged and the frame goes on.</summary>
		static void FrameCall(MonoBehaviour m, string methodName) {
			try {
				if (Invoke(m, methodName, null, false) is IEnumerator routine)
					m.StartCoroutine(routine);
			} catch (Exception e) {
				Debug.LogError(e);
			}
		}

		static List<MonoBehaviour> LiveBehaviours() {
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject g in Objects())
				if (g.active)
					foreach (Component c in g.components)
						if (c is MonoBehaviour m && m.enabled && !m.destroyed)
							live.Add(m);
			return live;
		}

		internal static void Awake(Component c) {
			if (awoken.Add(c))
				Call(c, "Awake");
		}

		internal static void Call(Component c, string methodName) {
			if (c is MonoBehaviour m)
				Invoke(m, methodName, null, false);
		}

		/// <summary>
		/// Calls the named method of any access; a method that takes one parameter gets the value.
		/// Answers NoMethod when there is none. With required, a missing method is an error.
		/// </summary>
		internal static object Invoke(MonoBehaviour target, string methodName, object value, bool required) {
			for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType) {
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (method.Name != methodName || method.GetParameters().Length > 1)
						continue;
					object[] arguments = method.GetParameters().Length == 1 ? new object[] { value } : null;
					try {
						return method.Invoke(target, arguments);
					} catch (TargetInvocationException e) {
						System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					}
				}
			}
			if (required)
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return NoMethod;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			Routine routine = new Routine { owner = owner, body = body, handle = new Coroutine() };
			if (Advance(routine))
				routines.Add(routine);
			return routine.handle;
		}

		/// <summary>Runs the coroutine to its next yield; false once it has ended.</summary>
		static bool Advance(Routine routine) {
			if (!routine.body.MoveNext()) {
				routine.handle.isDone = true;
				return false;
			}
			if (routine.body.Current is WaitForSeconds wait)
				routine.resumeTime = Time.time + wait.seconds;
			return true;
		}

		static bool Waiting(Routine routine) {
			object current = routine.body.Current;
			if (current is WaitForSeconds)
				return Time.time < routine.resumeTime;
			if (current is Coroutine c)
				return !c.isDone;
			if (current is WWW www)
				return !www.isDone;
			if (current is AsyncOperation operation)
				return !operation.isDone;
			return false;
		}

		static void StepCoroutines() {
			foreach (Routine routine in routines.ToArray()) {
				if (!routines.Contains(routine))
					continue;
				if (routine.owner == null || !routine.owner.gameObject.active) {
					routines.Remove(routine);
					routine.handle.isDone = true;
					continue;
				}
				try {
					if (!Waiting(routine) && !Advance(routine))
						routines.Remove(routine);
				} catch (Exception e) {
					Debug.LogError(e);
					routines.Remove(routine);
					routine.handle.isDone = true;
				}
			}
		}

		internal static void Destroy(Object obj, float delay) {
			if (obj != null)
				pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void FinishDestroys() {
			foreach (KeyValuePair<Object, float> entry in pendingDestroys.ToArray()) {
				if (entry.Value > Time.time)
					continue;
				pendingDestroys.Remove(entry);
				if (entry.Key is GameObject g)
					Remove(g);
				else if (entry.Key is Component c && !c.destroyed) {
					RemoveComponent(c);
					c.owner.components.Remove(c);
				} else
					entry.Key.destroyed = true;
			}
		}

		static void Remove(GameObject g) {
			if (g.destroyed)
				return;
			foreach (Transform child in g.transform)
				Remove(child.gameObject);
			foreach (Component c in g.components.ToArray())
				RemoveComponent(c);
			g.destroyed = true;
			if (g.transform.parent != null && !g.transform.parent.destroyed)
				g.transform.parent = null;
			objects.Remove(g);
		}

		static void RemoveComponent(Component c) {
			if (c is Behaviour b && b.enabled && c.owner.active)
				Call(c, "OnDisable");
			Call(c, "OnDestroy");
			c.destroyed = true;
		}

		/// <summary>Instantiate's copy: a GameObject with its children and components, or a plain copy of an asset.</summary>
		internal static Object Copy(Object original) {
			if (original is GameObject g)
				return CopyTree(g);
			if (original is Component c) {
				GameObject copy = CopyTree(c.gameObject);
				return copy.components[c.gameObject.components.IndexOf(c)];
			}
			return (Object)MemberwiseCopy(original);
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static object MemberwiseCopy(object o) { return memberwiseClone.Invoke(o, null); }

		static GameObject CopyTree(GameObject original) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
			List<Component> copies = new List<Component>();
			GameObject root = CopyObject(original, null, map, copies);
			root.name = original.name + "(Clone)";
			foreach (Component c in copies)
				Remap(c, map);
			foreach (Component c in copies)
				if (root.active && c.gameObject.active) {
					Awake(c);
					if (c is Behaviour b && b.enabled)
						Call(c, "OnEnable");
				}
			return root;
		}

		static GameObject CopyObject(GameObject original, Transform parent, Dictionary<Object, Object> map, List<Component> copies) {
			GameObject copy = new GameObject(original.name);
			copy.layer = original.layer;
			copy.tag = original.tag;
			copy.active = original.active;
			map[original] = copy;
			map[original.transform] = copy.transform;
			if (parent != null)
				copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components) {
				if (c is Transform || c.destroyed)
					continue;
				Component cc = (Component)MemberwiseCopy(c);
				if (cc is MonoBehaviour m)
					m.started = false;
				copy.Attach(cc);
				map[c] = cc;
				copies.Add(cc);
			}
			foreach (Transform child in original.transform)
				CopyObject(child.gameObject, copy.transform, map, copies);
			return copy;
		}

		/// <summary>Points the copy's fields that held parts of the original at the matching parts of the copy.</summary>
		static void Remap(Component copy, Dictionary<Object, Object> map) {
			for (Type type = copy.GetType(); type != null && type.Assembly != typeof(Object).Assembly; type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = field.GetValue(copy);
					if (value is Object o && map.TryGetValue(o, out Object mapped))
						field.SetValue(copy, mapped);
					else if (value is Array array) {
						Array copied = (Array)array.Clone();
						for (int i = 0; i < copied.Length; i++)
							if (copied.GetValue(i) is Object element && map.TryGetValue(element, out Object mappedElement))
								copied.SetValue(mappedElement, i);
						field.SetValue(copy, copied);
					} else if (value is IList list && value.GetType().IsGenericType) {
						IList copied = (IList)Activator.CreateInstance(value.GetType());
						foreach (object element in list)
							copied.Add(element is Object e && map.TryGetValue(e, out Object mappedElement) ? mappedElement : element);
						field.SetValue(copy, copied);
					}
				}
			}
		}

		class ReferenceComparer : IEqualityComparer<Object>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal bool isDone;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
