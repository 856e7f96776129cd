// Stand-in for the Unity engine's value types (not the engine): only what the scripts and the host use.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;
		public Vector2(float _x, float _y) { x = _x; y = _y; }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;
		public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static Vector3 operator +(Vector3 _a, Vector3 _b) { return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z); }
		public static Vector3 operator -(Vector3 _a, Vector3 _b) { return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z); }
		public static Vector3 operator *(Vector3 _a, float _f) { return new Vector3(_a.x * _f, _a.y * _f, _a.z * _f); }
		public static Vector3 Scale(Vector3 _a, Vector3 _b) { return new Vector3(_a.x * _b.x, _a.y * _b.y, _a.z * _b.z); }
		public override string ToString() { return string.Format("({0:f1}, {1:f1}, {2:f1})", x, y, z); }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;
		public Color(float _r, float _g, float _b, float _a) { r = _r; g = _g; b = _b; a = _a; }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;
		public Rect(float _x, float _y, float _width, float _height) { x = _x; y = _y; width = _width; height = _height; }
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;
		public Bounds(Vector3 _center, Vector3 _size) { center = _center; size = _size; }

		/// <summary>
		/// Boxes that only touch do not intersect here because the test is strict, while Unity
		/// counts touching boxes as intersecting.
		/// </summary>
		public bool Intersects(Bounds _other)
		{
			return Math.Abs(center.x - _other.center.x) * 2 < size.x + _other.size.x
				&& Math.Abs(center.y - _other.center.y) * 2 < size.y + _other.size.y
				&& Math.Abs(center.z - _other.center.z) * 2 < size.z + _other.size.z;
		}
	}
}
