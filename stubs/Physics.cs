// Stand-in for the engine's input, camera and physics look-ups (UnityEngine): the host sets the
// touch and key of each frame; screen x,y are world x,y and the camera looks along +z.
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public TouchPhase phase;
	}

	public static class Input
	{
		public static int touchCount;
		public static Touch touch;
		public static Vector3 mousePosition;
		public static KeyCode key;
		internal static KeyCode lastKey;

		public static Touch GetTouch(int index)
		{
			return touch;
		}

		// True only on the first frame the key is held.
		public static bool GetKeyDown(KeyCode code)
		{
			return key == code && lastKey != code;
		}
	}

	public class Camera : Component
	{
		public static Camera main
		{
			get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); }
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray { origin = position };
		}
	}

	// Always looks along +z.
	public struct Ray
	{
		public Vector3 origin;
	}

	public struct RaycastHit
	{
		public Transform transform;
		public Collider collider;
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public static class Physics
	{
		// The nearest collider whose box (position ± localScale/2) the ray crosses.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			Collider hit = Engine.Objects.Where(o => !o.destroyed).Select(o => o.GetComponent<Collider>())
				.Where(c => c != null && Crosses(c.transform, ray.origin))
				.OrderBy(c => c.transform.position.z - c.transform.localScale.z / 2).FirstOrDefault();
			hitInfo = new RaycastHit { transform = hit?.transform, collider = hit };
			return hit != null;
		}

		static bool Crosses(Transform box, Vector3 point)
		{
			return System.Math.Abs(point.x - box.position.x) <= box.localScale.x / 2 && System.Math.Abs(point.y - box.position.y) <= box.localScale.y / 2;
		}
	}
}
