// Stand-in for the Unity engine's math types (UnityEngine.Quaternion). Plain: values are computed from the inputs.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// A rotation (x, y, z, w). Euler angles are in degrees; Euler(x, y, z) turns about Z, then X, then Y
	/// (rotation = Y * X * Z). q * v rotates v; a * b applies b first, then a.
	/// </summary>
	public struct Quaternion : IEquatable<Quaternion>
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(0f, 0f, 0f, 1f); }
		}

		/// <summary>The rotation as Euler angles in degrees, each in 0..360.</summary>
		public Vector3 eulerAngles
		{
			get { return ToEulerDegrees(this); }
			set { this = Euler(value); }
		}

		public static Quaternion Normalize(Quaternion q)
		{
			float m = (float)Math.Sqrt(Dot(q, q));
			if (m < Mathf.Epsilon)
			{
				return identity;
			}
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		/// <summary>Rotation of angle degrees about axis.</summary>
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			if (n.sqrMagnitude == 0f)
			{
				return identity;
			}
			float half = angle * Mathf.Deg2Rad * 0.5f;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}

		/// <summary>Rotation that turns Z degrees about z, then X about x, then Y about y.</summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		/// <summary>Rotation whose forward (z) is forward and whose up is as close to up as possible.</summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			if (f.sqrMagnitude == 0f)
			{
				return identity;
			}
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1E-10f)
			{
				// Up is parallel to forward: the shortest turn from +z.
				return FromToRotation(Vector3.forward, f);
			}
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			return FromBasis(r, u, f);
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		/// <summary>Shortest rotation that turns the direction from into the direction to.</summary>
		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 a = fromDirection.normalized;
			Vector3 b = toDirection.normalized;
			if (a.sqrMagnitude == 0f || b.sqrMagnitude == 0f)
			{
				return identity;
			}
			float d = Mathf.Clamp(Vector3.Dot(a, b), -1f, 1f);
			Vector3 axis = Vector3.Cross(a, b);
			if (axis.sqrMagnitude < 1E-12f)
			{
				if (d > 0f)
				{
					return identity;
				}
				axis = Vector3.Cross(a, Vector3.right);
				if (axis.sqrMagnitude < 1E-06f)
				{
					axis = Vector3.Cross(a, Vector3.up);
				}
				return AngleAxis(180f, axis);
			}
			return AngleAxis((float)Math.Acos(d) * Mathf.Rad2Deg, axis);
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			float n = Dot(rotation, rotation);
			if (n < Mathf.Epsilon)
			{
				return identity;
			}
			return new Quaternion(-rotation.x / n, -rotation.y / n, -rotation.z / n, rotation.w / n);
		}

		/// <summary>Normalised linear blend along the short way (t clamped).</summary>
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			return LerpUnclamped(a, b, Mathf.Clamp01(t));
		}

		public static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
		{
			if (Dot(a, b) < 0f)
			{
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			}
			Quaternion r = new Quaternion(
				a.x + (b.x - a.x) * t,
				a.y + (b.y - a.y) * t,
				a.z + (b.z - a.z) * t,
				a.w + (b.w - a.w) * t);
			return Normalize(r);
		}

		/// <summary>Composition: the result applies rhs first, then lhs.</summary>
		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		/// <summary>Rotates the point.</summary>
		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			// v' = v + w t + q x t, with t = 2 (q x v)
			float tx = 2f * (rotation.y * point.z - rotation.z * point.y);
			float ty = 2f * (rotation.z * point.x - rotation.x * point.z);
			float tz = 2f * (rotation.x * point.y - rotation.y * point.x);
			return new Vector3(
				point.x + rotation.w * tx + (rotation.y * tz - rotation.z * ty),
				point.y + rotation.w * ty + (rotation.z * tx - rotation.x * tz),
				point.z + rotation.w * tz + (rotation.x * ty - rotation.y * tx));
		}

		public bool Equals(Quaternion other)
		{
			return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w);
		}

		public override bool Equals(object other)
		{
			return other is Quaternion && Equals((Quaternion)other);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return ToString("F1");
		}

		public string ToString(string format)
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			return "(" + x.ToString(format, c) + ", " + y.ToString(format, c) + ", " + z.ToString(format, c) + ", " + w.ToString(format, c) + ")";
		}

		/// <summary>Rotation whose rotation matrix has the columns r (x axis), u (y axis), f (z axis).</summary>
		internal static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
		{
			return FromMatrix(r.x, u.x, f.x, r.y, u.y, f.y, r.z, u.z, f.z);
		}

		/// <summary>Rotation from an orthonormal 3x3 rotation matrix given row by row.</summary>
		internal static Quaternion FromMatrix(float m00, float m01, float m02, float m10, float m11, float m12, float m20, float m21, float m22)
		{
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0f)
			{
				float s = (float)Math.Sqrt(trace + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return Normalize(q);
		}

		private static Vector3 ToEulerDegrees(Quaternion q)
		{
			q = Normalize(q);
			// Entries of the rotation matrix R = Ry(ey) * Rx(ex) * Rz(ez):
			// m12 = -sin(ex); m10 = cos(ex) sin(ez); m11 = cos(ex) cos(ez);
			// R * Rz(-ez) = Ry * Rx, whose first column is (cos(ey), 0, -sin(ey)).
			double xx = q.x * q.x, yy = q.y * q.y, zz = q.z * q.z;
			double xy = q.x * q.y, xz = q.x * q.z, yz = q.y * q.z;
			double wx = q.w * q.x, wy = q.w * q.y, wz = q.w * q.z;
			double m00 = 1.0 - 2.0 * (yy + zz);
			double m01 = 2.0 * (xy - wz);
			double m10 = 2.0 * (xy + wz);
			double m11 = 1.0 - 2.0 * (xx + zz);
			double m12 = 2.0 * (yz - wx);
			double m20 = 2.0 * (xz - wy);
			double m21 = 2.0 * (yz + wx);
			double cx = Math.Sqrt(m10 * m10 + m11 * m11);
			double ex = Math.Atan2(-m12, cx);
			// At gimbal lock (cx == 0) only the sum of y and z is defined; z is then 0 and y takes it all.
			double ez = cx > 1E-06 ? Math.Atan2(m10, m11) : 0.0;
			double cz = Math.Cos(ez);
			double sz = Math.Sin(ez);
			double ey = Math.Atan2(-(m20 * cz - m21 * sz), m00 * cz - m01 * sz);
			return new Vector3(Wrap360(ex), Wrap360(ey), Wrap360(ez));
		}

		private static float Wrap360(double radians)
		{
			float d = (float)(radians * (180.0 / Math.PI));
			d %= 360f;
			if (d < 0f)
			{
				d += 360f;
			}
			if (d >= 360f || d == 0f)
			{
				// Also turns -0 into 0.
				d = 0f;
			}
			return d;
		}
	}
}
