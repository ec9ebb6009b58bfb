// Stand-in for the Unity engine's values (UnityEngine: Vector2, Vector3, Color, Quaternion, Bounds,
// Mathf): only the members that the project's code and the engine stand-in use.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get
			{
				return new Vector3(0, 0, 0);
			}
		}

		public static Vector3 one
		{
			get
			{
				return new Vector3(1, 1, 1);
			}
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		internal static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		/// <summary>
		/// a / b by component; 0 where b is 0 (a parent scaled to nothing).
		/// </summary>
		internal static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	/// <summary>
	/// Rotations are not modelled: only the identity is named.
	/// </summary>
	public struct Quaternion
	{
		public static Quaternion identity
		{
			get
			{
				return new Quaternion();
			}
		}
	}

	/// <summary>
	/// The extent of a mesh (text or sprite).
	/// </summary>
	public struct Bounds
	{
		internal Bounds(Vector3 size)
		{
			this.size = size;
		}

		public Vector3 size { get; private set; }
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{
			return System.Math.Abs(f);
		}

		public static int RoundToInt(float f)
		{
			return (int)System.Math.Round(f, System.MidpointRounding.ToEven);
		}
	}
}
