// Stand-in for DraleDex.Vectors.Vector3D (the maker's vector library, not served by any registry):
// only the members that the library in src/ calls. X north, Y east, Z down.
using System;
using System.ComponentModel;

namespace DraleDex.Vectors
{
	public class Vector3D : INotifyPropertyChanged
	{
		private const double Precision = 1e-10;

		private double _x, _y, _z;
		private int _lockCount;
		private bool _changeHeld;

		public event PropertyChangedEventHandler PropertyChanged;

		public Vector3D() { }
		public Vector3D(double x, double y, double z) { _x = x; _y = y; _z = z; }
		public Vector3D(Vector3D v) : this(v._x, v._y, v._z) { }

		/// <summary>The unit direction of azimuth and zenith, both in radians.</summary>
		public Vector3D(double azimuth, double zenith) { Set(azimuth, zenith); }

		public double X { get { return _x; } set { _x = value; OnPropertyChanged("X"); } }
		public double Y { get { return _y; } set { _y = value; OnPropertyChanged("Y"); } }
		public double Z { get { return _z; } set { _z = value; OnPropertyChanged("Z"); } }
		public double Length { get { return CalcLength(_x, _y, _z); } }
		public double Length2D { get { return Math.Sqrt(_x * _x + _y * _y); } }

		public void Set(double x, double y, double z)
		{
			_x = x; _y = y; _z = z;
			OnPropertyChanged(string.Empty);
		}

		public void Set(double azimuth, double zenith)
		{
			double s = Math.Sin(zenith);
			Set(s * Math.Cos(azimuth), s * Math.Sin(azimuth), Math.Cos(zenith));
		}

		public void Assign(Vector3D v) { Set(v._x, v._y, v._z); }
		public void Add(Vector3D v) { Set(_x + v._x, _y + v._y, _z + v._z); }
		public void Subtract(Vector3D v) { Set(_x - v._x, _y - v._y, _z - v._z); }

		/// <summary>this = this × v.</summary>
		public void Cross(Vector3D v) { Set(_y * v._z - _z * v._y, _z * v._x - _x * v._z, _x * v._y - _y * v._x); }

		public void Multiply(double factor) { Set(_x * factor, _y * factor, _z * factor); }
		public void Divide(double factor) { Set(_x / factor, _y / factor, _z / factor); }
		public void Negate() { Multiply(-1); }

		/// <summary>Makes the vector unit length; a zero vector stays zero.</summary>
		public void Normalize()
		{
			double length = Length;
			if (length > 0) Divide(length);
		}

		public void ZeroAdjusting() { Set(MathEx.ZeroAdjusting(_x), MathEx.ZeroAdjusting(_y), MathEx.ZeroAdjusting(_z)); }

		/// <summary>this = v0·k + v1·(1 − k), the weighting of MathEx.Interpolate.</summary>
		public void Interpolate(Vector3D v0, Vector3D v1, double k)
		{
			Set(MathEx.Interpolate(v0._x, v1._x, k), MathEx.Interpolate(v0._y, v1._y, k), MathEx.Interpolate(v0._z, v1._z, k));
		}

		public double Dot(Vector3D v) { return _x * v._x + _y * v._y + _z * v._z; }

		/// <summary>True when the angle between the two directions is below precision (radians).</summary>
		public bool DirEquals(Vector3D v, double precision)
		{
			Vector3D c = new Vector3D(this);
			c.Cross(v);
			return Math.Atan2(c.Length, Dot(v)) < precision;
		}

		public override bool Equals(object obj) { return Equals(this, obj as Vector3D, Precision); }
		public bool Equals(Vector3D v, double precision) { return Equals(this, v, precision); }

		public static bool Equals(Vector3D a, Vector3D b, double precision)
		{
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return ReferenceEquals(a, b);
			return Math.Abs(a._x - b._x) < precision && Math.Abs(a._y - b._y) < precision && Math.Abs(a._z - b._z) < precision;
		}

		/// <summary>
		/// Equality holds within a tolerance, so no hash finer than a constant agrees with it.
		/// </summary>
		public override int GetHashCode() { return 0; }

		public static bool operator ==(Vector3D a, Vector3D b) { return Equals(a, b, Precision); }
		public static bool operator !=(Vector3D a, Vector3D b) { return !Equals(a, b, Precision); }
		public static Vector3D operator +(Vector3D a, Vector3D b) { return new Vector3D(a._x + b._x, a._y + b._y, a._z + b._z); }
		public static Vector3D operator -(Vector3D a, Vector3D b) { return new Vector3D(a._x - b._x, a._y - b._y, a._z - b._z); }
		public static Vector3D operator *(Vector3D v, double k) { return new Vector3D(v._x * k, v._y * k, v._z * k); }
		public static Vector3D operator *(double k, Vector3D v) { return v * k; }

		public static Vector3D Normalize(Vector3D v)
		{
			Vector3D result = new Vector3D(v);
			result.Normalize();
			return result;
		}

		public static double CalcLength(double x, double y, double z) { return Math.Sqrt(x * x + y * y + z * z); }

		/// <summary>
		/// Distance from p to the segment ab; t is the parameter of the nearest point, in [0, 1].
		/// </summary>
		public static double DistancePointToSegment(Vector3D p, Vector3D a, Vector3D b, out double t)
		{
			Vector3D ab = b - a;
			double length2 = ab.Dot(ab);
			t = length2 > 0 ? Math.Max(0, Math.Min(1, (p - a).Dot(ab) / length2)) : 0;
			return (a + ab * t - p).Length;
		}

		/// <summary>While locked, PropertyChanged is held back; the last unlock raises it once.</summary>
		public void LockNotifyChanges() { _lockCount++; }

		public void UnLockNotifyChanges()
		{
			if (--_lockCount == 0 && _changeHeld)
			{
				_changeHeld = false;
				OnPropertyChanged(string.Empty);
			}
		}

		protected void OnPropertyChanged(string name)
		{
			if (_lockCount > 0)
				_changeHeld = true;
			else if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}
	}
}
