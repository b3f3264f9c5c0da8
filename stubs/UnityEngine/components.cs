// Engine stand-in (UnityEngine): the built-in components and assets src/ uses. Animation keeps its
// states' time; the rest hold and report what is set (nothing is drawn or heard).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }


	/// <summary>A clip: art is not shipped, so a clip is its name and length.</summary>
	[Serializable]
	public class AnimationClip : Object
	{
		public float length;
		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	[Serializable]
	public class AnimationState
	{
		public string name;
		public float length;
		public float time;
		public float speed = 1;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode = WrapMode.Default;
		public float normalizedTime
		{
			get { return length > 0 ? time / length : 0; }
			set { time = value * length; }
		}
		public static implicit operator bool(AnimationState s) { return s != null; }
		/// <summary>
		/// Does nothing in this stub; in Unity it limits the state to animating that transform and
		/// its children.
		/// </summary>
		public void AddMixingTransform(Transform mix) { }
	}

	public class Animation : Behaviour
	{
		[SerializeField] internal List<AnimationState> states = new List<AnimationState>();
		public WrapMode wrapMode = WrapMode.Default;
		public AnimationClip clip;

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.name == name)
						return s;
				return null;
			}
		}

		/// <summary>Host: gives the object a clip of that length.</summary>
		public AnimationState add_clip(string name, float length)
		{
			AnimationState s = this[name];
			if (s == null)
			{
				s = new AnimationState { name = name };
				states.Add(s);
			}
			s.length = length;
			return s;
		}

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play() { return clip ? Play(clip.name) : states.Count > 0 && Play(states[0].name); }
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null)
				return false;
			foreach (AnimationState other in states)
				if (other != s && other.layer == s.layer)
					stop(other);
			if (!s.enabled)
				s.time = s.speed < 0 ? s.length : 0;
			s.enabled = true;
			return true;
		}
		/// <summary>
		/// Both overloads switch at once through Play, which stops the other states on the same
		/// layer; Unity instead fades the new state in and the old ones out over the fade length,
		/// which is 0.3 seconds in the one-argument form.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fade_length) { Play(name); }
		public void Stop() { foreach (AnimationState s in states) stop(s); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) stop(s); }
		static void stop(AnimationState s) { s.enabled = false; s.time = 0; }

		internal void advance(float delta)
		{
			if (!enabled)
				return;
			foreach (AnimationState s in states)
			{
				if (!s.enabled)
					continue;
				s.time += delta * s.speed;
				WrapMode mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
				bool past = s.speed >= 0 ? s.time >= s.length : s.time <= 0;
				if (!past)
					continue;
				if (mode == WrapMode.Loop)
					s.time = s.length > 0 ? Mathf.Repeat(s.time, s.length) : 0;
				else if (mode == WrapMode.ClampForever)
					s.time = Mathf.Clamp(s.time, 0, s.length);
				else
					stop(s);
			}
		}
	}

	[Serializable]
	public class Keyframe
	{
		public float time;
		public float value;
		public Keyframe() { }
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>A curve through its keys, linear between them.</summary>
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public float Evaluate(float time)
		{
			if (keys.Length == 0)
				return 0;
			if (time <= keys[0].time)
				return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					return Mathf.Lerp(a.value, b.value, b.time == a.time ? 1 : (time - a.time) / (b.time - a.time));
				}
			return keys[keys.Length - 1].value;
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	/// <summary>Plays nothing audible: it keeps its clip, its settings and what it was asked to play.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool mute;
		public bool playOnAwake = true;
		public float maxDistance = 500;
		public AudioRolloffMode rolloffMode;
		/// <summary>What was played, one-shots included, for the host to read.</summary>
		public List<AudioClip> played = new List<AudioClip>();
		float _started = -1;

		public bool isPlaying
		{
			// Ends once the clip's length has passed, whatever the pitch; in Unity the pitch
			// changes the playback rate, so the same clip ends sooner or later.
			get { return _started >= 0 && clip && Time.time - _started < clip.length; }
		}
		public void Play() { _started = Time.time; played.Add(clip); }
		public void Stop() { _started = -1; }
		public void PlayOneShot(AudioClip c) { played.Add(c); }
	}

	public class ParticleSystem : Component
	{
		public float duration = 1;
		float _started = -1;
		public bool isPlaying { get { return _started >= 0 && Time.time - _started < duration; } }
		public void Play() { _started = Time.time; }
		public void Play(bool with_children) { Play(); }
		public void Stop() { _started = -1; }
		public void Clear() { }
		public void Clear(bool with_children) { }
		public bool IsAlive() { return isPlaying; }
	}

	/// <summary>Draws nothing, so a colour set on it is not kept.</summary>
	public class Material : Object
	{
		public void SetColor(string property, Color value) { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[] { new Material() };
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public List<Vector3> points = new List<Vector3>();
		public void SetVertexCount(int count)
		{
			while (points.Count < count) points.Add(Vector3.zero);
			if (points.Count > count) points.RemoveRange(count, points.Count - count);
		}
		public void SetPosition(int index, Vector3 position) { if (index >= points.Count) SetVertexCount(index + 1); points[index] = position; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
	}

	/// <summary>Draws nothing; points map to the screen as a plain scale about the camera.</summary>
	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = transform.InverseTransformPoint(p);
			return new Vector3(Screen.width / 2f + local.x * 100f, Screen.height / 2f + local.y * 100f, local.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return transform.TransformPoint(new Vector3((p.x - Screen.width / 2f) / 100f, (p.y - Screen.height / 2f) / 100f, p.z));
		}
	}

	public class Skybox : Behaviour
	{
	}

	public class TextAsset : Object
	{
		public string text = "";
		public TextAsset() { }
		public TextAsset(string name, string text) { this.name = name; this.text = text; }
	}

	/// <summary>A request for a local file: done at once, with an error when the file isn't there.</summary>
	public class WWW : IDisposable
	{
		public string url;
		public string error;
		public bool isDone = true;
		public float progress = 1;
		public WWW(string url)
		{
			this.url = url;
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			if (!System.IO.File.Exists(path))
				error = "couldn't open " + url;
		}
		/// <summary>
		/// The version is ignored and nothing is cached in this stub; in Unity the version decides
		/// whether a cached copy may be reused.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public void Dispose() { }
	}

	/// <summary>No Java runtime: statics and calls answer from the values the host sets, by member name.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public static Dictionary<string, object> values = new Dictionary<string, object>();
		public AndroidJavaObject(string class_name, params object[] args) { }
		static T answer<T>(string member)
		{
			object v;
			if (typeof(T) == typeof(AndroidJavaObject) && !values.ContainsKey(member))
				return (T)(object)new AndroidJavaObject(member);
			// A member with no value set gives default(T), such as null or 0, where Unity would
			// call into Java. A stored value of another type than T throws on the cast.
			return values.TryGetValue(member, out v) ? (T)v : default(T);
		}
		public T GetStatic<T>(string field) { return answer<T>(field); }
		public T Call<T>(string method, params object[] args) { return answer<T>(method); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string class_name) : base(class_name) { }
	}
}
