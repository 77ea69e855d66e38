// A stand-in for the Unity engine, not the engine: the value types that the scripts use, in Unity's conventions
// (Y up, Z forward, degrees), their arithmetic handed on to System.Numerics.
using System;
using SN = System.Numerics;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}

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

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward => new Vector3(0f, 0f, 1f);

		public static Vector3 up => new Vector3(0f, 1f, 0f);

		public static Vector3 zero => new Vector3(0f, 0f, 0f);

		internal SN.Vector3 Sn => new SN.Vector3(x, y, z);

		internal static Vector3 From(SN.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

		public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.Sn + b.Sn);

		public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.Sn - b.Sn);

		public static Vector3 operator *(Vector3 a, float d) => From(a.Sn * d);

		public static float Distance(Vector3 a, Vector3 b) => SN.Vector3.Distance(a.Sn, b.Sn);

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => From(SN.Vector3.Lerp(a.Sn, b.Sn, Math.Clamp(t, 0f, 1f)));

		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		internal const float Deg2Rad = MathF.PI / 180f;

		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		internal SN.Quaternion Sn => new SN.Quaternion(x, y, z, w);

		internal static Quaternion From(SN.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);

		public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.Sn * b.Sn);

		public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(SN.Vector3.Transform(v.Sn, q.Sn));

		public static Quaternion AngleAxis(float angle, Vector3 axis) => From(SN.Quaternion.CreateFromAxisAngle(SN.Vector3.Normalize(axis.Sn), angle * Deg2Rad));

		// Unity's Euler order: z, then x, then y.
		internal static Quaternion Euler(float x, float y, float z) => From(SN.Quaternion.CreateFromYawPitchRoll(y * Deg2Rad, x * Deg2Rad, z * Deg2Rad));

		public static Quaternion LookRotation(Vector3 forward)
		{
			if (forward.Sn == SN.Vector3.Zero)
			{
				return identity;
			}
			SN.Vector3 f = SN.Vector3.Normalize(forward.Sn);
			return Euler(-MathF.Asin(f.Y) / Deg2Rad, MathF.Atan2(f.X, f.Z) / Deg2Rad, 0f);
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => From(SN.Quaternion.Slerp(a.Sn, b.Sn, Math.Clamp(t, 0f, 1f)));

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => From(SN.Quaternion.Lerp(a.Sn, b.Sn, Math.Clamp(t, 0f, 1f)));

		public static Quaternion Inverse(Quaternion rotation) => From(SN.Quaternion.Inverse(rotation.Sn));
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString() => $"RGBA({r:F1}, {g:F1}, {b:F1}, {a:F1})";
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		internal bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;

		public override string ToString() => $"({x:F0}, {y:F0}, {width:F0}x{height:F0})";
	}

	public static class Random
	{
		/// <summary>
		/// The fixed seed 1 repeats the same sequence on every run, unlike UnityEngine.Random,
		/// which is seeded differently each time.
		/// </summary>
		static readonly System.Random random = new System.Random(1);

		/// <summary>
		/// NextDouble stays below 1, so this value never reaches 1, while Unity's Random.value can.
		/// </summary>
		public static float value => (float)random.NextDouble();
	}
}
