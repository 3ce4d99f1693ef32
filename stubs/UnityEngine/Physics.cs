// Stand-in for Unity's math and physics types: Vector2/3, Color, Quaternion (Unity's Z-X-Y Euler
// order), Rigidbody (angular motion only, integrated each fixed step) and Collider2D.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion AngleAxis(float degrees, Vector3 axis)
		{
			double half = degrees * Math.PI / 360;
			float s = (float)Math.Sin(half);
			float len = axis.magnitude;
			return new Quaternion(axis.x / len * s, axis.y / len * s, axis.z / len * s, (float)Math.Cos(half));
		}

		/// <summary>Unity's order: about z, then x, then y.</summary>
		public static Quaternion Euler(Vector3 e)
		{
			return AngleAxis(e.y, new Vector3(0, 1, 0)) * AngleAxis(e.x, new Vector3(1, 0, 0)) * AngleAxis(e.z, new Vector3(0, 0, 1));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(r.x, r.y, r.z);
		}

		/// <summary>Normalized linear blend along the shorter way.</summary>
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
			Quaternion q = new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t,
				a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
			return q.normalized;
		}

		Quaternion normalized {
			get {
				float len = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
				return new Quaternion(x / len, y / len, z / len, w / len);
			}
		}

		/// <summary>Euler angles in degrees, each in 0..360, in Unity's Z-X-Y order.</summary>
		public Vector3 eulerAngles {
			get {
				double ex = Math.Asin(Math.Clamp(2 * (w * x - y * z), -1.0, 1.0));
				double ey = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
				double ez = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		static float Degrees(double radians)
		{
			double d = radians * 180 / Math.PI % 360;
			return (float)(d < 0 ? d + 360 : d);
		}
	}

	public enum ForceMode { Force, Acceleration }

	public class Rigidbody : Component
	{
		public Vector3 angularVelocity;
		public float angularDrag = 0.05f;
		public float maxAngularVelocity = 7f;
		Vector3 torque;

		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		/// <summary>Torque about the body's own axes, applied at the next fixed step.</summary>
		public void AddRelativeTorque(Vector3 t, ForceMode mode)
		{
			// The mode is ignored and no inertia divides the torque, so Force and Acceleration act
			// alike, unlike Unity.
			torque = torque + rotation * t;
		}

		internal void Step(float dt)
		{
			angularVelocity = (angularVelocity + torque * dt) * (1f / (1f + dt * angularDrag));
			torque = new Vector3();
			float speed = angularVelocity.magnitude;
			if (speed > maxAngularVelocity)
				angularVelocity = angularVelocity * (maxAngularVelocity / speed);
			speed = angularVelocity.magnitude;
			if (speed > 0)
				rotation = Quaternion.AngleAxis((float)(speed * dt * 180 / Math.PI), angularVelocity) * rotation;
		}
	}

	/// <summary>
	/// Empty: no shape, contacts or collision messages, unlike Unity's Collider2D.
	/// </summary>
	public class Collider2D : Behaviour { }
}
