// Stand-in for DraleDex.Vectors.MathEx (the maker's vector library, not served by any registry):
// only the members that the library in src/ calls.
using System;

namespace DraleDex.Vectors
{
	public static class MathEx
	{
		public const double PI = Math.PI;
		public const double DoublePI = 2 * Math.PI;
		public const double Deg2Rad = Math.PI / 180;
		public const double DegreeToRad = Deg2Rad;
		public const double Rad2Deg = 180 / Math.PI;
		public const double Tolerance = 1e-10;

		public static double ToRadian(double degree) { return degree * Deg2Rad; }
		public static double ToDegree(double radian) { return radian * Rad2Deg; }
		public static double Square(double x) { return x * x; }

		public static bool IsZero(double x) { return Math.Abs(x) < Tolerance; }
		public static double ZeroAdjusting(double x) { return IsZero(x) ? 0 : x; }

		/// <summary>0 when a and b agree within Tolerance, else -1 or 1.</summary>
		public static int CompareValue(double a, double b)
		{
			if (IsZero(a - b)) return 0;
			return a < b ? -1 : 1;
		}

		public static bool SameValue(double a, double b, double eps) { return Math.Abs(a - b) < eps; }
		public static bool InRange(double x, double lo, double hi) { return lo <= x && x <= hi; }

		/// <summary>Brings an angle into [0, 360).</summary>
		public static double AngleNormInDegree(double angle) { return Norm(angle, 360); }

		/// <summary>Brings an angle into [0, 2π).</summary>
		public static double AngleNormInRadian(double angle) { return Norm(angle, DoublePI); }

		private static double Norm(double angle, double period)
		{
			angle %= period;
			if (angle < 0) angle += period;
			return angle >= period ? angle - period : angle;
		}

		/// <summary>a − b brought into (−180, 180].</summary>
		public static double AngleSubInDegree(double a, double b)
		{
			double d = AngleNormInDegree(a - b);
			return d > 180 ? d - 360 : d;
		}

		/// <summary>atan2(y, x) brought into [0, 2π).</summary>
		public static double AngleCalcInRadian(double x, double y) { return AngleNormInRadian(Math.Atan2(y, x)); }

		/// <summary>Azimuth in [0, 360) and zenith of a vector of any length, in degrees.</summary>
		public static void AngleCalcInDegree(Vector3D v, out double azimuth, out double zenith)
		{
			azimuth = AngleNormInDegree(Math.Atan2(v.Y, v.X) * Rad2Deg);
			zenith = Math.Atan2(v.Length2D, v.Z) * Rad2Deg;
		}

		/// <summary>a·k + b·(1 − k).</summary>
		public static double Interpolate(double a, double b, double k) { return a * k + b * (1 - k); }
	}
}
