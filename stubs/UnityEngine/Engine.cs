// Stand-in for the UnityEngine player loop: scenes, message methods, coroutines, timers, simple physics; driven by the start, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Timer { public MonoBehaviour owner; public string method; public float at; public GameObject destroy; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Timer> timers = new List<Timer>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
		static string pendingLevel;
		static AsyncOperation pendingOperation;
		public static bool quit;
		public static List<string> gui = new List<string>();

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static IEnumerable<GameObject> Objects { get { return objects.Where(g => g.activeInHierarchy).ToArray(); } }

		/// <summary>Replaces the scene now: objects not kept across loads go, the builder makes the new ones, then they wake.</summary>
		public static void LoadLevel(string name)
		{
			foreach (var g in objects.ToArray())
				if (!Root(g).keep && !g.destroyed)
					Destroy(g, 0);
			Application.loadedLevelName = name;
			int first = objects.Count;
			// The new scene exists as soon as this returns, where Unity completes a load in the
			// next frame.
			scenes[name]();
			foreach (var g in objects.Skip(first).ToArray())
				if (g.transform.parent == null)
					Wake(g);
		}

		internal static void LoadLevelAsync(string name, AsyncOperation op) { pendingLevel = name; pendingOperation = op; }

		/// <summary>Takes an object and its children out of the scene, to be used as an original for Instantiate.</summary>
		public static GameObject Prefab(GameObject g)
		{
			foreach (var t in Tree(g)) { t.prefab = true; objects.Remove(t); }
			return g;
		}

		internal static GameObject Root(Object o)
		{
			var g = o as GameObject ?? ((Component)o).gameObject;
			while (g.transform.parent != null) g = g.transform.parent.gameObject;
			return g;
		}

		internal static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (var c in g.transform.children.ToArray())
				foreach (var d in Tree(c.gameObject))
					yield return d;
		}

		static IEnumerable<MonoBehaviour> Behaviours(GameObject g) { return g.components.OfType<MonoBehaviour>().Where(m => !m.destroyed).ToArray(); }

		/// <summary>Awake and OnEnable for every object of the tree that is active in the hierarchy.</summary>
		static void Wake(GameObject root)
		{
			foreach (var g in Tree(root).Where(g => g.activeInHierarchy).ToArray())
				Enable(g);
		}

		static void Enable(GameObject g)
		{
			foreach (var m in Behaviours(g))
			{
				if (!g.activeInHierarchy) break;
				if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
				if (m.enabled && g.activeInHierarchy) Call(m, "OnEnable");
			}
		}

		internal static void SetActive(GameObject g, bool value, bool recursive)
		{
			var tree = Tree(g).ToArray();
			var was = tree.Where(t => t.activeInHierarchy).ToList();
			foreach (var t in recursive ? tree : new[] { g }) t.active = value;
			if (value)
				foreach (var t in tree.Where(t => t.activeInHierarchy && !was.Contains(t)).ToArray())
					Enable(t);
			else
				Disable(was.Where(t => !t.activeInHierarchy));
		}

		static void Disable(IEnumerable<GameObject> gone)
		{
			foreach (var t in gone.ToArray())
			{
				coroutines.RemoveAll(c => c.owner.gameObject == t);
				foreach (var m in Behaviours(t))
					if (m.enabled) Call(m, "OnDisable");
			}
		}

		internal static void Destroy(Object o, float t)
		{
			if (o is null || o.destroyed) return;
			if (t > 0) { timers.Add(new Timer { destroy = o as GameObject ?? ((Component)o).gameObject, at = Time.time + t }); return; }
			// Destruction takes effect at once, where Unity delays it to the end of the frame; a
			// destroyed component gets no OnDisable, and no object here is sent OnDestroy, which
			// Unity calls.
			if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); return; }
			var g = (GameObject)o;
			var tree = Tree(g).ToArray();
			Disable(tree.Where(x => x.activeInHierarchy));
			if (g.transform.parent != null) g.transform.parent = null;
			foreach (var x in tree)
			{
				x.destroyed = true;
				foreach (var k in x.components) k.destroyed = true;
				objects.Remove(x);
				coroutines.RemoveAll(r => r.owner.gameObject == x);
			}
		}

		/// <summary>Copies an object with all its children and components; references inside the copied tree point at the copies.</summary>
		internal static Object Clone(Object original, Vector3? position)
		{
			var root = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			foreach (var g in Tree(root))
			{
				// The copy keeps the original's name, where Unity appends "(Clone)".
				var copy = new GameObject { name = g.name, tag = g.tag, active = g.active };
				map[g] = copy;
				foreach (var c in g.components)
				{
					var k = (Component)c.CloneRaw();
					k.gameObject = copy;
					k.Cloned();
					copy.components.Add(k);
					map[c] = k;
				}
				if (g != root) copy.transform.SetParentRaw((Transform)map[g.transform.parent]);
			}
			foreach (var k in map.Values.OfType<Component>())
				for (var type = k.GetType(); type != typeof(Component); type = type.BaseType)
					foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(k);
						if (v is Object u && map.TryGetValue(u, out var m))
							f.SetValue(k, m);
						else if (v is Object[] a && f.FieldType.GetElementType().IsSubclassOf(typeof(Object)))
						{
							var b = (Object[])a.Clone();
							for (int i = 0; i < b.Length; i++)
								if (b[i] != null && map.TryGetValue(b[i], out var n)) b[i] = n;
							f.SetValue(k, b);
						}
					}
			var clone = (GameObject)map[root];
			clone.transform.localPosition = position ?? root.transform.position;
			objects.AddRange(Tree(clone));
			Wake(clone);
			return original is GameObject ? clone : map[original];
		}

		static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		/// <summary>Calls a message method by name, public or not; one returning IEnumerator runs as a coroutine.</summary>
		internal static bool Call(Component c, string method, params object[] args)
		{
			var key = (c.GetType(), method);
			if (!methods.TryGetValue(key, out var found))
			{
				var list = new List<MethodInfo>();
				for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == method && m.GetParameters().Length <= 1 && m.GetBaseDefinition().DeclaringType == t));
				methods[key] = found = list.OrderByDescending(m => m.GetParameters().Length == args.Length).ToArray();
			}
			if (found.Length == 0) return false;
			var mi = found[0];
			var ps = mi.GetParameters();
			object[] pass = new object[ps.Length];
			if (ps.Length == 1 && args.Length == 1)
				pass[0] = args[0] == null || ps[0].ParameterType.IsInstanceOfType(args[0]) ? args[0] : Convert.ChangeType(args[0], ps[0].ParameterType);
			try
			{
				object r = mi.Invoke(c, pass);
				if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(c.GetType().Name + "." + method + ": " + e.InnerException);
			}
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine, frame = Time.frameCount };
			if (Resume(co)) coroutines.Add(co);
			return co;
		}

		static bool Resume(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) return false;
			}
			catch (Exception e)
			{
				Debug.LogError(co.owner.GetType().Name + " coroutine: " + e);
				return false;
			}
			co.wait = co.routine.Current is WaitForSeconds w ? (object)(Time.time + w.seconds) : co.routine.Current;
			return true;
		}

		static bool Ready(object wait)
		{
			if (wait is float at) return Time.time >= at;
			if (wait is WWW www) return www.isDone;
			if (wait is AsyncOperation op) return op.isDone;
			return true;
		}

		/// <summary>One frame of dt seconds: Start and Update, coroutines, timers, bodies, triggers, animations, then OnGUI.</summary>
		public static void Step(float dt)
		{
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
				pendingOperation.isDone = true;
			}
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += dt;
			Time.frameCount++;
			var live = Objects.SelectMany(Behaviours).ToArray();
			foreach (var m in live)
				if (!m.started && m.enabled && m.gameObject.activeInHierarchy && !m.destroyed) { m.started = true; Call(m, "Start"); }
			foreach (var m in live)
				if (m.started && m.enabled && m.gameObject.activeInHierarchy && !m.destroyed) Call(m, "Update");
			foreach (var co in coroutines.ToArray())
				if (coroutines.Contains(co) && co.frame != Time.frameCount && Ready(co.wait) && !Resume(co))
					coroutines.Remove(co);
			foreach (var t in timers.Where(t => Time.time >= t.at).ToArray())
			{
				timers.Remove(t);
				if (t.destroy != null) Destroy(t.destroy, 0);
				else if (t.owner != null && t.owner.gameObject.activeInHierarchy) Call(t.owner, t.method);
			}
			Physics(Time.deltaTime);
			foreach (var a in Objects.SelectMany(g => g.components.OfType<Animation>()).ToArray())
				a.Advance(Time.deltaTime);
			gui.Clear();
			foreach (var m in Objects.SelectMany(Behaviours).ToArray())
				if (m.enabled && m.gameObject.activeInHierarchy) Call(m, "OnGUI");
			Input.Clear();
		}

		internal static IEnumerable<Collider> Colliders()
		{
			return Objects.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed);
		}

		static void Physics(float dt)
		{
			foreach (var b in Objects.SelectMany(g => g.components.OfType<Rigidbody>()).ToArray())
				if (!b.isKinematic) b.transform.position = b.transform.position + b.velocity * dt;
			var all = Colliders().ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					// Only OnTriggerEnter is sent, never OnTriggerStay or OnTriggerExit as in
					// Unity, and a trigger pair with no rigidbody on either side still reports,
					// which Unity would not.
					bool sensing = a.isTrigger || b.isTrigger || a is CharacterController || b is CharacterController;
					if (!sensing || a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
					now.Add((a, b));
					if (overlaps.Contains((a, b))) continue;
					if (a.gameObject.activeInHierarchy && b.enabled) a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
					if (b.gameObject.activeInHierarchy && a.enabled) b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
				}
			overlaps = now;
		}
	}
}
