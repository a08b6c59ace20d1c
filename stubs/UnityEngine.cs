// Stand-in for the Unity engine, which can't be had here: not the engine, only the members that the
// scripts, the example and the tests call, and a small player loop (Engine) that the host steps.
// There is no renderer, sound device or browser: what would be shown, played or opened is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
		internal N.Vector3 v => new N.Vector3(x, y, z);
		public float magnitude => v.Length();
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.v + b.v);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.v - b.v);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.v * d);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
	}

	public struct Quaternion
	{
		internal N.Quaternion q;
		public static Quaternion identity => new Quaternion { q = N.Quaternion.Identity };
		// Turns +z (forward) to the given direction with y up, without roll.
		public static Quaternion LookRotation(Vector3 forward) => forward.magnitude == 0 ? identity :
			new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(MathF.Atan2(forward.x, forward.z), -MathF.Asin(forward.y / forward.magnitude), 0) };
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion { q = N.Quaternion.Slerp(a.q, b.q, t) };
		public static Vector3 operator *(Quaternion rotation, Vector3 point) => new Vector3(N.Vector3.Transform(point.v, rotation.q));
	}

	/// <summary>
	/// Every color is all zero here; Unity's cyan is (0, 1, 1, 1).
	/// </summary>
	public struct Color { public static Color cyan => default; }

	/// <summary>
	/// The arguments are dropped here, unlike Unity's Rect, which keeps them.
	/// </summary>
	public struct Rect { public Rect(float x, float y, float width, float height) { } }

	public static class Mathf
	{
		public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
	}

	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }
		public static implicit operator bool(Object exists) => exists != null && !exists.destroyed;

		// Copies a GameObject with its components into the scene.
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			// Only a GameObject original works here, and its children are not copied; Unity also
			// accepts a component and copies the whole hierarchy.
			var from = original as GameObject;
			var copy = new GameObject(from.name + "(Clone)") { tag = from.tag, layer = from.layer };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = from.transform.localScale;
			foreach (var component in from.components.Skip(1))
			{
				var c = (Component)component.MemberwiseClone();
				c.gameObject = copy;
				copy.components.Add(c);
			}
			return copy as T;
		}

		/// <summary>
		/// Here the object goes when the next stepped frame runs its coroutines, even for t of 0,
		/// and a GameObject's children stay. Unity removes the children too, and with no delay it
		/// acts right after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj, float t = 0) => Engine.After(t, () =>
		{
			obj.destroyed = true;
			if (obj is Component c)
				c.gameObject.components.Remove(c);
			else
				Engine.objects.Remove((GameObject)obj);
		});
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			foreach (var type in components)
				AddComponent(type);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => activeSelf = value;

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T GetComponentInParent<T>() where T : Component => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();
		/// <summary>
		/// Inactive objects are searched too, while Unity's call without includeInactive returns
		/// only components on active objects.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component =>
			GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
	}

	public class Transform : Component
	{
		/// <summary>
		/// A plain field, not tied to the parent: moving a parent leaves its children in place,
		/// unlike Unity's world position.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}
		public Vector3 forward => rotation * new Vector3(0, 0, 1);
		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class Renderer : Component { public bool enabled = true; }

	public class SpriteRenderer : Renderer { }

	public class Collider : Component { public bool enabled = true; }

	public class BoxCollider : Collider { }

	public class TextMesh : Component
	{
		string shown;
		public string text { get => shown; set { shown = value; Console.WriteLine(name + " shows: " + value); } }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void Play() => Console.WriteLine(name + " plays its sound");
		public void PlayOneShot(AudioClip clip) => Console.WriteLine(name + " plays sound " + clip.name);
	}

	public class Camera : Behaviour
	{
		public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
	}

	public enum QueueMode { CompleteOthers, PlayNow = 4 }

	// A clip's length comes with the clip: the scene builder sets it; a clip without one loops.
	public class AnimationState
	{
		internal string name;
		internal float time;
		public float speed = 1;
		public float length = float.PositiveInfinity;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();
		List<AnimationState> queue = new List<AnimationState>();
		AnimationState playing;

		/// <summary>
		/// An unknown name makes a new state, so any clip can be played; Unity gives null for a
		/// clip the component lacks.
		/// </summary>
		public AnimationState this[string name] => clips.TryGetValue(name, out var s) ? s : clips[name] = new AnimationState { name = name };
		public bool isPlaying => playing != null;
		public bool IsPlaying(string name) => playing?.name == name;

		public void Play(string animation)
		{
			if (!IsPlaying(animation))
				PlayQueued(animation, QueueMode.PlayNow);
		}

		public void PlayQueued(string animation, QueueMode queue)
		{
			if (queue == QueueMode.CompleteOthers && isPlaying)
			{
				this.queue.Add(this[animation]);
				return;
			}
			this.queue.Clear();
			Begin(this[animation]);
		}

		void Begin(AnimationState clip)
		{
			playing = clip;
			clip.time = 0;
			Console.WriteLine(name + " plays " + clip.name);
		}

		internal void Advance()
		{
			if (playing == null || (playing.time += Time.deltaTime * playing.speed) < playing.length)
				return;
			playing = null;
			if (queue.Count > 0)
			{
				Begin(queue[0]);
				queue.RemoveAt(0);
			}
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Returns nothing, unlike Unity's Coroutine. Nothing but the next scene load stops a
		/// routine here when its script is destroyed or its object deactivated, while Unity stops
		/// it then.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) => Engine.Start(routine);
		public void StartCoroutine(string methodName) => Engine.Start((IEnumerator)GetType().GetMethod(methodName, Engine.Methods).Invoke(this, null), this, methodName);
		// Only coroutines started by name stop by name.
		public void StopCoroutine(string methodName) => Engine.routines.ForEach(r => { if (r.owner == this && r.name == methodName) r.e = null; });
		public void Invoke(string methodName, float time) => Engine.After(time, () => Engine.Call(this, methodName));
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		// Drawn in the editor's scene view only, never in the game: nothing to show here.
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class GUI
	{
		static HashSet<string> shown = new HashSet<string>(), last = new HashSet<string>();

		// A label is printed when it appears, not on every frame that it stays.
		public static void Label(Rect position, string text)
		{
			if (shown.Add(text) && !last.Contains(text))
				Console.WriteLine("label: " + text);
		}

		internal static void EndFrame()
		{
			(last, shown) = (shown, last);
			shown.Clear();
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(int index) => LoadLevel(Engine.Scenes[index]);
		public static void LoadLevel(string name)
		{
			if (Engine.Scenes.Contains(name))
				Engine.pending = name;
			else
				Console.WriteLine("Scene '" + name + "' couldn't be loaded: it is not in the scene list");
		}
		public static void OpenURL(string url) => Console.WriteLine("opens " + url);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key) => prefs.GetValueOrDefault(key) as int? ?? 0;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static string GetString(string key) => prefs.GetValueOrDefault(key) as string ?? "";
		public static void SetString(string key, string value) => prefs[key] = value;
		/// <summary>
		/// Nothing is written: prefs last only as long as the process, while Unity stores them on
		/// the device.
		/// </summary>
		public static void Save() { }
		public static void DeleteAll() => prefs.Clear();
	}

	public struct LayerMask
	{
		public static int NameToLayer(string layerName) => Engine.Layers.IndexOf(layerName);
	}

	public static class Physics
	{
		/// <summary>
		/// Only each collider's object position is measured against the radius, not the collider's
		/// shape as in Unity.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => Engine.Live<Collider>()
			.Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && Vector3.Distance(c.transform.position, position) <= radius).ToArray();
	}

	// The stand-in's own player loop, not Unity's API: the host sets the scenes, the layers and the
	// scene builder, then steps frames, sends the system's messages and reports contacts.
	public static class Engine
	{
		public static string[] Scenes = { };
		public static List<string> Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public static Action<string> Builder;
		internal static string pending;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static int frame;

		internal class Routine { public IEnumerator e; public float at; public int frame; public MonoBehaviour owner; public string name; }

		/// <summary>
		/// Awake, OnEnable, FixedUpdate and LateUpdate are never called, and no collisions are
		/// detected except those reported through Contact; Unity's loop does all of these.
		/// </summary>
		public static void Step(float seconds)
		{
			if (pending != null)
				Load();
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			var behaviours = Live<MonoBehaviour>();
			foreach (var b in behaviours)
				if (b.enabled && started.Add(b))
					Call(b, "Start");
			foreach (var b in behaviours)
				if (b.enabled && started.Contains(b))
					Call(b, "Update");
			foreach (var r in routines.ToArray())
				if (r.e != null && r.frame < frame && r.at <= Time.time)
					Run(r);
			routines.RemoveAll(r => r.e == null);
			foreach (var a in Live<Animation>())
				if (a.enabled)
					a.Advance();
			Send("OnGUI");
			GUI.EndFrame();
		}

		public static void Send(string message, params object[] args)
		{
			foreach (var b in Live<MonoBehaviour>())
				if (b.enabled)
					Call(b, message, args);
		}

		public static void Contact(Collider a, Collider b)
		{
			if (!a.enabled || !b.enabled)
				return;
			foreach (var (self, other) in new[] { (a, b), (b, a) })
				foreach (var m in self.gameObject.components.OfType<MonoBehaviour>().ToList())
					Call(m, "OnCollisionEnter", new Collision { collider = other });
		}

		static void Load()
		{
			Send("OnDisable");
			objects.Clear();
			routines.Clear();
			started.Clear();
			Application.loadedLevelName = pending;
			pending = null;
			Builder(Application.loadedLevelName);
		}

		internal static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

		// Messages go by name to public and private methods; what a script throws is printed.
		internal const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static void Call(Component target, string method, params object[] args)
		{
			try
			{
				target.GetType().GetMethod(method, Methods)?.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
			}
		}

		internal static void Start(IEnumerator e, MonoBehaviour owner = null, string name = null)
		{
			var r = new Routine { e = e, owner = owner, name = name };
			routines.Add(r);
			Run(r);
		}

		static void Run(Routine r)
		{
			try
			{
				if (!r.e.MoveNext())
					r.e = null;
				else
				{
					r.at = Time.time + (r.e.Current is WaitForSeconds w ? w.seconds : 0);
					r.frame = frame;
				}
			}
			catch (Exception e)
			{
				r.e = null;
				Console.WriteLine(e);
			}
		}

		internal static void After(float seconds, Action action) => Start(Wait(seconds, action));

		static IEnumerator Wait(float seconds, Action action)
		{
			yield return new WaitForSeconds(seconds);
			action();
		}
	}
}
