/*
 * Stand-in for the Unity engine: objects, components, messages, scenes and the frame loop, as far
 * as the game's scripts and a host need them. No rendering and no physics; positions are world
 * positions only.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	/// <summary>
	/// Game objects, components and the frame loop for the scripts, driven by the host one Frame at
	/// a time, with messages found by reflection. Unlike Unity, scenes are not loaded from assets:
	/// LoadLevel kills every object whose root is not kept and calls the host's sceneBuilder.
	/// </summary>
	public class Object
	{
		public virtual string name { get; set; }
		internal virtual bool alive => true;

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a is { alive: true } ? a : null, b is { alive: true } ? b : null);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object o)
		{
			// Destroy acts at once here, removing the object or component before the call returns,
			// while Unity delays destruction until after the current Update loop.
			if (o is GameObject g) g.Kill();
			else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
		}

		public static void DontDestroyOnLoad(Object o) => (o as GameObject ?? ((Component)o).gameObject).keep = true;

		// The components of type T on active objects.
		public static T[] FindObjectsOfType<T>() where T : Component => GameObject.all.Where(g => g.active).SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new();
		internal List<Component> components = new();
		internal bool dead, keep;
		public bool active = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		internal override bool alive => !dead;
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		internal T Get<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public Rigidbody rigidbody => Get<Rigidbody>();
		public Renderer renderer => Get<Renderer>();

		// Only active objects are found.
		public static GameObject Find(string name) => all.FirstOrDefault(g => g.active && g.name == name);

		public void SendMessage(string method, object arg = null)
		{
			// A message with no receiver is silently dropped here, where Unity's default logs an
			// error.
			if (active) foreach (var b in components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList()) Engine.Call(b, method, arg);
		}

		internal void Kill()
		{
			if (dead) return;
			dead = true;
			all.Remove(this);
			foreach (var child in transform.children.ToList()) child.gameObject.Kill();
			transform.parent = null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool destroyed;
		internal override bool alive => !destroyed && gameObject.alive;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public bool active { get => gameObject.active; set => gameObject.active = value; }
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Renderer renderer => gameObject.renderer;
		public Collider collider => gameObject.Get<Collider>();
		public AudioSource audio => gameObject.Get<AudioSource>();
		public Animation animation => gameObject.Get<Animation>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		// Runs to the first yield now; a yielded WWW holds the routine until it is done.
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext()) Engine.routines.Add((this, routine));
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation, localRotation;
		internal List<Transform> children = new();
		Transform parentTransform;

		public Transform parent
		{
			get => parentTransform;
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}

		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
		public void Translate(Vector3 v) => position += v;

		public void LookAt(Vector3 target)
		{
			var f = (target - position).normalized;
			float yaw = MathF.Atan2(f.x, f.z) / 2, pitch = -MathF.Asin(f.y) / 2;
			rotation = new Quaternion(MathF.Cos(yaw) * MathF.Sin(pitch), MathF.Sin(yaw) * MathF.Cos(pitch), -MathF.Sin(yaw) * MathF.Sin(pitch), MathF.Cos(yaw) * MathF.Cos(pitch));
		}
	}

	// What the host calls: one frame at a time, and a reset between runs.
	public static class Engine
	{
		internal static List<(MonoBehaviour owner, IEnumerator routine)> routines = new();
		static FrameContext context = new();

		public static void Frame()
		{
			SynchronizationContext.SetSynchronizationContext(context);
			while (context.posted.TryDequeue(out var post)) Run(() => { post.Invoke(); return true; }, "a posted callback");
			// Awake waits for the next Frame here, whereas Unity calls it as soon as the component
			// is added to an active object.
			foreach (var b in Live()) if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			foreach (var b in Live()) if (!b.started) { b.started = true; Call(b, "Start"); }
			if (Input.mouseDown) foreach (var t in Object.FindObjectsOfType<GUITexture>().Where(t => t.enabled && t.HitTest(Input.mousePosition))) t.gameObject.SendMessage("OnMouseDown");
			// FixedUpdate runs exactly once per frame here, not the varying count Unity uses to
			// keep a fixed timestep.
			if (Time.timeScale != 0) foreach (var b in Live()) Call(b, "FixedUpdate");
			foreach (var b in Live()) Call(b, "Update");
			foreach (var r in routines.ToList())
				if (r.owner == null || !(r.routine.Current is WWW w && !w.isDone) && !Run(r.routine.MoveNext, r.owner.GetType().Name + " coroutine")) routines.Remove(r);
			GUI.list.Clear();
			foreach (var b in Live()) Call(b, "OnGUI");
			Time.frames++;
			if (Time.timeScale != 0) Time.fixedFrames++;
			Input.NextFrame();
		}

		public static void Reset()
		{
			foreach (var g in GameObject.all.ToList()) g.Kill();
			routines.Clear();
			context = new FrameContext();
			Time.frames = Time.fixedFrames = 0;
			Time.timeScale = 1;
			Input.touches = new Touch[0];
			Input.axes.Clear();
			Input.keys.Clear();
			GUI.list.Clear();
			Application.openedURL = null;
			Application.sceneBuilder = null;
		}

		static IEnumerable<MonoBehaviour> Live() => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.alive && b.enabled && b.active);

		// Finds the message by name, private ones too; an exception is printed and the frame goes on.
		internal static void Call(MonoBehaviour b, string message, object arg = null)
		{
			var m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) Run(() => { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); return true; }, b.GetType().Name + "." + message);
		}

		static bool Run(Func<bool> f, string where)
		{
			try { return f(); }
			catch (Exception e)
			{
				e = e is TargetInvocationException t ? t.InnerException : e;
				Debug.Log(e.GetType().Name + " in " + where + ": " + e.Message);
				return false;
			}
		}

		// The frame thread's context: what other threads post runs at the next frame.
		class FrameContext : SynchronizationContext
		{
			internal ConcurrentQueue<Action> posted = new();
			public override void Post(SendOrPostCallback d, object state) => posted.Enqueue(() => d(state));
		}
	}

	public static class Application
	{
		public static Action<string> sceneBuilder;
		public static string openedURL;

		// Scenes are not written: every object not kept by DontDestroyOnLoad goes, then the host builds the scene.
		public static void LoadLevel(string name)
		{
			foreach (var g in GameObject.all.ToList())
			{
				var root = g.transform;
				while (root.parent != null) root = root.parent;
				if (!root.gameObject.keep) g.Kill();
			}
			sceneBuilder?.Invoke(name);
		}

		public static void OpenURL(string url)
		{
			openedURL = url;
			Debug.Log("OpenURL " + url);
		}
	}
}
