// Stand-in for the Unity engine's math types (UnityEngine.Matrix4x4). Plain: values are computed from the inputs.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// A 4x4 matrix; mRC is row R, column C. Points are column vectors (M * p), so in A * B, B applies first.
	/// The one-index indexer runs down the columns (index = row + column * 4).
	/// </summary>
	public struct Matrix4x4 : IEquatable<Matrix4x4>
	{
		public float m00;
		public float m10;
		public float m20;
		public float m30;
		public float m01;
		public float m11;
		public float m21;
		public float m31;
		public float m02;
		public float m12;
		public float m22;
		public float m32;
		public float m03;
		public float m13;
		public float m23;
		public float m33;

		public float this[int row, int column]
		{
			get { return this[row + column * 4]; }
			set { this[row + column * 4] = value; }
		}

		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return m00;
					case 1: return m10;
					case 2: return m20;
					case 3: return m30;
					case 4: return m01;
					case 5: return m11;
					case 6: return m21;
					case 7: return m31;
					case 8: return m02;
					case 9: return m12;
					case 10: return m22;
					case 11: return m32;
					case 12: return m03;
					case 13: return m13;
					case 14: return m23;
					case 15: return m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: m00 = value; break;
					case 1: m10 = value; break;
					case 2: m20 = value; break;
					case 3: m30 = value; break;
					case 4: m01 = value; break;
					case 5: m11 = value; break;
					case 6: m21 = value; break;
					case 7: m31 = value; break;
					case 8: m02 = value; break;
					case 9: m12 = value; break;
					case 10: m22 = value; break;
					case 11: m32 = value; break;
					case 12: m03 = value; break;
					case 13: m13 = value; break;
					case 14: m23 = value; break;
					case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		public static Matrix4x4 zero
		{
			get { return new Matrix4x4(); }
		}

		public Vector4 GetColumn(int index)
		{
			return new Vector4(this[0, index], this[1, index], this[2, index], this[3, index]);
		}

		/// <summary>Transforms a point by the affine part only (fast; for transform matrices).</summary>
		public Vector3 MultiplyPoint3x4(Vector3 point)
		{
			return new Vector3(
				m00 * point.x + m01 * point.y + m02 * point.z + m03,
				m10 * point.x + m11 * point.y + m12 * point.z + m13,
				m20 * point.x + m21 * point.y + m22 * point.z + m23);
		}

		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			Matrix4x4 r = new Matrix4x4();
			for (int row = 0; row < 4; row++)
			{
				for (int col = 0; col < 4; col++)
				{
					r[row, col] = lhs[row, 0] * rhs[0, col] + lhs[row, 1] * rhs[1, col] + lhs[row, 2] * rhs[2, col] + lhs[row, 3] * rhs[3, col];
				}
			}
			return r;
		}

		/// <summary>The inverse matrix (all zeros when the matrix cannot be inverted).</summary>
		public Matrix4x4 inverse
		{
			get { return Inverse(this); }
		}

		public static Matrix4x4 Inverse(Matrix4x4 m)
		{
			// Gauss-Jordan elimination with partial pivoting, in double precision.
			double[,] a = new double[4, 8];
			for (int row = 0; row < 4; row++)
			{
				for (int col = 0; col < 4; col++)
				{
					a[row, col] = m[row, col];
				}
				a[row, row + 4] = 1.0;
			}
			for (int col = 0; col < 4; col++)
			{
				int pivot = col;
				double best = Math.Abs(a[col, col]);
				for (int row = col + 1; row < 4; row++)
				{
					double v = Math.Abs(a[row, col]);
					if (v > best)
					{
						best = v;
						pivot = row;
					}
				}
				if (best < 1E-20)
				{
					return zero;
				}
				if (pivot != col)
				{
					for (int k = 0; k < 8; k++)
					{
						double t = a[col, k];
						a[col, k] = a[pivot, k];
						a[pivot, k] = t;
					}
				}
				double inv = 1.0 / a[col, col];
				for (int k = 0; k < 8; k++)
				{
					a[col, k] *= inv;
				}
				for (int row = 0; row < 4; row++)
				{
					if (row == col)
					{
						continue;
					}
					double f = a[row, col];
					if (f == 0.0)
					{
						continue;
					}
					for (int k = 0; k < 8; k++)
					{
						a[row, k] -= f * a[col, k];
					}
				}
			}
			Matrix4x4 r = new Matrix4x4();
			for (int row = 0; row < 4; row++)
			{
				for (int col = 0; col < 4; col++)
				{
					r[row, col] = (float)a[row, col + 4];
				}
			}
			return r;
		}

		/// <summary>Translation, then rotation, then scale applied to a point: M = T * R * S.</summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			q = Quaternion.Normalize(q);
			float xx = q.x * q.x, yy = q.y * q.y, zz = q.z * q.z;
			float xy = q.x * q.y, xz = q.x * q.z, yz = q.y * q.z;
			float wx = q.w * q.x, wy = q.w * q.y, wz = q.w * q.z;
			Matrix4x4 m = new Matrix4x4();
			m.m00 = (1f - 2f * (yy + zz)) * s.x;
			m.m10 = 2f * (xy + wz) * s.x;
			m.m20 = 2f * (xz - wy) * s.x;
			m.m01 = 2f * (xy - wz) * s.y;
			m.m11 = (1f - 2f * (xx + zz)) * s.y;
			m.m21 = 2f * (yz + wx) * s.y;
			m.m02 = 2f * (xz + wy) * s.z;
			m.m12 = 2f * (yz - wx) * s.z;
			m.m22 = (1f - 2f * (xx + yy)) * s.z;
			m.m03 = pos.x;
			m.m13 = pos.y;
			m.m23 = pos.z;
			m.m33 = 1f;
			return m;
		}

		public bool Equals(Matrix4x4 other)
		{
			for (int i = 0; i < 16; i++)
			{
				if (!this[i].Equals(other[i]))
				{
					return false;
				}
			}
			return true;
		}

		public override bool Equals(object other)
		{
			return other is Matrix4x4 && Equals((Matrix4x4)other);
		}

		public override int GetHashCode()
		{
			return GetColumn(0).GetHashCode() ^ (GetColumn(1).GetHashCode() << 2) ^ (GetColumn(2).GetHashCode() >> 2) ^ (GetColumn(3).GetHashCode() >> 1);
		}

		/// <summary>Four rows of tab-separated values.</summary>
		public override string ToString()
		{
			return ToString("F5");
		}

		public string ToString(string format)
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			string s = "";
			for (int row = 0; row < 4; row++)
			{
				s += this[row, 0].ToString(format, c) + "\t" + this[row, 1].ToString(format, c) + "\t" + this[row, 2].ToString(format, c) + "\t" + this[row, 3].ToString(format, c) + "\n";
			}
			return s;
		}
	}
}
