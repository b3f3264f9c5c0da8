// Engine stand-in (UnityEngine): the frame loop, messages, destroy, instantiate and the serializer's
// defaults, and `host`, through which a host (tests, example/) does the engine's part for a scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>What the host (a test, the example) calls to play scenes on the stand-in.</summary>
	public static class host
	{
		/// <summary>While true, new GameObjects are prefabs: out of the scene, with no frames.</summary>
		public static bool making_prefab;
		/// <summary>Exceptions thrown by game code in engine callbacks; the engine logs them and goes on.</summary>
		public static List<Exception> errors = new List<Exception>();
		public static List<string> log = new List<string>();

		/// <summary>While true, a scene is loading: Awake waits until every object is built.</summary>
		public static bool loading;

		/// <summary>Loads a scene the host builds: its objects get Awake once all are built, as the
		/// engine wakes a scene after reading it.</summary>
		public static void load(Action build)
		{
			bool was = loading;
			loading = true;
			try { build(); }
			finally { loading = was; }
			if (!was)
				foreach (GameObject g in engine.scene.ToArray())
					if (g && g._active)
						engine.awake_all(g);
		}

		/// <summary>Builds a prefab: what build makes is kept out of the scene.</summary>
		public static GameObject prefab(Func<GameObject> build)
		{
			bool was = making_prefab;
			making_prefab = true;
			try { return build(); }
			finally { making_prefab = was; }
		}

		/// <summary>A fresh engine: no objects, time at 0, empty input, in-memory PlayerPrefs.</summary>
		public static void reset()
		{
			foreach (GameObject g in engine.scene.ToArray())
				engine.destroy_now(g);
			engine.scene.Clear();
			engine.invokes.Clear();
			engine.pending_destroy.Clear();
			engine.level_to_load = null;
			errors.Clear();
			log.Clear();
			making_prefab = false;
			loading = false;
			Time.reset();
			Input.reset();
			Application.reset();
			PlayerPrefs.reset();
		}

		public static void frame() { frame(1f / 30f); }
		public static void frame(float delta) { engine.frame(delta); }
		public static void frames(int count) { for (int i = 0; i < count; i++) engine.frame(1f / 30f); }
		/// <summary>Runs frames of 1/30 s for the given game time.</summary>
		public static void seconds(float time)
		{
			float end = Time.realtimeSinceStartup + time;
			while (Time.realtimeSinceStartup < end - 1e-4f)
				engine.frame(1f / 30f);
		}
		public static bool frames_until(Func<bool> condition, int max_frames)
		{
			for (int i = 0; i < max_frames; i++)
			{
				if (condition())
					return true;
				engine.frame(1f / 30f);
			}
			return condition();
		}
	}

	internal class invoke_entry
	{
		public MonoBehaviour target;
		public string method;
		public float time;
	}

	internal static class engine
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<invoke_entry> invokes = new List<invoke_entry>();
		internal static List<KeyValuePair<Object, float>> pending_destroy = new List<KeyValuePair<Object, float>>();
		internal static string level_to_load;
		static Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

		static MethodInfo find(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (_methods.TryGetValue(key, out m))
				return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == name && candidate.GetParameters().Length <= 1)
					{
						m = candidate;
						if (candidate.GetParameters().Length == 0)
							break;
					}
			_methods[key] = m;
			return m;
		}

		/// <summary>Calls a method by name, as the engine calls its messages; exceptions are logged.</summary>
		internal static bool call(Component c, string name, object value)
		{
			MethodInfo m = find(c.GetType(), name);
			if (m == null)
				return false;
			try
			{
				ParameterInfo[] p = m.GetParameters();
				m.Invoke(c, p.Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				host.errors.Add(e.InnerException);
				Debug.LogError(e.InnerException.ToString());
			}
			return true;
		}

		internal static void awake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken || c.destroyed || host.loading)
				return;
			b.awoken = true;
			call(b, "Awake", null);
		}

		internal static void awake_all(GameObject g)
		{
			if (g.prefab)
				return;
			foreach (Component c in g.components.ToArray())
				awake(c);
		}

		internal static void make_prefab(GameObject g)
		{
			g.prefab = true;
			scene.Remove(g);
			foreach (Transform child in g.transform.children)
				make_prefab(child.gameObject);
		}

		static bool live(MonoBehaviour b)
		{
			return !b.destroyed && b.gameObject._active && b.awoken;
		}

		internal static void frame(float delta)
		{
			Time.advance(delta);
			GameObject[] objects = scene.ToArray();
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour)
						behaviours.Add((MonoBehaviour)c);
			// Scene objects start last-loaded first, so a panel's own Start has run before the
			// script that loaded with it first hides or shows it.
			for (int i = behaviours.Count - 1; i >= 0; i--)
			{
				MonoBehaviour b = behaviours[i];
				if (live(b) && b.enabled && !b.started)
				{
					b.started = true;
					call(b, "Start", null);
				}
			}
			// FixedUpdate is called exactly once per frame here, just before Update, whatever the
			// frame's delta. Unity instead calls it zero or more times per frame to keep a fixed
			// timestep, so fixed-step code runs at the host's frame rate in this stub.
			foreach (string message in new string[] { "FixedUpdate", "Update" })
				foreach (MonoBehaviour b in behaviours)
					if (live(b) && b.enabled && b.started)
						call(b, message, null);
			run_invokes();
			foreach (GameObject g in objects)
				if (g && g._active)
					foreach (Component c in g.components.ToArray())
						if (c is Animation)
							((Animation)c).advance(Time.deltaTime);
			foreach (MonoBehaviour b in behaviours)
				if (live(b) && b.enabled && b.started)
					call(b, "LateUpdate", null);
			foreach (KeyValuePair<Object, float> d in pending_destroy.ToArray())
				if (d.Value <= Time.time)
				{
					pending_destroy.Remove(d);
					destroy_now(d.Key);
				}
			Input.end_frame();
			// Nothing here reads or builds the requested level: every object whose root is not
			// kept is destroyed at the end of the frame. Unity's level load also loads the new
			// scene's objects.
			if (level_to_load != null)
			{
				level_to_load = null;
				foreach (GameObject g in scene.ToArray())
					if (g && !g.transform.root.gameObject.kept)
						destroy_now(g);
			}
		}

		static void run_invokes()
		{
			foreach (invoke_entry e in invokes.ToArray())
			{
				if (e.target.destroyed)
				{
					invokes.Remove(e);
					continue;
				}
				if (e.time > Time.time + 1e-5f)
					continue;
				invokes.Remove(e);
				call(e.target, e.method, null);
			}
		}

		internal static void invoke(MonoBehaviour b, string method, float delay)
		{
			invokes.Add(new invoke_entry { target = b, method = method, time = Time.time + delay });
		}

		internal static void destroy(Object o, float delay)
		{
			if ((object)o == null)
				return;
			pending_destroy.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
		}

		internal static void destroy_now(Object o)
		{
			if ((object)o == null || o.destroyed)
				return;
			// Neither branch sends OnDisable or OnDestroy, which Unity calls on each MonoBehaviour
			// it destroys. Here components are only flagged as destroyed, so cleanup written in
			// those methods never runs in this stub.
			if (o is GameObject)
			{
				GameObject g = (GameObject)o;
				foreach (Transform child in g.transform.children.ToArray())
					destroy_now(child.gameObject);
				foreach (Component c in g.components)
					c.destroyed = true;
				g.transform.detach();
				scene.Remove(g);
				g.destroyed = true;
			}
			else if (o is Transform)
				destroy_now(((Transform)o).gameObject);
			else if (o is Component)
			{
				Component c = (Component)o;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else
				o.destroyed = true;
		}

		// Instantiate: the copy of a hierarchy, every component with its serialized fields, references
		// inside the copy pointing at the copies.
		internal static Object instantiate(Object original)
		{
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(new reference_comparer());
			bool was = host.making_prefab;
			host.making_prefab = false;
			GameObject copy;
			try { copy = copy_tree(source, null, map); }
			finally { host.making_prefab = was; }
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					serializer.copy_fields(pair.Key, pair.Value, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is GameObject && ((GameObject)pair.Value)._active)
					awake_all((GameObject)pair.Value);
			return original is GameObject ? copy : map[original];
		}

		static GameObject copy_tree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy._active = source._active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent)
				copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.attach(copy);
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children)
				copy_tree(child.gameObject, copy.transform, map);
			return copy;
		}
	}

	internal class reference_comparer : IEqualityComparer<Object>
	{
		public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
		public int GetHashCode(Object o) { return o.GetInstanceID(); }
	}

	/// <summary>What the engine's serializer does to a component's fields.</summary>
	internal static class serializer
	{
		static IEnumerable<FieldInfo> fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (serialized(f))
						yield return f;
		}

		static bool serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsNotSerialized)
				return false;
			if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0)
				return false;
			return serializable(f.FieldType);
		}

		static bool serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return serializable(t.GetGenericArguments()[0]);
			if (t.Namespace == "UnityEngine" && t.IsValueType)
				return true;
			return t.IsSerializable && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace != "System";
		}

		static bool is_class_value(Type t) { return !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !t.IsValueType; }

		/// <summary>Public list, array and serializable class fields are never null on an added component.</summary>
		internal static void fill_fields(object o)
		{
			fill(o, 0);
		}

		static void fill(object o, int depth)
		{
			if (depth > 6)
				return;
			foreach (FieldInfo f in fields(o.GetType()))
			{
				if (f.FieldType == typeof(string) && f.GetValue(o) == null)
					f.SetValue(o, "");
				if (!is_class_value(f.FieldType) || f.GetValue(o) != null)
					continue;
				Type t = f.FieldType;
				if (t.IsArray)
					f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.GetConstructor(Type.EmptyTypes) != null)
				{
					object v = Activator.CreateInstance(t);
					if (!(v is IList))
						fill(v, depth + 1);
					f.SetValue(o, v);
				}
			}
		}

		internal static void copy_fields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in fields(from.GetType()))
				f.SetValue(to, copy_value(f.GetValue(from), f.FieldType, map, 0));
			if (from is Behaviour)
				((Behaviour)to).enabled = ((Behaviour)from).enabled;
		}

		static object copy_value(object v, Type t, Dictionary<Object, Object> map, int depth)
		{
			if (v == null)
				return null;
			if (v is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)v, out mapped) ? mapped : v;
			}
			if (v is string || t.IsValueType || v.GetType().IsValueType)
				return v;
			if (depth > 6)
				return v;
			if (v is Array)
			{
				Array a = (Array)v;
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					n.SetValue(copy_value(a.GetValue(i), a.GetType().GetElementType(), map, depth + 1), i);
				return n;
			}
			if (v is IList)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				Type element = v.GetType().GetGenericArguments()[0];
				foreach (object e in (IList)v)
					n.Add(copy_value(e, element, map, depth + 1));
				return n;
			}
			if (v.GetType().GetConstructor(Type.EmptyTypes) == null)
				return v;
			object copy = Activator.CreateInstance(v.GetType());
			foreach (FieldInfo f in fields(v.GetType()))
				f.SetValue(copy, copy_value(f.GetValue(v), f.FieldType, map, depth + 1));
			return copy;
		}
	}
}
