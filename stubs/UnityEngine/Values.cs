// Stand-in for the Unity engine (UnityEngine): the value types, Mathf and Random that the game's
// scripts use. Written from the game's calls; Unity itself is not to be had here.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		/// <summary>Component-wise product, as Unity's Vector3.Scale.</summary>
		internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		internal static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		internal Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		internal static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		/// <summary>Rotation by z, then x, then y degrees, as Unity applies Euler angles.</summary>
		public static Quaternion Euler(Vector3 euler)
		{
			Quaternion qx = Axis(1f, 0f, 0f, euler.x);
			Quaternion qy = Axis(0f, 1f, 0f, euler.y);
			Quaternion qz = Axis(0f, 0f, 1f, euler.z);
			return qy * qx * qz;
		}

		static Quaternion Axis(float ax, float ay, float az, float degrees)
		{
			float half = degrees * Mathf.Deg2Rad * 0.5f;
			float s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color red { get { return new Color(1f, 0f, 0f); } }
		public static Color green { get { return new Color(0f, 1f, 0f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f); } }
		public static Color white { get { return new Color(1f, 1f, 1f); } }

		internal static Color LerpUnclamped(Color a, Color b, float t)
		{
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		internal const float Deg2Rad = (float)(Math.PI / 180.0);

		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static int Clamp(int value, int min, int max) { return value < min ? min : (value > max ? max : value); }
		public static float Abs(float f) { return Math.Abs(f); }
		internal static float Clamp01(float value) { return value < 0f ? 0f : (value > 1f ? 1f : value); }
	}

	/// <summary>One generator for the whole game, seeded through seed as Unity's is.</summary>
	public static class Random
	{
		static int sSeed = Environment.TickCount;
		/// <summary>
		/// Values come from System.Random, so a seed set through seed gives a different sequence
		/// here than the same seed gives in Unity, whose generator is its own.
		/// </summary>
		static System.Random sRandom = new System.Random(sSeed);

		public static int seed
		{
			get { return sSeed; }
			set { sSeed = value; sRandom = new System.Random(value); }
		}

		/// <summary>min inclusive, max exclusive; min itself when the range is empty.</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : sRandom.Next(min, max);
		}

		/// <summary>Both ends inclusive.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * (sRandom.Next(0, (1 << 24) + 1) / (float)(1 << 24));
		}
	}
}
