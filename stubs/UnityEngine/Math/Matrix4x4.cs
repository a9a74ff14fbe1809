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

		/// <summary>Builds the matrix from its four columns.</summary>
		public Matrix4x4(Vector4 column0, Vector4 column1, Vector4 column2, Vector4 column3)
		{
			m00 = column0.x;
			m10 = column0.y;
			m20 = column0.z;
			m30 = column0.w;
			m01 = column1.x;
			m11 = column1.y;
			m21 = column1.z;
			m31 = column1.w;
			m02 = column2.x;
			m12 = column2.y;
			m22 = column2.z;
			m32 = column2.w;
			m03 = column3.x;
			m13 = column3.y;
			m23 = column3.z;
			m33 = column3.w;
		}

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

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1f;
				m.m11 = 1f;
				m.m22 = 1f;
				m.m33 = 1f;
				return m;
			}
		}

		public bool isIdentity
		{
			get { return this == identity; }
		}

		public Vector4 GetColumn(int index)
		{
			return new Vector4(this[0, index], this[1, index], this[2, index], this[3, index]);
		}

		public Vector4 GetRow(int index)
		{
			return new Vector4(this[index, 0], this[index, 1], this[index, 2], this[index, 3]);
		}

		public void SetColumn(int index, Vector4 column)
		{
			this[0, index] = column.x;
			this[1, index] = column.y;
			this[2, index] = column.z;
			this[3, index] = column.w;
		}

		public void SetRow(int index, Vector4 row)
		{
			this[index, 0] = row.x;
			this[index, 1] = row.y;
			this[index, 2] = row.z;
			this[index, 3] = row.w;
		}

		/// <summary>Transforms a point, dividing by the resulting w (for projections).</summary>
		public Vector3 MultiplyPoint(Vector3 point)
		{
			float x = m00 * point.x + m01 * point.y + m02 * point.z + m03;
			float y = m10 * point.x + m11 * point.y + m12 * point.z + m13;
			float z = m20 * point.x + m21 * point.y + m22 * point.z + m23;
			float w = m30 * point.x + m31 * point.y + m32 * point.z + m33;
			if (w != 0f)
			{
				w = 1f / w;
			}
			return new Vector3(x * w, y * w, z * w);
		}

		/// <summary>Transforms a point by the affine part only (fast; for transform matrices).</summary>
		public Vector3 MultiplyPoint3x4(Vector3 point)
		{
			return new Vector3(
				m00 * point.x + m01 * point.y + m02 * point.z + m03,
				m10 * point.x + m11 * point.y + m12 * point.z + m13,
				m20 * point.x + m21 * point.y + m22 * point.z + m23);
		}

		/// <summary>Transforms a direction (no translation).</summary>
		public Vector3 MultiplyVector(Vector3 vector)
		{
			return new Vector3(
				m00 * vector.x + m01 * vector.y + m02 * vector.z,
				m10 * vector.x + m11 * vector.y + m12 * vector.z,
				m20 * vector.x + m21 * vector.y + m22 * vector.z);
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

		public static Vector4 operator *(Matrix4x4 lhs, Vector4 v)
		{
			return new Vector4(
				lhs.m00 * v.x + lhs.m01 * v.y + lhs.m02 * v.z + lhs.m03 * v.w,
				lhs.m10 * v.x + lhs.m11 * v.y + lhs.m12 * v.z + lhs.m13 * v.w,
				lhs.m20 * v.x + lhs.m21 * v.y + lhs.m22 * v.z + lhs.m23 * v.w,
				lhs.m30 * v.x + lhs.m31 * v.y + lhs.m32 * v.z + lhs.m33 * v.w);
		}

		public static bool operator ==(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			for (int i = 0; i < 16; i++)
			{
				if (lhs[i] != rhs[i])
				{
					return false;
				}
			}
			return true;
		}

		public static bool operator !=(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			return !(lhs == rhs);
		}

		public Matrix4x4 transpose
		{
			get { return Transpose(this); }
		}

		public static Matrix4x4 Transpose(Matrix4x4 m)
		{
			Matrix4x4 r = new Matrix4x4();
			for (int row = 0; row < 4; row++)
			{
				for (int col = 0; col < 4; col++)
				{
					r[row, col] = m[col, row];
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

		public float determinant
		{
			get { return Determinant(this); }
		}

		public static float Determinant(Matrix4x4 m)
		{
			// Expansion by 2x2 minors of the top two rows and bottom two rows.
			double s0 = (double)m.m00 * m.m11 - (double)m.m10 * m.m01;
			double s1 = (double)m.m00 * m.m12 - (double)m.m10 * m.m02;
			double s2 = (double)m.m00 * m.m13 - (double)m.m10 * m.m03;
			double s3 = (double)m.m01 * m.m12 - (double)m.m11 * m.m02;
			double s4 = (double)m.m01 * m.m13 - (double)m.m11 * m.m03;
			double s5 = (double)m.m02 * m.m13 - (double)m.m12 * m.m03;
			double c5 = (double)m.m22 * m.m33 - (double)m.m32 * m.m23;
			double c4 = (double)m.m21 * m.m33 - (double)m.m31 * m.m23;
			double c3 = (double)m.m21 * m.m32 - (double)m.m31 * m.m22;
			double c2 = (double)m.m20 * m.m33 - (double)m.m30 * m.m23;
			double c1 = (double)m.m20 * m.m32 - (double)m.m30 * m.m22;
			double c0 = (double)m.m20 * m.m31 - (double)m.m30 * m.m21;
			return (float)(s0 * c5 - s1 * c4 + s2 * c3 + s3 * c2 - s4 * c1 + s5 * c0);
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

		public void SetTRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			this = TRS(pos, q, s);
		}

		public static Matrix4x4 Translate(Vector3 vector)
		{
			return TRS(vector, Quaternion.identity, Vector3.one);
		}

		public static Matrix4x4 Rotate(Quaternion q)
		{
			return TRS(Vector3.zero, q, Vector3.one);
		}

		public static Matrix4x4 Scale(Vector3 vector)
		{
			return TRS(Vector3.zero, Quaternion.identity, vector);
		}

		/// <summary>The rotation part (assumes no shear; scale is divided out).</summary>
		public Quaternion rotation
		{
			get
			{
				Vector3 c0 = new Vector3(m00, m10, m20).normalized;
				Vector3 c1 = new Vector3(m01, m11, m21).normalized;
				Vector3 c2 = new Vector3(m02, m12, m22).normalized;
				if (determinant < 0f)
				{
					c0 = -c0;
				}
				return Quaternion.FromBasis(c0, c1, c2);
			}
		}

		/// <summary>Lengths of the first three columns (negative x when the matrix mirrors).</summary>
		public Vector3 lossyScale
		{
			get
			{
				float sx = new Vector3(m00, m10, m20).magnitude;
				float sy = new Vector3(m01, m11, m21).magnitude;
				float sz = new Vector3(m02, m12, m22).magnitude;
				if (determinant < 0f)
				{
					sx = -sx;
				}
				return new Vector3(sx, sy, sz);
			}
		}

		/// <summary>Object-to-world matrix at from, facing to, with up as close to up as possible.</summary>
		public static Matrix4x4 LookAt(Vector3 from, Vector3 to, Vector3 up)
		{
			return TRS(from, Quaternion.LookRotation(to - from, up), Vector3.one);
		}

		/// <summary>OpenGL-style perspective projection (fov vertical, in degrees); the camera looks down -z.</summary>
		public static Matrix4x4 Perspective(float fov, float aspect, float zNear, float zFar)
		{
			float cot = 1f / (float)Math.Tan(fov * Mathf.Deg2Rad * 0.5f);
			float depth = zNear - zFar;
			Matrix4x4 m = new Matrix4x4();
			m.m00 = cot / aspect;
			m.m11 = cot;
			m.m22 = (zFar + zNear) / depth;
			m.m23 = 2f * zFar * zNear / depth;
			m.m32 = -1f;
			return m;
		}

		/// <summary>OpenGL-style orthographic projection; the camera looks down -z.</summary>
		public static Matrix4x4 Ortho(float left, float right, float bottom, float top, float zNear, float zFar)
		{
			Matrix4x4 m = identity;
			m.m00 = 2f / (right - left);
			m.m11 = 2f / (top - bottom);
			m.m22 = -2f / (zFar - zNear);
			m.m03 = -(right + left) / (right - left);
			m.m13 = -(top + bottom) / (top - bottom);
			m.m23 = -(zFar + zNear) / (zFar - zNear);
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
