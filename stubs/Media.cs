// Stand-in for the engine's plain data and media components (UnityEngine): vectors, colours,
// textures, materials, bodies that keep the forces given them, animators and sound sources.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public override string ToString()
		{
			return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	// Kept as the Euler angles it was made from.
	public struct Quaternion
	{
		public float x, y, z;

		public static Quaternion identity { get { return new Quaternion(); } }

		public static Quaternion Euler(float x, float y, float z)
		{
			return new Quaternion { x = x, y = y, z = z };
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			// Never returns max here, whereas Unity's float Range can.
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public class Texture2D : Object
	{
	}

	public class Material
	{
		public Texture2D mainTexture;
		public Color color;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string name, Color value)
		{
			colors[name] = value;
		}

		public Color GetColor(string name)
		{
			return colors[name];
		}

		internal Material Copy()
		{
			Material copy = (Material)MemberwiseClone();
			copy.colors = new Dictionary<string, Color>(colors);
			return copy;
		}
	}

	public class Renderer : Component
	{
		public Material material = new Material();

		internal override Component Copy()
		{
			Renderer copy = (Renderer)base.Copy();
			copy.material = material.Copy();
			return copy;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 force, torque;

		public void AddForce(Vector3 force)
		{
			// Forces and torques only add up here; unlike Unity's physics, nothing moves the body.
			this.force = this.force + force;
		}

		public void AddTorque(float x, float y, float z)
		{
			torque = torque + new Vector3(x, y, z);
		}
	}

	public class Animator : Component
	{
		public float speed = 1;
		Dictionary<string, int> integers = new Dictionary<string, int>();

		public void SetInteger(string name, int value)
		{
			integers[name] = value;
		}

		public int GetInteger(string name)
		{
			return integers.GetValueOrDefault(name);
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	// Plays in real time: a pause of the game does not hold it.
	public class AudioSource : Component
	{
		public AudioClip clip, oneShot;
		public bool loop;
		public float volume = 1, oneShotVolume;
		float? playedAt, oneShotAt;

		public bool isPlaying { get { return playedAt != null && (loop || Time.unscaledTime - playedAt < clip.length); } }
		public bool oneShotPlaying { get { return Time.unscaledTime - oneShotAt < oneShot?.length; } }

		public void Play()
		{
			playedAt = Time.unscaledTime;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			oneShot = clip;
			oneShotVolume = volumeScale;
			oneShotAt = Time.unscaledTime;
		}
	}
}
