// A plain stand-in for the Unity engine, which is not rebuilt here: the types and members that the game's scripts use,
// and Engine, the host's side, which the start (play/) drives in place of the Unity player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public record struct Color(float r, float g, float b, float a = 1)
	{
		public static Color magenta => new Color(1, 0, 1);
		public static Color yellow => new Color(1, 0.92f, 0.016f);
		public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
	}

	public record struct Rect(float x, float y, float width, float height);

	public enum KeyCode { Space, Escape, S, L, LeftArrow, RightArrow, UpArrow, DownArrow }

	public enum Space { World, Self }

	public class Object
	{
		public string name = "";

		// A live copy of the original's GameObject with copies of its components, placed there.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = new GameObject(source.tag);
			copy.components.Clear();
			foreach (Component component in source.components)
			{
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.live.Add(copy);
			return original is GameObject ? copy : copy.GetComponent(original.GetType());
		}

		// The object goes at the end of the frame in which t seconds have passed.
		public static void Destroy(Object obj, float t = 0)
		{
			// Only a GameObject can be destroyed here: passing a component fails the cast and
			// throws, whereas Unity removes just that component.
			Engine.doomed[(GameObject)obj] = Engine.time + t;
		}
	}

	public class GameObject : Object
	{
		public string tag;
		internal List<Component> components = new List<Component>();
		internal bool? visible;

		public GameObject(string tag = "Untagged")
		{
			this.tag = tag;
			AddComponent<Transform>();
		}

		public Transform transform => (Transform)GetComponent(typeof(Transform));
		public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
		public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		/// <summary>
		/// A tag that no live object carries gives null here, even a tag that was never defined,
		/// unlike Unity, which throws for an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.live.FirstOrDefault(g => g.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;

		// Every rotation is the identity, so the object's own axes are the world's.
		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position = position + translation;
		}
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1);
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Collider : Component
	{
		public float radius = 0.5f;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		// With a mass of 1 and the identity rotation, the force adds force * time to the velocity.
		public void AddRelativeForce(Vector3 force)
		{
			velocity = velocity + force * Time.deltaTime;
		}
	}

	// An orthographic camera: half the view's height is orthographicSize world units.
	public class Camera : Component
	{
		public float orthographicSize = 10;

		/// <summary>
		/// This takes the first live object with any Camera component and ignores its tag, whereas
		/// Unity's main camera is the first enabled one tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.live.Select(g => (Camera)g.GetComponent(typeof(Camera))).FirstOrDefault(c => c != null);

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 centre = transform.position;
			float halfWidth = orthographicSize * Screen.width / Screen.height;
			return new Vector3(centre.x + (position.x / Screen.width * 2 - 1) * halfWidth, centre.y + (position.y / Screen.height * 2 - 1) * orthographicSize, centre.z + position.z);
		}
	}

	public class MonoBehaviour : Component
	{
		// Runs the routine up to its first yield, then goes on with it frame by frame.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { routine = routine, owner = this };
			Engine.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal double resumeAt;
		internal Coroutine waitingFor;
		internal bool done;

		internal bool Ready => Engine.live.Contains(owner.gameObject) && (waitingFor == null || waitingFor.done) && Engine.time + 1e-6 >= resumeAt;

		internal void Step()
		{
			done = !routine.MoveNext();
			waitingFor = done ? null : routine.Current as Coroutine;
			if (!done && routine.Current is WaitForSeconds wait)
			{
				resumeAt = Engine.time + wait.seconds;
			}
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class GUISkin : Object
	{
		public Font font;
	}

	public class GUIStyle
	{
	}

	public class Font : Object
	{
	}

	// What OnGUI draws goes into Engine.drawn; a click or typed text reaches the next frame's OnGUI.
	public static class GUI
	{
		static readonly GUISkin defaultSkin = new GUISkin();
		static GUISkin current = defaultSkin;

		public static GUISkin skin
		{
			get => current;
			set => current = value ?? defaultSkin;
		}

		public static void Label(Rect position, string text)
		{
			Engine.drawn.Add("label: " + text);
		}

		public static bool Button(Rect position, string text)
		{
			Engine.drawn.Add("button: " + text);
			return Engine.clicked == text;
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			text = Engine.typed ?? text;
			text = text.Length > maxLength ? text.Substring(0, maxLength) : text;
			Engine.drawn.Add("field: " + text);
			return text;
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Time
	{
		public static float deltaTime = 0.02f;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Engine.held.Contains(key);

		/// <summary>
		/// Keys give -1, 0 or 1 at once with no smoothing, and any name other than Horizontal reads
		/// the up and down arrows. Unity ramps axis values and throws for an axis that is not set
		/// up.
		/// </summary>
		public static float GetAxis(string axisName) => axisName == "Horizontal" ? Axis(KeyCode.RightArrow, KeyCode.LeftArrow) : Axis(KeyCode.UpArrow, KeyCode.DownArrow);

		static float Axis(KeyCode positive, KeyCode negative) => (GetKey(positive) ? 1 : 0) - (GetKey(negative) ? 1 : 0);
	}

	public static class Application
	{
		public static int loadedLevel;

		// Scene index replaces the current one at the end of the frame.
		public static void LoadLevel(int index) => Engine.levelToLoad = index;
	}

	// Not Unity's: the host's side, which holds the live scene, runs its frames and takes the player's input.
	public static class Engine
	{
		public static Func<int, List<GameObject>> scenes;
		public static List<GameObject> live = new List<GameObject>();
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static string clicked, typed;
		public static List<string> drawn = new List<string>();
		internal static double time;
		internal static int? levelToLoad;
		internal static Dictionary<GameObject, double> doomed = new Dictionary<GameObject, double>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void LoadLevel(int index)
		{
			live = scenes(index);
			Application.loadedLevel = index;
			drawn.Clear();
			doomed.Clear();
			coroutines.Clear();
			started.Clear();
		}

		static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects) => objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		// Calls the message on each behaviour that declares it, as Unity finds them: by name.
		static void Send(IEnumerable<MonoBehaviour> behaviours, string message, params object[] args)
		{
			foreach (MonoBehaviour behaviour in behaviours)
			{
				// GetMethod with just a name finds only public methods, so a private Start or
				// Update is never called here, though Unity calls private message methods.
				object result = behaviour.GetType().GetMethod(message)?.Invoke(behaviour, args);
				if (message == "Start" && result is IEnumerator routine)
				{
					behaviour.StartCoroutine(routine);
				}
			}
		}

		public static void RunFrame()
		{
			Send(Behaviours(live).Where(started.Add), "Start");
			Send(Behaviours(live), "FixedUpdate");
			foreach (GameObject g in live.Where(g => g.rigidbody != null))
			{
				g.transform.position = g.transform.position + g.rigidbody.velocity * Time.deltaTime;
			}
			Triggers();
			Send(Behaviours(live), "Update");
			foreach (Coroutine coroutine in coroutines.ToList().Where(c => !c.done && c.Ready))
			{
				coroutine.Step();
			}
			drawn.Clear();
			Send(Behaviours(live), "OnGUI");
			clicked = typed = null;
			Camera camera = Camera.main;
			if (camera != null)
			{
				Vector3 low = camera.ScreenToWorldPoint(new Vector3(0, 0, 0)), high = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
				foreach (GameObject g in live.Where(g => g.renderer != null).ToList())
				{
					Vector3 p = g.transform.position;
					bool inView = p.x > low.x - 0.5f && p.x < high.x + 0.5f && p.y > low.y - 0.5f && p.y < high.y + 0.5f;
					if (g.visible == true && !inView)
					{
						Send(Behaviours(new[] { g }), "OnBecameInvisible");
					}
					g.visible = inView;
				}
			}
			time += Time.deltaTime;
			foreach (GameObject g in doomed.Where(d => d.Value <= time + 1e-6).Select(d => d.Key).ToList())
			{
				live.Remove(g);
				doomed.Remove(g);
			}
			if (levelToLoad is int level)
			{
				levelToLoad = null;
				LoadLevel(level);
			}
		}

		// OnTriggerEnter on both sides when two colliders begin to overlap.
		static void Triggers()
		{
			List<Collider> colliders = live.Select(g => (Collider)g.GetComponent(typeof(Collider))).Where(c => c != null).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Vector3 pa = a.transform.position, pb = b.transform.position;
					float reach = a.radius + b.radius;
					// Any two colliders count as overlapping when their squares on x and y meet,
					// ignoring z. Unity needs a trigger collider and a Rigidbody, and it tests the
					// real shapes in three dimensions.
					if (Math.Abs(pa.x - pb.x) < reach && Math.Abs(pa.y - pb.y) < reach && now.Add((a, b)) && !touching.Contains((a, b)))
					{
						Send(Behaviours(new[] { a.gameObject }), "OnTriggerEnter", b);
						Send(Behaviours(new[] { b.gameObject }), "OnTriggerEnter", a);
					}
				}
			}
			touching = now;
		}
	}
}
