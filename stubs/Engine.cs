// Stand-in for the game engine (UnityEngine): objects, components, their lifecycle, coroutines,
// time and level loading, as the game's scripts use them. The host drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static Object Instantiate(Object original)
		{
			Transform source = Engine.ObjectOf(original).transform;
			return Instantiate(original, source.position, source.rotation);
		}

		// The copy is placed before its Awake runs; Start comes before its first Update.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = Engine.ObjectOf(original);
			GameObject copy = Engine.Copy(source, source.name + "(Clone)");
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (MonoBehaviour behaviour in copy.transform.GetComponentsInChildren<MonoBehaviour>())
			{
				Engine.Call(behaviour, "Awake");
			}
			return original is Component component ? copy.components[source.components.IndexOf(component)] : copy;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0);
		}

		// The object still takes part in the rest of this frame and leaves the scene at its end.
		public static void Destroy(Object obj, float t)
		{
			// A component passed here becomes a null entry, unlike Unity, which removes just that
			// component from its object.
			Engine.timed.Add((obj as GameObject, Time.time + t));
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool destroyed;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			return Engine.Objects.FirstOrDefault(o => !o.destroyed && o.tag == tag);
		}

		// Private receivers are reached too; a destroyed object gets nothing.
		public void SendMessage(string methodName, params object[] args)
		{
			// If no receiver has the method, nothing happens, unlike Unity's default, which logs
			// an error.
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				Engine.Call(behaviour, methodName, args);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = gameObject.components.OfType<T>().ToList();
			foreach (Transform child in transform.children)
			{
				found.AddRange(child.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}

		internal virtual Component Copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		// Turns the position about the axis through point by angle degrees.
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			// Only the position turns here; Unity's RotateAround also turns the rotation.
			Vector3 k = axis * (1 / axis.magnitude);
			Vector3 v = position - point;
			float cos = (float)Math.Cos(angle * Math.PI / 180), sin = (float)Math.Sin(angle * Math.PI / 180);
			Vector3 cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
			float dot = k.x * v.x + k.y * v.y + k.z * v.z;
			position = point + v * cos + cross * sin + k * (dot * (1 - cos));
		}

		internal override Component Copy()
		{
			Transform copy = (Transform)base.Copy();
			copy.children = new List<Transform>();
			copy.parentTransform = null;
			return copy;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Run(this, routine);
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
		}

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.started = false;
			return copy;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
		public static float time;
		public static float unscaledTime;
	}

	public enum RuntimePlatform { Android }

	public static class Application
	{
		public static string loadedLevelName { get { return Engine.Level; } }
		public static int loadedLevel { get { return Array.IndexOf(Engine.Levels, Engine.Level); } }
		/// <summary>
		/// Always Android in this stub.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		// The save folder: GAME_SAVE_DIR, or save/ under the working folder.
		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory(Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? "save").FullName; }
		}

		public static void LoadLevel(string name)
		{
			Engine.next = name;
		}

		public static void LoadLevel(int index)
		{
			Engine.next = Engine.Levels[index];
		}

		public static void Quit()
		{
			Engine.Quit = true;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	/// <summary>
	/// The engine's player loop and scene loading, driven by the host.
	/// </summary>
	public static class Engine
	{
		public static string[] Levels;
		public static Action<string> Build;
		public static string Level;
		public static bool Quit;
		public static List<GameObject> Objects = new List<GameObject>();
		internal static string next;
		internal static List<(GameObject obj, float at)> timed = new List<(GameObject, float)>();
		static List<(MonoBehaviour owner, IEnumerator routine, float at, int frame)> routines = new List<(MonoBehaviour, IEnumerator, float, int)>();
		static int frame;

		// The old scene goes, the new one is built, then every Awake runs.
		public static void Load(string level)
		{
			Objects.ForEach(o => o.destroyed = true);
			Objects.Clear();
			routines.Clear();
			timed.Clear();
			Level = level;
			next = null;
			Build(level);
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				Call(behaviour, "Awake");
			}
		}

		public static void Frame(float dt)
		{
			frame++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += dt;
			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
			{
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			behaviours.ForEach(b => Call(b, "Update"));
			foreach (var routine in routines.ToList().Where(r => r.frame < frame && Time.time >= r.at))
			{
				routines.Remove(routine);
				Run(routine.owner, routine.routine);
			}
			foreach (var destroy in timed.ToList().Where(d => Time.time >= d.at))
			{
				timed.Remove(destroy);
				Kill(destroy.obj);
			}
			Objects.Where(o => o.destroyed).ToList().ForEach(o => o.transform.parent = null);
			Objects.RemoveAll(o => o.destroyed);
			Input.lastKey = Input.key;
			Input.key = KeyCode.None;
			Input.touchCount = 0;
			if (next != null)
			{
				Load(next);
			}
		}

		// A contact as the physics engine reports it, to both objects.
		public static void Contact(GameObject a, GameObject b)
		{
			Collider colliderA = a.GetComponent<Collider>(), colliderB = b.GetComponent<Collider>();
			ContactPoint[] contacts = { new ContactPoint { point = (a.transform.position + b.transform.position) * 0.5f } };
			if (colliderA.isTrigger || colliderB.isTrigger)
			{
				a.SendMessage("OnTriggerEnter", colliderB);
				b.SendMessage("OnTriggerEnter", colliderA);
			}
			else
			{
				a.SendMessage("OnCollisionEnter", new Collision { gameObject = b, contacts = contacts });
				b.SendMessage("OnCollisionEnter", new Collision { gameObject = a, contacts = contacts });
			}
		}

		// Steps a coroutine to its next yield; it waits while its object lives.
		internal static void Run(MonoBehaviour owner, IEnumerator routine)
		{
			if (owner.gameObject.destroyed || !Try(() => routine.MoveNext()))
			{
				return;
			}
			routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), frame));
		}

		internal static void Call(MonoBehaviour behaviour, string name, params object[] args)
		{
			MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			// A receiver whose parameter count differs from the arguments is skipped. An
			// OnCollisionEnter declared without its Collision parameter is never called here,
			// although Unity calls it.
			if (!behaviour.gameObject.destroyed && method != null && method.GetParameters().Length == args.Length)
			{
				Try(() =>
				{
					method.Invoke(behaviour, args);
					return true;
				});
			}
		}

		// As in the engine, a script's exception is logged and the frame goes on.
		static bool Try(Func<bool> step)
		{
			try
			{
				return step();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine((e.InnerException ?? e).ToString());
				return false;
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			return Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static GameObject ObjectOf(Object original)
		{
			return original as GameObject ?? ((Component)original).gameObject;
		}

		internal static void Kill(GameObject obj)
		{
			obj.destroyed = true;
			obj.transform.children.ForEach(child => Kill(child.gameObject));
		}

		internal static GameObject Copy(GameObject source, string name)
		{
			GameObject copy = new GameObject(name) { tag = source.tag };
			copy.components = source.components.Select(c => c.Copy()).ToList();
			copy.components.ForEach(c => c.gameObject = copy);
			copy.transform = copy.GetComponent<Transform>();
			foreach (Transform child in source.transform.children)
			{
				Copy(child.gameObject, child.name).transform.parent = copy.transform;
			}
			return copy;
		}
	}
}
