// Stand-in for the Unity engine's Matrix4x4 (UnityEngine): a 4x4 float matrix acting on column
// vectors (M * v), element mRC at row R and column C, with TRS, products, inverse and point transforms.
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace UnityEngine
{
	[Serializable]
	[JsonObject(MemberSerialization.Fields)]
	public struct Matrix4x4 : IEquatable<Matrix4x4>
	{
		public float m00, m10, m20, m30;
		public float m01, m11, m21, m31;
		public float m02, m12, m22, m32;
		public float m03, m13, m23, m33;

		public Matrix4x4(Vector4 column0, Vector4 column1, Vector4 column2, Vector4 column3)
		{
			m00 = column0.x; m10 = column0.y; m20 = column0.z; m30 = column0.w;
			m01 = column1.x; m11 = column1.y; m21 = column1.z; m31 = column1.w;
			m02 = column2.x; m12 = column2.y; m22 = column2.z; m32 = column2.w;
			m03 = column3.x; m13 = column3.y; m23 = column3.z; m33 = column3.w;
		}

		public float this[int row, int column]
		{
			get => this[row + column * 4];
			set => this[row + column * 4] = value;
		}

		// Column-major index: row + column * 4.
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

		public static Matrix4x4 zero => new Matrix4x4();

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

		public Matrix4x4 inverse => Inverse(this);

		public Vector4 GetColumn(int index) => new Vector4(this[0, index], this[1, index], this[2, index], this[3, index]);

		public void SetTRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			this = TRS(pos, q, s);
		}

		// Full projective transform: divides by the resulting w.
		public Vector3 MultiplyPoint(Vector3 point)
		{
			float x = m00 * point.x + m01 * point.y + m02 * point.z + m03;
			float y = m10 * point.x + m11 * point.y + m12 * point.z + m13;
			float z = m20 * point.x + m21 * point.y + m22 * point.z + m23;
			float w = m30 * point.x + m31 * point.y + m32 * point.z + m33;
			w = 1f / w;
			return new Vector3(x * w, y * w, z * w);
		}

		public Vector3 MultiplyPoint3x4(Vector3 point)
		{
			return new Vector3(
				m00 * point.x + m01 * point.y + m02 * point.z + m03,
				m10 * point.x + m11 * point.y + m12 * point.z + m13,
				m20 * point.x + m21 * point.y + m22 * point.z + m23);
		}

		public Vector3 MultiplyVector(Vector3 vector)
		{
			return new Vector3(
				m00 * vector.x + m01 * vector.y + m02 * vector.z,
				m10 * vector.x + m11 * vector.y + m12 * vector.z,
				m20 * vector.x + m21 * vector.y + m22 * vector.z);
		}

		public static Matrix4x4 Scale(Vector3 vector)
		{
			Matrix4x4 m = identity;
			m.m00 = vector.x;
			m.m11 = vector.y;
			m.m22 = vector.z;
			return m;
		}

		// Scales first, then rotates, then translates.
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 right = q * new Vector3(s.x, 0f, 0f);
			Vector3 up = q * new Vector3(0f, s.y, 0f);
			Vector3 forward = q * new Vector3(0f, 0f, s.z);
			return new Matrix4x4(
				new Vector4(right.x, right.y, right.z, 0f),
				new Vector4(up.x, up.y, up.z, 0f),
				new Vector4(forward.x, forward.y, forward.z, 0f),
				new Vector4(pos.x, pos.y, pos.z, 1f));
		}

		// Cofactor expansion by 2x2 sub-determinants; a singular matrix gives the zero matrix.
		public static Matrix4x4 Inverse(Matrix4x4 m)
		{
			float s0 = m.m00 * m.m11 - m.m10 * m.m01;
			float s1 = m.m00 * m.m12 - m.m10 * m.m02;
			float s2 = m.m00 * m.m13 - m.m10 * m.m03;
			float s3 = m.m01 * m.m12 - m.m11 * m.m02;
			float s4 = m.m01 * m.m13 - m.m11 * m.m03;
			float s5 = m.m02 * m.m13 - m.m12 * m.m03;
			float c5 = m.m22 * m.m33 - m.m32 * m.m23;
			float c4 = m.m21 * m.m33 - m.m31 * m.m23;
			float c3 = m.m21 * m.m32 - m.m31 * m.m22;
			float c2 = m.m20 * m.m33 - m.m30 * m.m23;
			float c1 = m.m20 * m.m32 - m.m30 * m.m22;
			float c0 = m.m20 * m.m31 - m.m30 * m.m21;
			float det = s0 * c5 - s1 * c4 + s2 * c3 + s3 * c2 - s4 * c1 + s5 * c0;
			if (Math.Abs(det) < 1e-30f)
			{
				return zero;
			}
			float inv = 1f / det;
			Matrix4x4 r = new Matrix4x4();
			r.m00 = (m.m11 * c5 - m.m12 * c4 + m.m13 * c3) * inv;
			r.m01 = (-m.m01 * c5 + m.m02 * c4 - m.m03 * c3) * inv;
			r.m02 = (m.m31 * s5 - m.m32 * s4 + m.m33 * s3) * inv;
			r.m03 = (-m.m21 * s5 + m.m22 * s4 - m.m23 * s3) * inv;
			r.m10 = (-m.m10 * c5 + m.m12 * c2 - m.m13 * c1) * inv;
			r.m11 = (m.m00 * c5 - m.m02 * c2 + m.m03 * c1) * inv;
			r.m12 = (-m.m30 * s5 + m.m32 * s2 - m.m33 * s1) * inv;
			r.m13 = (m.m20 * s5 - m.m22 * s2 + m.m23 * s1) * inv;
			r.m20 = (m.m10 * c4 - m.m11 * c2 + m.m13 * c0) * inv;
			r.m21 = (-m.m00 * c4 + m.m01 * c2 - m.m03 * c0) * inv;
			r.m22 = (m.m30 * s4 - m.m31 * s2 + m.m33 * s0) * inv;
			r.m23 = (-m.m20 * s4 + m.m21 * s2 - m.m23 * s0) * inv;
			r.m30 = (-m.m10 * c3 + m.m11 * c1 - m.m12 * c0) * inv;
			r.m31 = (m.m00 * c3 - m.m01 * c1 + m.m02 * c0) * inv;
			r.m32 = (-m.m30 * s3 + m.m31 * s1 - m.m32 * s0) * inv;
			r.m33 = (m.m20 * s3 - m.m21 * s1 + m.m22 * s0) * inv;
			return r;
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 r = new Matrix4x4();
			for (int row = 0; row < 4; row++)
			{
				for (int col = 0; col < 4; col++)
				{
					r[row, col] = a[row, 0] * b[0, col] + a[row, 1] * b[1, col] + a[row, 2] * b[2, col] + a[row, 3] * b[3, col];
				}
			}
			return r;
		}

		public static bool operator ==(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			return lhs.GetColumn(0) == rhs.GetColumn(0) && lhs.GetColumn(1) == rhs.GetColumn(1)
				&& lhs.GetColumn(2) == rhs.GetColumn(2) && lhs.GetColumn(3) == rhs.GetColumn(3);
		}

		public static bool operator !=(Matrix4x4 lhs, Matrix4x4 rhs) => !(lhs == rhs);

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

		public override bool Equals(object other) => other is Matrix4x4 m && Equals(m);

		public override int GetHashCode()
		{
			return GetColumn(0).GetHashCode() ^ (GetColumn(1).GetHashCode() << 2) ^ (GetColumn(2).GetHashCode() >> 2) ^ (GetColumn(3).GetHashCode() >> 1);
		}

		public override string ToString()
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			string s = "";
			for (int r = 0; r < 4; r++)
			{
				s += this[r, 0].ToString("F5", c) + "\t" + this[r, 1].ToString("F5", c) + "\t" + this[r, 2].ToString("F5", c) + "\t" + this[r, 3].ToString("F5", c) + "\n";
			}
			return s;
		}
	}
}
