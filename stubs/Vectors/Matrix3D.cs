// Stand-in for DraleDex.Vectors.Matrix3D (the maker's vector library, not served by any registry):
// only the members that the library in src/ calls. A 3×3 matrix held as its rows A0, A1, A2.
using System;

namespace DraleDex.Vectors
{
	public class Matrix3D
	{
		private readonly Vector3D _a0 = new Vector3D(), _a1 = new Vector3D(), _a2 = new Vector3D();

		public Matrix3D() { SetIdentity(); }
		public Matrix3D(Matrix3D m) { Assign(m); }
		public Matrix3D(Vector3D a0, Vector3D a1, Vector3D a2) { SetRows(a0, a1, a2); }

		/// <summary>Nine values, row by row.</summary>
		public Matrix3D(double[] m)
		{
			_a0.Set(m[0], m[1], m[2]);
			_a1.Set(m[3], m[4], m[5]);
			_a2.Set(m[6], m[7], m[8]);
		}

		public Vector3D A0 { get { return _a0; } }
		public Vector3D A1 { get { return _a1; } }
		public Vector3D A2 { get { return _a2; } }

		private void SetRows(Vector3D a0, Vector3D a1, Vector3D a2)
		{
			_a0.Assign(a0);
			_a1.Assign(a1);
			_a2.Assign(a2);
		}

		public void Assign(Matrix3D m) { SetRows(m._a0, m._a1, m._a2); }

		public void SetIdentity() { SetRows(new Vector3D(1, 0, 0), new Vector3D(0, 1, 0), new Vector3D(0, 0, 1)); }

		public double Determinant()
		{
			Vector3D c = new Vector3D(_a1);
			c.Cross(_a2);
			return _a0.Dot(c);
		}

		/// <summary>Inverts the matrix in place: the columns of the inverse are the cross products
		/// of the rows over the determinant. A singular matrix stays as it is.</summary>
		public void Revert()
		{
			double det = Determinant();
			if (det == 0)
				return;
			Vector3D c0 = new Vector3D(_a1), c1 = new Vector3D(_a2), c2 = new Vector3D(_a0);
			c0.Cross(_a2);
			c1.Cross(_a0);
			c2.Cross(_a1);
			_a0.Set(c0.X / det, c1.X / det, c2.X / det);
			_a1.Set(c0.Y / det, c1.Y / det, c2.Y / det);
			_a2.Set(c0.Z / det, c1.Z / det, c2.Z / det);
		}

		public static Matrix3D Revert(Matrix3D m)
		{
			Matrix3D result = new Matrix3D(m);
			result.Revert();
			return result;
		}

		/// <summary>(A0·v, A1·v, A2·v), a new vector.</summary>
		public Vector3D Multiply(Vector3D v) { return new Vector3D(_a0.Dot(v), _a1.Dot(v), _a2.Dot(v)); }

		/// <summary>this = this · m.</summary>
		public void Multiply(Matrix3D m) { Assign(Multiply(this, m)); }

		public static Matrix3D Multiply(Matrix3D a, Matrix3D b)
		{
			Vector3D c0 = new Vector3D(b._a0.X, b._a1.X, b._a2.X),
			         c1 = new Vector3D(b._a0.Y, b._a1.Y, b._a2.Y),
			         c2 = new Vector3D(b._a0.Z, b._a1.Z, b._a2.Z);
			return new Matrix3D(new Vector3D(a._a0.Dot(c0), a._a0.Dot(c1), a._a0.Dot(c2)),
			                    new Vector3D(a._a1.Dot(c0), a._a1.Dot(c1), a._a1.Dot(c2)),
			                    new Vector3D(a._a2.Dot(c0), a._a2.Dot(c1), a._a2.Dot(c2)));
		}

		public static Vector3D operator *(Matrix3D m, Vector3D v) { return m.Multiply(v); }

		/// <summary>Solves this · x = b into x by elimination with partial pivoting; false when
		/// the matrix is singular.</summary>
		public bool Gauss(Vector3D b, Vector3D x)
		{
			double[][] r = {
				new[] { _a0.X, _a0.Y, _a0.Z, b.X },
				new[] { _a1.X, _a1.Y, _a1.Z, b.Y },
				new[] { _a2.X, _a2.Y, _a2.Z, b.Z } };
			for (int c = 0; c < 3; c++)
			{
				int p = c;
				for (int i = c + 1; i < 3; i++)
					if (Math.Abs(r[i][c]) > Math.Abs(r[p][c])) p = i;
				if (MathEx.IsZero(r[p][c]))
					return false;
				double[] t = r[c]; r[c] = r[p]; r[p] = t;
				for (int i = 0; i < 3; i++)
				{
					if (i == c) continue;
					double f = r[i][c] / r[c][c];
					for (int j = c; j < 4; j++) r[i][j] -= f * r[c][j];
				}
			}
			x.Set(r[0][3] / r[0][0], r[1][3] / r[1][1], r[2][3] / r[2][2]);
			return true;
		}

		/// <summary>
		/// Maps base coordinates into the frame at the end of an arc turned by u at roll v: A2 is
		/// that arc's end tangent.
		/// </summary>
		public static Matrix3D MatrixFromUV(double u, double v)
		{
			double cu = Math.Cos(u), su = Math.Sin(u), cv = Math.Cos(v), sv = Math.Sin(v);
			return new Matrix3D(new[] { cu * cv, cu * sv, -su, -sv, cv, 0, su * cv, su * sv, cu });
		}

		/// <summary>A2 along d, A0 the high side, A1 the right side; a vertical d gives the identity.</summary>
		public static Matrix3D MatrixFromDir(Vector3D d)
		{
			return MatrixFromUV(Math.Atan2(d.Length2D, d.Z), Math.Atan2(d.Y, d.X));
		}
	}
}
