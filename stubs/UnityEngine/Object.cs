// Stand-in for the Unity 4 engine (UnityEngine): the object model - objects, game objects, components,
// behaviours and their messages, the transform hierarchy, coroutine handles and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }

		// A destroyed object compares equal to null and is false as a bool, as in Unity.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position, rotation); }
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.DestroyLater(obj, t); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component).gameObject;
			go.transform.root.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, live, prefab, keep;
		readonly Transform tfm;

		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
		/// the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			tfm = new Transform();
			tfm.go = this;
			components.Add(tfm);
			Engine.Created(this);
		}

		public Transform transform { get { return tfm; } }
		public bool activeInHierarchy { get { return activeSelf && (tfm.parent == null || tfm.parent.gameObject.activeInHierarchy); } }

		// Unity 4's deprecated flag: reads whether the object is active in the scene, writes its own state.
		public bool active
		{
			get { return activeInHierarchy; }
			set { if (activeSelf != value) { activeSelf = value; Engine.Refresh(this); } }
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in tfm.Walk())
				t.gameObject.activeSelf = state;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.go = this;
			components.Add(c);
			Engine.Refresh(this);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					return (T)c;
			return null;
		}

		// Only objects active in the scene are searched, the object itself first.
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		// The object itself included, inactive objects left out, disabled components kept.
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Transform t in tfm.Walk())
				if (t.gameObject.activeInHierarchy)
					foreach (Component c in t.gameObject.components)
						if (c is T && !c.destroyed)
							found.Add((T)c);
			return found.ToArray();
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws. Only
		/// objects active in the scene are matched, in the order Engine.Objects yields them.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.Objects())
				if (go.tag == tag && go.activeInHierarchy)
					return go;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		// Calls the named method, public or not, with no argument or the one given, on every behaviour.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					received |= Engine.Call((MonoBehaviour)c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Engine.Print("[error] SendMessage " + methodName + " has no receiver on " + name);
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }

		// Unity 4's shortcuts to the object's own parts.
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		// The engine's own parts (animation, navigation) advance here once a frame.
		internal virtual void Tick(float dt) { }
		// After Instantiate copied the fields: the engine's own parts take copies of what they must not share.
		internal virtual void AfterClone() { }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { if (isEnabled != value) { isEnabled = value; Engine.Refresh(go); } } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, on;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public sealed class Coroutine
	{
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		Transform p;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return ReferenceEquals(p, null) ? lp : p.TransformPoint(lp); }
			set { lp = ReferenceEquals(p, null) ? value : p.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return ReferenceEquals(p, null) ? lr : p.rotation * lr; }
			set { lr = ReferenceEquals(p, null) ? value : Quaternion.Inverse(p.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return ReferenceEquals(p, null) ? ls : Vector3.Scale(p.lossyScale, ls); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform root { get { return ReferenceEquals(p, null) ? this : p.root; } }
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, while Unity
		/// throws a UnityException for a transform child out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return p; }
			set
			{
				if (ReferenceEquals(p, value))
					return;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				Link(value);
				if (value != null && value.go.prefab)
					Engine.MakePrefab(go);
				position = pos;
				rotation = rot;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				ls = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
				Engine.Refresh(go);
			}
		}

		internal void Link(Transform parent)
		{
			if (!ReferenceEquals(p, null))
				p.children.Remove(this);
			p = parent;
			if (!ReferenceEquals(p, null))
				p.children.Add(this);
		}

		public Vector3 TransformPoint(Vector3 v) { return position + rotation * Vector3.Scale(lossyScale, v); }
		public Vector3 InverseTransformPoint(Vector3 v)
		{
			Vector3 l = Quaternion.Inverse(rotation) * (v - position), s = lossyScale;
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			rotation = Quaternion.Normalize(relativeTo == Space.World ? q * rotation : rotation * q);
		}
		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}
		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		// This transform and every one below it, depth first.
		internal IEnumerable<Transform> Walk()
		{
			yield return this;
			foreach (Transform c in children.ToArray())
				foreach (Transform t in c.Walk())
					yield return t;
		}
	}
}
