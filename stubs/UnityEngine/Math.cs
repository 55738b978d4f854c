/*
 * Stand-in for the Unity engine, written from the callers in src/: vectors, rotations, colours and
 * the Mathf and Random helpers the scripts use.
 */
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 forward => new Vector3 (0, 0, 1);
		public static Vector3 right => new Vector3 (1, 0, 0);
		internal static Vector3 up => new Vector3 (0, 1, 0);

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		internal static Vector3 Scale (Vector3 a, Vector3 b) => new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
		internal static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	/// <summary>
	/// A unit quaternion. Euler angles follow Unity's order: Z, then X, then Y, read back in 0..360.
	/// </summary>
	public struct Quaternion
	{
		public float x, y, z, w;

		internal Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion (0, 0, 0, 1);

		public static Quaternion Euler (float x, float y, float z) => Axis (y, Vector3.up) * Axis (x, Vector3.right) * Axis (z, Vector3.forward);

		static Quaternion Axis (float degrees, Vector3 a)
		{
			float half = degrees * Mathf.Deg2Rad / 2, s = MathF.Sin (half);
			return new Quaternion (a.x * s, a.y * s, a.z * s, MathF.Cos (half));
		}

		public Vector3 eulerAngles
		{
			get
			{
				Vector3 f = this * Vector3.forward, r = this * Vector3.right, u = this * Vector3.up;
				return new Vector3 (Degrees (MathF.Asin (Math.Clamp (-f.y, -1f, 1f))), Degrees (MathF.Atan2 (f.x, f.z)), Degrees (MathF.Atan2 (r.y, u.y)));
			}
			set { this = Euler (value.x, value.y, value.z); }
		}

		static float Degrees (float radians) => Mathf.Repeat (radians / Mathf.Deg2Rad, 360);

		internal static Quaternion Inverse (Quaternion q) => new Quaternion (-q.x, -q.y, -q.z, q.w);

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3 (q.x, q.y, q.z), t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white => new Color (1, 1, 1);
		public static Color grey => new Color (0.5f, 0.5f, 0.5f);
	}

	public static class Mathf
	{
		internal const float Deg2Rad = MathF.PI / 180;

		public static float Clamp (float value, float min, float max) => value < min ? min : value > max ? max : value;

		public static float Repeat (float t, float length) => t - MathF.Floor (t / length) * length;
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random ();

		/// <summary>
		/// This stub never returns 1, since System.Random.NextDouble stays below 1. Unity's
		/// Random.value includes 1, so here the float Range never reaches max.
		/// </summary>
		public static float value => (float) generator.NextDouble ();

		public static float Range (float min, float max) => min + value * (max - min);

		/// <summary>The max is left out.</summary>
		public static int Range (int min, int max) => generator.Next (min, max);

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new Vector3 (Range (-1f, 1f), Range (-1f, 1f), Range (-1f, 1f));
				while (v.x * v.x + v.y * v.y + v.z * v.z > 1);
				return v;
			}
		}
	}
}
