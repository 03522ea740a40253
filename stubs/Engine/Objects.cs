// Stand-in for the engine (not the engine itself): the object model that the scripts of src/ derive
// from and call - objects, components, behaviours and the transform hierarchy. Written from the
// scripts' calls; EngineHost runs it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as the scripts' singletons expect.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { EngineHost.Destroy(obj); }

		public static Object Instantiate(Object original) { return EngineHost.Instantiate(original); }

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = EngineHost.objects.Where(o => !o.destroyed && o.activeInHierarchy)
				.SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();
			Array typed = Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return (Object[])typed;
		}
	}

	public sealed class GameObject : Object
	{
		internal bool activeSelfFlag = true;
		internal readonly List<Component> components = new List<Component>();

		public int layer;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool register)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			if (register)
				EngineHost.objects.Add(this);
		}

		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy
		{
			get { return activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value != activeSelfFlag)
				EngineHost.ChangeHierarchy(this, () => activeSelfFlag = value);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type)
		{
			foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(need.type) == null)
					AddComponent(need.type);
			var component = (Component)Activator.CreateInstance(type, true);
			EngineHost.InitSerializedFields(component);
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy)
				EngineHost.Wake(component);
			return component;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		internal Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public static GameObject Find(string name)
		{
			return EngineHost.objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value, true, options); }

		private void SendMessage(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			if (!EngineHost.Send(this, methodName, value, hasValue) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			// The options argument is ignored here, so nothing is logged when no object receives
			// the message; in Unity, RequireReceiver logs an error in that case.
			foreach (GameObject o in EngineHost.Subtree(this))
				EngineHost.Send(o, methodName, null, false);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		private bool enabledFlag = true;
		internal bool awoken;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (value == enabledFlag)
					return;
				enabledFlag = value;
				if (awoken && !destroyed && gameObject.activeInHierarchy)
					EngineHost.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>
		/// In this stub the call returns nothing, while Unity's StartCoroutine returns a Coroutine
		/// that can be yielded on or stopped.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { EngineHost.StartCoroutine(this, routine); }

		public void Invoke(string methodName, float time) { EngineHost.invokes.Add(new EngineHost.Timer(this, methodName, Time.time + time)); }

		public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(t => t.owner == this && t.method == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	/// <summary>
	/// This stub has only Self, whereas Unity's Space also has World; Translate ignores relativeTo.
	/// </summary>
	public enum Space { Self }

	public class Transform : Component
	{
		private Vector3 localPositionValue;
		private Quaternion localRotationValue = Quaternion.identity;
		private Vector3 localScaleValue = Vector3.one;
		private Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }

		public Vector3 localEulerAngles
		{
			get { return localRotationValue.eulerAngles; }
			set { localRotationValue = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue); }
			set { localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
			set { localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		internal Vector3 lossyScale
		{
			get { return parentValue == null ? localScaleValue : Vector3.Scale(parentValue.lossyScale, localScaleValue); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		// Reparenting keeps the world pose.
		public Transform parent
		{
			get { return parentValue; }
			set
			{
				if (value == parentValue)
					return;
				Vector3 worldPosition = position, worldScale = lossyScale;
				Quaternion worldRotation = rotation;
				EngineHost.ChangeHierarchy(gameObject, () =>
				{
					if (parentValue != null)
						parentValue.children.Remove(this);
					parentValue = value;
					if (value != null)
						value.children.Add(this);
				});
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = parentValue == null ? Vector3.one : parentValue.lossyScale;
				localScaleValue = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
			}
		}

		internal void Attach(Transform newParent)
		{
			parentValue = newParent;
			newParent.children.Add(this);
		}

		internal void Detach()
		{
			if (parentValue != null)
				parentValue.children.Remove(this);
			parentValue = null;
		}

		public Transform GetChild(int index) { return children[index]; }

		internal Vector3 TransformPoint(Vector3 point)
		{
			Vector3 inParent = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, point);
			return parentValue == null ? inParent : parentValue.TransformPoint(inParent);
		}

		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 inParent = parentValue == null ? point : parentValue.InverseTransformPoint(point);
			Vector3 local = Quaternion.Inverse(localRotationValue) * (inParent - localPositionValue);
			return new Vector3(local.x / localScaleValue.x, local.y / localScaleValue.y, local.z / localScaleValue.z);
		}

		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 0f)
				rotation = Quaternion.LookRotation(direction, worldUp);
		}

		public void Translate(float x, float y, float z, Space relativeTo)
		{
			position = position + rotation * new Vector3(x, y, z);
		}
	}
}
