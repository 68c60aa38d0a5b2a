// A plain stand-in for the part of the Unity engine that the scripts call, not Unity: no rendering,
// sound, input or physics. Engine.Step is the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		/// <summary>
		/// Only GameObjects can be destroyed in this stub: passing a component fails the cast,
		/// while Unity removes just that component. The object leaves Live after t seconds but
		/// stays a usable, non-null reference, unlike Unity's destroyed objects, which compare
		/// equal to null.
		/// </summary>
		public static void Destroy(Object obj, float t = 0) => Engine.dying.Add(((GameObject)obj, Time.time + t));
		public static T FindObjectOfType<T>() where T : Object => Engine.Live.SelectMany(g => g.components).OfType<T>().FirstOrDefault();
	}

	public class GameObject : Object
	{
		public readonly List<Component> components = new();
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			foreach (Type type in components)
				AddComponent(type);
			Engine.Live.Add(this);
		}

		Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live.Where(g => g.tag == tag).ToArray();

		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
				Engine.Call(script, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name => gameObject.name;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : Component =>
			GetComponent<T>() ?? Engine.Children(gameObject).Select(c => c.transform.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 eulerAngles => rotation.eulerAngles;

		public Vector3 position
		{
			// Only the parent's position is added here; Unity also applies the parent's rotation
			// and scale. rotation is kept per transform, not combined with the parent's as in
			// Unity.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
		internal N.Vector3 v => new N.Vector3(x, y, z);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => v.Length();
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.v + b.v);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.v - b.v);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.v * d);
		public static Vector3 operator *(Quaternion q, Vector3 p) => new Vector3(N.Vector3.Transform(p.v, q.q));
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(N.Vector3.Lerp(a.v, b.v, t));
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) =>
			(target - current).magnitude <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / (target - current).magnitude);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		internal N.Quaternion q;
		Quaternion(N.Quaternion q) { this.q = q; }
		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
		// Degrees: z first, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Rad, x * Rad, z * Rad));
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.q, b.q, t));
		const float Rad = MathF.PI / 180;
		static float Degrees(float radians) => (radians / Rad + 360) % 360;

		public Vector3 eulerAngles
		{
			get
			{
				Vector3 right = this * new Vector3(1, 0, 0), up = this * Vector3.up, forward = this * Vector3.forward;
				return new Vector3(Degrees(MathF.Asin(Math.Clamp(-forward.y, -1, 1))), Degrees(MathF.Atan2(forward.x, forward.z)), Degrees(MathF.Atan2(right.y, up.y)));
			}
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) =>
			new Quaternion(N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(N.Vector3.Zero, -forward.v, upwards.v)));
	}

	public class Camera : Behaviour
	{
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
	}

	public class AudioListener : Behaviour { }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;
		/// <summary>
		/// Only raises a flag that never falls back and makes no sound; in Unity isPlaying turns
		/// false when the clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public class Animator : Behaviour
	{
		public string state;
		public readonly Dictionary<string, bool> bools = new();
		public void Play(string stateName) => state = stateName;
		public void SetBool(string name, bool value) => bools[name] = value;
	}

	public class Animation : Behaviour
	{
		public string playing;
		public void CrossFade(string animation) => playing = animation;
	}

	public class Collider : Behaviour { }
	public class SphereCollider : Collider { }
	public class Rigidbody : Component { }
	public struct ContactPoint { }

	public class Collision
	{
		public GameObject gameObject;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
	}

	// A device: vibrations are counted.
	public static class Handheld
	{
		public static int vibrations;
		public static void Vibrate() => vibrations++;
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new();
		/// <summary>
		/// Values live in memory for the process only; Unity saves PlayerPrefs to disk and also
		/// holds floats and strings.
		/// </summary>
		public static int GetInt(string key) => ints.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}

	public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

	public static class Time { public static float time, deltaTime; }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class SerializeField : Attribute { }

	// The frame loop and the objects of the loaded scene.
	public static class Engine
	{
		public static readonly List<GameObject> Live = new();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new();
		internal static readonly List<(GameObject gameObject, float at)> dying = new();

		public static void Reset()
		{
			Live.Clear();
			routines.Clear();
			dying.Clear();
			Time.time = 0;
		}

		public static void Step(float seconds)
		{
			Time.deltaTime = seconds;
			Time.time += seconds;
			var waiting = routines.ToList();
			var scripts = Live.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(s => s.enabled).ToList();
			foreach (MonoBehaviour script in scripts.Where(s => !s.started))
			{
				script.started = true;
				Call(script, "Start");
			}
			foreach (MonoBehaviour script in scripts)
				Call(script, "Update");
			foreach (var r in waiting.Where(r => r.at <= Time.time))
			{
				routines.Remove(r);
				if (Live.Contains(r.owner.gameObject))
					Resume(r.owner, r.routine);
			}
			foreach (var d in dying.Where(d => d.at <= Time.time).ToList())
			{
				dying.Remove(d);
				Remove(d.gameObject);
			}
		}

		static void Remove(GameObject gameObject)
		{
			foreach (GameObject child in Children(gameObject))
				Remove(child);
			Live.Remove(gameObject);
		}

		internal static List<GameObject> Children(GameObject parent) => Live.Where(g => g.transform.parent == parent.transform).ToList();

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
				routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		internal static void Call(MonoBehaviour script, string methodName, params object[] args) =>
			script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { public GameObject selectedObject; }
}

namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text; }
}
