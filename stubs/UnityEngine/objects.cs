// Engine stand-in (UnityEngine): objects, game objects, components and the transform hierarchy.
// It plays a built game for the host (tests, example/): no rendering, sound or devices.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int _next_id = 1;
		readonly int _id = _next_id++;
		internal bool destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }
		public int GetInstanceID() { return _id; }

		static bool is_null(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !is_null(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (is_null(a) || is_null(b))
				return is_null(a) && is_null(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return _id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return engine.instantiate(original); }
		public static void Destroy(Object o) { Destroy(o, 0); }
		public static void Destroy(Object o, float delay) { engine.destroy(o, delay); }
		public static void DestroyImmediate(Object o) { engine.destroy_now(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o is GameObject ? (GameObject)o : ((Component)o).gameObject;
			g.transform.root.gameObject.kept = true;
		}
		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in engine.scene.ToArray())
			{
				if (!g || !g.active)
					continue;
				if (type.IsAssignableFrom(typeof(GameObject)))
					found.Add(g);
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool _active = true;
		internal bool prefab;
		internal bool kept;
		Transform _transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] component_types)
		{
			this.name = name;
			prefab = host.making_prefab;
			_transform = new Transform();
			_transform.attach(this);
			components.Add(_transform);
			if (!prefab)
				engine.scene.Add(this);
			foreach (Type t in component_types)
				AddComponent(t);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }

		/// <summary>Unity 3: the object's own flag; children keep theirs.</summary>
		public bool active
		{
			get { return _active; }
			set
			{
				if (_active == value)
					return;
				// Activating only wakes the components, and neither direction sends OnEnable or
				// OnDisable, which Unity sends when an object's active state changes.
				_active = value;
				if (value)
					engine.awake_all(this);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in _transform.children.ToArray())
				child.gameObject.SetActiveRecursively(state);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }
		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					found.Add((T)c);
			return found.ToArray();
		}
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool include_inactive) where T : Component
		{
			List<T> found = new List<T>();
			collect(this, include_inactive, found);
			return found.ToArray();
		}
		static void collect<T>(GameObject g, bool include_inactive, List<T> found) where T : Component
		{
			if (!include_inactive && !g.active)
				return;
			foreach (Component c in g.components)
				if (c is T && !c.destroyed)
					found.Add((T)c);
			foreach (Transform child in g._transform.children)
				collect(child.gameObject, include_inactive, found);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (object a in type.GetCustomAttributes(typeof(RequireComponentAttribute), true))
				foreach (Type required in ((RequireComponentAttribute)a).types)
					if (required != null && GetComponent(required) == null)
						AddComponent(required);
			Component c = (Component)Activator.CreateInstance(type);
			serializer.fill_fields(c);
			c.attach(this);
			components.Add(c);
			if (_active && !prefab)
				engine.awake(c);
			return c;
		}

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			if (!_active)
				return;
			// The options argument is ignored, and a component without the method is skipped
			// silently. Unity, given RequireReceiver (the default of the shorter overloads), logs
			// an error when no component has the method.
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					engine.call(c, method, value);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public static GameObject Find(string name)
		{
			// This compares the whole string with each object's name, so "a/b" matches only an
			// object literally named so. Unity treats a name containing '/' as a path through the
			// hierarchy.
			foreach (GameObject g in engine.scene)
				if (g && g.active && g.name == name)
					return g;
			return null;
		}
	}

	public class Component : Object
	{
		GameObject _game_object;
		internal void attach(GameObject g) { _game_object = g; }

		public GameObject gameObject { get { return _game_object; } }
		public Transform transform { get { return _game_object.transform; } }
		public override string name { get { return _game_object.name; } set { _game_object.name = value; } }

		public Component GetComponent(Type type) { return _game_object.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return _game_object.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return _game_object.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return _game_object.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return _game_object.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool include_inactive) where T : Component { return _game_object.GetComponentsInChildren<T>(include_inactive); }

		public void SendMessage(string method) { _game_object.SendMessage(method); }
		public void SendMessage(string method, object value) { _game_object.SendMessage(method, value); }
		public void SendMessage(string method, object value, SendMessageOptions options) { _game_object.SendMessage(method, value, options); }

		public Animation animation { get { return _game_object.animation; } }
		public AudioSource audio { get { return _game_object.audio; } }
		public Collider collider { get { return _game_object.collider; } }
		public Camera camera { get { return _game_object.camera; } }
		public ParticleSystem particleSystem { get { return _game_object.particleSystem; } }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Here enabled is a plain field, so setting it sends no OnEnable or OnDisable. In Unity it
		/// is a property whose setter calls them.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void Invoke(string method, float delay) { engine.invoke(this, method, delay); }
	}

	public class Transform : Component
	{
		Vector3 _local_position = Vector3.zero;
		Quaternion _local_rotation = Quaternion.identity;
		Vector3 _local_scale = Vector3.one;
		Transform _parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return _local_position; } set { _local_position = value; } }
		public Quaternion localRotation { get { return _local_rotation; } set { _local_rotation = value; } }
		public Vector3 localScale { get { return _local_scale; } set { _local_scale = value; } }
		public Vector3 localEulerAngles { get { return _local_rotation.eulerAngles; } set { _local_rotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return _parent ? _parent.TransformPoint(_local_position) : _local_position; }
			set { _local_position = _parent ? _parent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return _parent ? _parent.rotation * _local_rotation : _local_rotation; }
			set { _local_rotation = _parent ? Quaternion.Inverse(_parent.rotation) * value : value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return _parent ? Vector3.Scale(_parent.lossyScale, _local_scale) : _local_scale; } }

		/// <summary>Keeps the world position, rotation and scale, as the engine does.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				if (_parent)
					_parent.children.Remove(this);
				_parent = value;
				if (value)
				{
					value.children.Add(this);
					if (value.gameObject.prefab && !gameObject.prefab)
						engine.make_prefab(gameObject);
				}
				position = p;
				rotation = r;
				Vector3 ps = _parent ? _parent.lossyScale : Vector3.one;
				_local_scale = new Vector3(ps.x == 0 ? s.x : s.x / ps.x, ps.y == 0 ? s.y : s.y / ps.y, ps.z == 0 ? s.z : s.z / ps.z);
			}
		}
		internal void detach() { if (_parent) _parent.children.Remove(this); _parent = null; }
		public Transform root { get { return _parent ? _parent.root : this; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 q = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : q.x / s.x, s.y == 0 ? 0 : q.y / s.y, s.z == 0 ? 0 : q.z / s.z);
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 target) { LookAt(target, Vector3.up); }
		public void LookAt(Vector3 target, Vector3 world_up)
		{
			if (target != position)
				rotation = Quaternion.LookRotation(target - position, world_up);
		}
		public void Rotate(Vector3 euler) { _local_rotation = _local_rotation * Quaternion.Euler(euler); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.name == part) { next = c; break; }
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
	}
}
