// Stand-in for the engine's math types (Vector3, Vector2, Quaternion, Color, Rect, Mathf, Random):
// only the members the scripts call, plus internal helpers the stand-in itself needs.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

		public Vector3 normalized
		{
			get { float m = magnitude; return m > 1e-5f ? this * (1 / m) : new Vector3(0, 0, 0); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		internal static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		internal static Vector3 Unscale(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));
		internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public override string ToString() => string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public float magnitude => (float)Math.Sqrt(x * x + y * y);

		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
	}

	public struct Quaternion
	{
		internal float x, y, z, w;

		internal Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		internal static Quaternion identity => new Quaternion(0, 0, 0, 1);

		/// <summary>Rotates about Z, then X, then Y, as the engine does.</summary>
		public static Quaternion Euler(float x, float y, float z) =>
			Mul(AngleAxis(y, new Vector3(0, 1, 0)), Mul(AngleAxis(x, new Vector3(1, 0, 0)), AngleAxis(z, new Vector3(0, 0, 1))));

		public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

		internal static Quaternion AngleAxis(float deg, Vector3 axis)
		{
			double h = deg * Math.PI / 360;
			Vector3 n = axis.normalized * (float)Math.Sin(h);
			return new Quaternion(n.x, n.y, n.z, (float)Math.Cos(h));
		}

		internal static Quaternion Mul(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		internal Quaternion Inverse() => new Quaternion(-x, -y, -z, w);

		internal Vector3 Rotate(Vector3 v)
		{
			Vector3 q = new Vector3(x, y, z);
			Vector3 t = Vector3.Cross(q, v) * 2;
			return v + t * w + Vector3.Cross(q, t);
		}

		/// <summary>Euler angles in [0, 360), in the order Euler builds them.</summary>
		internal Vector3 eulerAngles
		{
			get
			{
				float r02 = 2 * (x * z + y * w), r12 = 2 * (y * z - x * w), r22 = 1 - 2 * (x * x + y * y);
				float r10 = 2 * (x * y + z * w), r11 = 1 - 2 * (x * x + z * z);
				float r00 = 1 - 2 * (y * y + z * z), r20 = 2 * (x * z - y * w);
				double ex = Math.Asin(Math.Clamp(-r12, -1f, 1f)), ey, ez;
				if (Math.Abs(r12) < 0.99999f)
				{
					ey = Math.Atan2(r02, r22);
					ez = Math.Atan2(r10, r11);
				}
				else
				{
					ey = Math.Atan2(-r20, r00);
					ez = 0;
				}
				return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
			}
		}

		static float Wrap(double rad)
		{
			double d = rad * 180 / Math.PI % 360;
			if (d < 0) d += 360;
			return d > 359.9995 ? 0 : (float)d;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color operator -(Color p, Color q) => new Color(p.r - q.r, p.g - q.g, p.b - q.b, p.a - q.a);
		public static Color operator +(Color p, Color q) => new Color(p.r + q.r, p.g + q.g, p.b + q.b, p.a + q.a);
		public static Color operator *(Color p, float d) => new Color(p.r * d, p.g * d, p.b * d, p.a * d);
	}

	public struct Rect
	{
		internal float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Ray
	{
		internal Vector3 origin, direction;

		internal Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	/// <summary>
	/// No members in this stub, unlike Unity's RaycastHit, which carries point, normal, distance
	/// and collider.
	/// </summary>
	public struct RaycastHit
	{
	}

	public struct Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180);
		public const float Rad2Deg = (float)(180 / Math.PI);

		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Abs(float f) => Math.Abs(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
	}

	/// <summary>Seeded by the host (Engine.Reset).</summary>
	public static class Random
	{
		internal static System.Random rng = new System.Random(1);

		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		/// <summary>
		/// Never returns max in this stub, unlike Unity, whose float Range includes both ends.
		/// </summary>
		public static float Range(float min, float max) => min + (max - min) * (float)rng.NextDouble();
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		/// <summary>
		/// The bounds are dropped in this stub, unlike Unity, which keeps them in the attribute's
		/// min and max fields.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}
}
