// Stand-in for the engine (not the engine itself): the host-side knobs and the frame loop. The
// scripts of src/ never call this class; a host (the tests, the example) builds a scene, sets the
// phone's inputs here and runs frames: Start, Update, coroutines, Invoke timers, LateUpdate, OnGUI,
// end-of-frame coroutines, then the frame's Destroy calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Timer> invokes = new List<Timer>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static readonly List<Object> pendingDestroy = new List<Object>();
		private static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

		// Time: a fixed step a frame, so runs repeat exactly.
		public static float deltaTime = 0.02f;
		public static float time;
		internal static int frameCount;

		// Screen, sensors and the player.
		public static int screenWidth = 1280, screenHeight = 720;
		public static ScreenOrientation screenOrientation = ScreenOrientation.LandscapeLeft;
		public static DeviceOrientation deviceOrientation = DeviceOrientation.LandscapeLeft;
		public static bool supportsGyroscope = true;
		public static Vector3 gravity = new Vector3(0f, -1f, 0f);
		public static Quaternion attitude = Quaternion.identity;
		public static Vector3 userAcceleration;
		/// <summary>The screen's pixels, screenWidth x screenHeight from the bottom row up; null is black.</summary>
		public static Color[] screenPixels;
		public static bool quit;

		// What the phone's services were asked to do, for the host to read.
		public static readonly List<string> javaCalls = new List<string>();
		public static readonly List<string> labels = new List<string>();
		public static string moviePath;

		// Input of the coming frame.
		internal static readonly List<Vector2> touches = new List<Vector2>();
		internal static Vector2 pointer;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly HashSet<string> buttonsUp = new HashSet<string>();
		internal static Vector2? click;

		/// <summary>Fingers on the screen from now on (screen pixels, origin bottom left); none lifts them.</summary>
		public static void Touch(params Vector2[] points)
		{
			touches.Clear();
			touches.AddRange(points);
			if (points.Length > 0)
				pointer = points[0];
		}

		public static void PressKey(KeyCode key) { keysDown.Add(key); }

		public static void ReleaseButton(string buttonName) { buttonsUp.Add(buttonName); }

		/// <summary>A click for the next frame's GUI, in GUI coordinates (origin top left).</summary>
		public static void Click(float x, float y) { click = new Vector2(x, y); }

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
				Frame();
		}

		public static void Frame()
		{
			frameCount++;
			time += deltaTime;
			foreach (MonoBehaviour b in Running())
				if (!b.started && Runs(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			ForEachStarted("Update");
			Step(false);
			foreach (Timer t in invokes.Where(t => t.due <= time).ToList())
			{
				invokes.Remove(t);
				if (!t.owner.destroyed)
					Call(t.owner, t.method);
			}
			ForEachStarted("LateUpdate");
			labels.Clear();
			ForEachStarted("OnGUI");
			click = null;
			Step(true);
			foreach (Object o in pendingDestroy.ToList())
				DestroyNow(o);
			pendingDestroy.Clear();
			keysDown.Clear();
			buttonsUp.Clear();
		}

		private static IEnumerable<MonoBehaviour> Running()
		{
			return objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		private static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		private static void ForEachStarted(string method)
		{
			foreach (MonoBehaviour b in Running())
				if (b.started && Runs(b))
					Call(b, method);
		}

		/// <summary>Destroys the running scene at once, as loading another level does.</summary>
		internal static void LoadLevel(string name)
		{
			foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToList())
				DestroyNow(o);
			objects.Clear();
			routines.Clear();
			invokes.Clear();
			pendingDestroy.Clear();
			touches.Clear();
			keysDown.Clear();
			buttonsUp.Clear();
			click = null;
			Application.loadedLevelName = name;
		}

		// ---- Messages ----

		private static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found))
				return found;
			var list = new List<MethodInfo>();
			var seen = new HashSet<MethodInfo>();
			for (Type t = type; t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && m.GetParameters().Length <= 1 && seen.Add(m.GetBaseDefinition()))
						list.Add(m);
			return methodCache[key] = list.ToArray();
		}

		/// <summary>Calls the most derived method of that name that takes no argument, or the value given.</summary>
		internal static bool Call(Component target, string name, object value = null, bool hasValue = false)
		{
			foreach (MethodInfo m in Methods(target.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && !(hasValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))))
					continue;
				try
				{
					m.Invoke(target, ps.Length == 1 ? new[] { value } : null);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
				return true;
			}
			return false;
		}

		internal static bool Send(GameObject target, string name, object value, bool hasValue)
		{
			bool received = false;
			foreach (Component c in target.components.ToList())
				if (!c.destroyed)
					received |= Call(c, name, value, hasValue);
			return received;
		}

		// ---- Lifecycle ----

		internal static void Wake(Component c)
		{
			var b = c as Behaviour;
			if (b == null || b.destroyed)
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && !b.destroyed)
				Call(b, "OnEnable");
		}

		internal static IEnumerable<GameObject> Subtree(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.children.ToList())
				foreach (GameObject o in Subtree(child.gameObject))
					yield return o;
		}

		/// <summary>Runs a change of activity or parent, then wakes, enables or disables what it turned on or off.</summary>
		internal static void ChangeHierarchy(GameObject root, Action change)
		{
			List<GameObject> tree = Subtree(root).ToList();
			bool[] before = tree.Select(o => o.activeInHierarchy).ToArray();
			change();
			for (int i = 0; i < tree.Count; i++)
			{
				if (tree[i].activeInHierarchy == before[i] || tree[i].destroyed)
					continue;
				foreach (Behaviour b in tree[i].components.OfType<Behaviour>().ToList())
				{
					if (before[i])
					{
						if (b.enabled && b.awoken)
							Call(b, "OnDisable");
					}
					else
						Wake(b);
				}
			}
		}

		/// <summary>Gives a new component's serialized strings and arrays the empty values the engine gives them.</summary>
		internal static void InitSerializedFields(Component c)
		{
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) || f.GetValue(c) != null)
					continue;
				if (f.FieldType == typeof(string))
					f.SetValue(c, "");
				else if (f.FieldType.IsArray)
					f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			}
		}

		/// <summary>The instance fields a component declares below the engine's base classes.</summary>
		private static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					yield return f;
		}

		internal static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !pendingDestroy.Contains(obj))
				pendingDestroy.Add(obj);
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (!(obj is GameObject || obj is Component))
			{
				obj.destroyed = true;
				return;
			}
			var go = obj as GameObject ?? ((Component)obj).gameObject;
			List<Component> doomed = obj is GameObject
				? Subtree(go).SelectMany(o => o.components).ToList()
				: new List<Component> { (Component)obj };
			foreach (Behaviour b in doomed.OfType<Behaviour>())
				if (b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
					Call(b, "OnDisable");
			foreach (Behaviour b in doomed.OfType<Behaviour>())
				if (b.awoken && !b.destroyed)
					Call(b, "OnDestroy");
			foreach (Component c in doomed)
				c.destroyed = true;
			routines.RemoveAll(r => r.owner.destroyed);
			invokes.RemoveAll(t => t.owner.destroyed);
			if (obj is GameObject)
			{
				foreach (GameObject o in Subtree(go).ToList())
				{
					o.destroyed = true;
					objects.Remove(o);
				}
				go.transform.Detach();
			}
			else
				go.components.Remove((Component)obj);
		}

		/// <summary>Copies an object, its children and components; references into the original point at the copy.</summary>
		internal static Object Instantiate(Object original)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.activeSelfFlag = true;
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
			{
				foreach (FieldInfo f in Fields(pair.Key.GetType()))
				{
					object value = f.GetValue(pair.Key);
					var array = value as Object[];
					if (array != null)
					{
						var mapped = (Object[])array.Clone();
						for (int i = 0; i < mapped.Length; i++)
							if (!ReferenceEquals(mapped[i], null) && map.ContainsKey(mapped[i]))
								mapped[i] = map[mapped[i]];
						value = mapped;
					}
					else if (value is Object && map.ContainsKey((Object)value))
						value = map[(Object)value];
					f.SetValue(pair.Value, value);
				}
				if (pair.Key is Behaviour)
					((Behaviour)pair.Value).enabled = ((Behaviour)pair.Key).enabled;
			}
			List<GameObject> tree = Subtree(copy).ToList();
			objects.AddRange(tree);
			foreach (GameObject o in tree.Where(o => o.activeInHierarchy))
				foreach (Component c in o.components.ToList())
					Wake(c);
			return original is GameObject ? copy : map[original];
		}

		private static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, false) { layer = source.layer, tag = source.tag, activeSelfFlag = source.activeSelfFlag };
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null)
				copy.transform.Attach(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				var component = (Component)Activator.CreateInstance(c.GetType(), true);
				component.gameObject = copy;
				copy.components.Add(component);
				map[c] = component;
			}
			foreach (Transform child in source.transform.children)
				Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		// ---- Coroutines and timers ----

		internal sealed class Timer
		{
			public readonly MonoBehaviour owner;
			public readonly string method;
			public readonly float due;

			public Timer(MonoBehaviour owner, string method, float due)
			{
				this.owner = owner;
				this.method = method;
				this.due = due;
			}
		}

		private sealed class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public bool endOfFrame;
			public int frame;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var routine = new Routine { owner = owner, body = body };
			if (Advance(routine))
				routines.Add(routine);
		}

		private static bool Advance(Routine routine)
		{
			if (!routine.body.MoveNext())
				return false;
			routine.endOfFrame = routine.body.Current is WaitForEndOfFrame;
			routine.frame = frameCount;
			return true;
		}

		/// <summary>Resumes the coroutines waiting for the next frame, or for the end of this one; they end with their object.</summary>
		private static void Step(bool endOfFrame)
		{
			foreach (Routine r in routines.ToList())
			{
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
					routines.Remove(r);
				else if (r.endOfFrame == endOfFrame && (endOfFrame || r.frame < frameCount) && !Advance(r))
					routines.Remove(r);
			}
		}
	}

	public sealed class WaitForEndOfFrame { }
}
