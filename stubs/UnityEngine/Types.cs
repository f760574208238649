/*
 * Stand-in for the Unity engine: the value types, components, input, GUI, time and services that
 * the game's scripts call. Nothing is drawn or simulated; each part keeps what it was given, and
 * the host sets the input and reads the frame's GUI list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();
		public void Normalize() => this = normalized;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

		// Turns the direction and blends the length, as Unity's Slerp does for vectors.
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			Vector3 na = a.normalized, nb = b.normalized;
			float dot = Math.Clamp(na.x * nb.x + na.y * nb.y + na.z * nb.z, -1, 1);
			var side = (nb - na * dot).normalized;
			if (a.magnitude < 1e-5f || b.magnitude < 1e-5f || side.magnitude == 0) return Lerp(a, b, t);
			float angle = MathF.Acos(dot) * t;
			return (na * MathF.Cos(angle) + side * MathF.Sin(angle)) * (a.magnitude + (b.magnitude - a.magnitude) * t);
		}

		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public override string ToString() => $"({x}, {y}, {width}, {height})";
	}

	public static class Mathf
	{
		public static float Round(float f) => MathF.Round(f);
		public static int RoundToInt(float f) => (int)MathF.Round(f);
		public static float Abs(float f) => MathF.Abs(f);
		public static float Sin(float f) => MathF.Sin(f);
	}

	public static class Random
	{
		static readonly System.Random random = new();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public class Texture : Object { }
	public class AnimationClip : Object { }
	public class Material { public Texture mainTexture; }
	public class Rigidbody : Component { }
	public class Collider : Behaviour { }
	public class Collision { public Collider collider; }
	public class Renderer : Behaviour { public Material material = new(); }
	public class AudioSource : Behaviour { public int played; public void Play() => played++; }
	public class Animation : Behaviour { public string crossFaded; public void CrossFade(string name) => crossFaded = name; }

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;

		// pixelInset placed at the position times the screen size; the host reads it too.
		public Rect screenRect => new Rect(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);

		public bool HitTest(Vector3 p)
		{
			var r = screenRect;
			return p.x >= r.x && p.x < r.x + r.width && p.y >= r.y && p.y < r.y + r.height;
		}
	}

	public class GUIText : Behaviour { public string text; }

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
	}

	public enum TextAnchor { MiddleLeft, MiddleRight }

	// No drawing: each call adds a line (texture name or text, with its rect) to the frame's list.
	public static class GUI
	{
		public static List<string> list = new();
		public static int depth;
		public static void DrawTexture(Rect position, Texture image) => list.Add(image?.name + " " + position);
		public static void Label(Rect position, string text, GUIStyle style) => list.Add(text + " " + position);
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }
	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	// Set by the host for the coming frame.
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Dictionary<string, float> axes = new();
		public static HashSet<KeyCode> keys = new();
		public static Vector3 mousePosition;
		public static bool mouseDown, mouseUp;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static float GetAxis(string name) => axes.GetValueOrDefault(name);
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

		// A moved or new touch stands still next frame and an ended one is gone; the mouse press and release last one frame.
		internal static void NextFrame()
		{
			mouseDown = mouseUp = false;
			touches = touches.Where(t => t.phase < TouchPhase.Ended).Select(t => new Touch { position = t.position, phase = TouchPhase.Stationary }).ToArray();
		}
	}

	public static class Screen
	{
		public static int width = 1280, height = 720, sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	// A fixed step of 1/50 s a frame; fixedTime stands still while timeScale is 0.
	public static class Time
	{
		internal static int frames, fixedFrames;
		public static float timeScale = 1;
		public static float realtimeSinceStartup => frames / 50f;
		public static float fixedTime => fixedFrames / 50f;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Resources
	{
		// No art ships: a blank texture with that name.
		public static Object Load(string name) => new Texture { name = name };
	}

	// A real HTTP GET.
	public class WWW
	{
		static readonly HttpClient http = new();
		readonly Task<string> request;
		public WWW(string url) => request = http.GetStringAsync(url);
		public bool isDone => request.IsCompleted;
		public string text => request.IsCompletedSuccessfully ? request.Result : "";
		public string error => request.IsFaulted ? request.Exception.GetBaseException().Message : null;
	}

	// Reaches a plain .NET object that the host registers for a class and static field.
	public class AndroidJavaObject
	{
		internal object target;
		public T Call<T>(string method, params object[] args) => (T)target.GetType().GetMethod(method).Invoke(target, args);
		public void Call(string method, params object[] args) => Call<object>(method, args);
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		static readonly Dictionary<string, object> statics = new();
		readonly string className;
		public AndroidJavaClass(string className) => this.className = className;
		public static void Register(string className, string field, object value) => statics[className + "." + field] = value;
		public T GetStatic<T>(string field) where T : AndroidJavaObject, new() => new T { target = statics[className + "." + field] };
	}
}

namespace UnityEngine.Flash
{
	// Asks the web page that the host plugs in, and hands it statements.
	public static class ActionScript
	{
		public static Func<string, object> page;
		public static T Expression<T>(string expression) => (T)Convert.ChangeType(page(expression), typeof(T));
		public static void Statement(string code) => page(code);
	}
}
