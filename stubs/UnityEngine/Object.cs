// Stand-in for the UnityEngine engine (objects, hierarchy, components): a plain stand-in that runs the game's scripts, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal Object CloneRaw() { return (Object)MemberwiseClone(); }

		public static void Destroy(Object o) { Engine.Destroy(o, 0); }
		public static void Destroy(Object o, float t) { Engine.Destroy(o, t); }
		public static void DestroyObject(Object o) { Engine.Destroy(o, 0); }
		public static void DontDestroyOnLoad(Object o) { Engine.Root(o).keep = true; }
		public static Object Instantiate(Object original) { return Engine.Clone(original, null); }
		/// <summary>
		/// The rotation argument is ignored, where Unity gives the copy that rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, prefab, keep;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		internal GameObject() { }

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
		/// <summary>
		/// No Awake or OnEnable runs here, where Unity calls them at once for a behaviour added to
		/// an active object.
		/// </summary>
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().Where(c => !c.destroyed).ToArray(); }
		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => { for (var t = c.GetType(); t != null; t = t.BaseType) if (t.Name == type) return true; return false; });
		}
		public Component[] GetComponentsInChildren(Type type)
		{
			return Engine.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
		}

		public void SetActive(bool value) { Engine.SetActive(this, value, false); }
		public void SetActiveRecursively(bool value) { Engine.SetActive(this, value, true); }

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			bool found = false;
			if (activeInHierarchy)
				foreach (var c in components.ToArray())
					if (c is MonoBehaviour && !c.destroyed)
						found |= Engine.Call(c, method, value == null ? new object[0] : new[] { value });
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver on " + name + "!");
		}

		/// <summary>
		/// The first shown object whose names up the hierarchy match the path, so a hidden object
		/// of the same name does not hide a shown one.
		/// </summary>
		public static GameObject Find(string path)
		{
			string[] parts = path.TrimStart('/').Split('/');
			bool fromRoot = path.StartsWith("/");
			return Engine.objects.FirstOrDefault(g => OnPath(g.transform, parts, parts.Length - 1, fromRoot) && g.activeInHierarchy);
		}
		static bool OnPath(Transform t, string[] parts, int i, bool fromRoot)
		{
			if (t == null || t.name != parts[i])
				return false;
			return i == 0 ? !fromRoot || t.parent == null : OnPath(t.parent, parts, i - 1, fromRoot);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An undefined tag gives an empty array, where Unity throws.
			return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public bool enabled = true;

		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }
		public void SendMessage(string method) { gameObject.SendMessage(method); }
		public void SendMessage(string method, object value) { gameObject.SendMessage(method, value); }
		public void SendMessage(string method, SendMessageOptions options) { gameObject.SendMessage(method, options); }
		public void SendMessage(string method, object value, SendMessageOptions options) { gameObject.SendMessage(method, value, options); }

		public Animation animation { get { return gameObject.animation; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }

		/// <summary>Called on a fresh clone so it owns its own copies of mutable state.</summary>
		internal virtual void Cloned() { }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void Invoke(string method, float time) { Engine.timers.Add(new Engine.Timer { owner = this, method = method, at = Time.time + time }); }
		internal override void Cloned() { awoken = started = false; }
	}

	public class Coroutine { internal IEnumerator routine; internal object wait; internal MonoBehaviour owner; internal int frame; }

	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		/// <summary>
		/// Kept apart from rotation, where Unity keeps eulerAngles and rotation in step.
		/// </summary>
		public Vector3 eulerAngles;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			// World position is the sum of local offsets up the chain; parent rotation and scale
			// are ignored, unlike Unity.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 world = position;
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed)) == null)
					return null;
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		public void DetachChildren() { foreach (var c in children.ToArray()) c.parent = null; }

		public IEnumerator GetEnumerator() { return children.Where(c => !c.destroyed).ToList().GetEnumerator(); }

		internal override void Cloned() { _parent = null; children = new List<Transform>(); }
		internal void SetParentRaw(Transform p) { _parent = p; p.children.Add(this); }
	}
}
