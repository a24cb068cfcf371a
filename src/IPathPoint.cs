/*
 * Declares the COM-visible contracts for a trajectory point and for a point that also carries
 * rates. Both expose X, Y and Z with vector operations that take a Vector3D, plus azimuth, zenith,
 * depth and the values EX, EY and EZ. IPointInfo adds Rate, AzimuthRate and ZenithRate.
 * Series3D.cs passes a PathPoint where a Vector3D is expected and a PointInfo where a PathPoint is
 * expected, so the classes are used as that chain.
 */
using System.Runtime.InteropServices;

using DraleDex.Vectors;

namespace DraleDex.Well.Path
{
	#region Точка траектории

	[ComVisible(true)]
	public interface IPathPoint
	{
		/// <summary>
		/// Argument order is coordinates, then azimuth, zenith and depth, then EX, EY and EZ.
		/// </summary>
		void Set(double x, double y, double z, double azimuth, double zenith, double depth, double ex, double ey, double ez);
		void Assign(PathPoint v);
		void ZeroAdjusting();
		void Normalize();
		void Add(Vector3D v);
		void Subtract(Vector3D v);
		void Cross(Vector3D v);
		double Dot(Vector3D v);
		void Multiply(double v);
		void Divide(double factor);
		void Negate();
		void Interpolate(Vector3D v0, Vector3D v1, double factor);
		bool DirEquals(Vector3D v, double precision);
		bool Equals(object value);
		string ToString();

		double Azimuth { get; set; }
		double Zenith { get; set; }
		double Depth { get; set; }
		double EX { get; set; }
		double EY { get; set; }
		double EZ { get; set; }
		double X { get; set; }
		double Y { get; set; }
		double Z { get; set; }
		double Length { get; }
		double Length2D { get; }
	}

	#endregion

	#region Точка траектории с интенсивностями

	[ComVisible(true)]
	public interface IPointInfo
	{
		/// <summary>
		/// Same order as IPathPoint.Set, with rate, azimuthRate, zenithRate and displacement
		/// appended. Displacement has no property in this interface; Series3D.cs sets it from
		/// Length2D.
		/// </summary>
		void Set(double x, double y, double z, double azimuth, double zenith, double depth, double ex, double ey, double ez, double rate, double azimuthRate, double zenithRate, double displacement);
		void Assign(PointInfo pi);
		void ZeroAdjusting();
		void Normalize();
		void Add(Vector3D v);
		void Subtract(Vector3D v);
		void Cross(Vector3D v);
		double Dot(Vector3D v);
		void Multiply(double v);
		void Divide(double factor);
		void Negate();
		void Interpolate(Vector3D v0, Vector3D v1, double factor);
		bool DirEquals(Vector3D v, double precision);
		bool Equals(object value);
		string ToString();

		double Rate { get; set; }
		double AzimuthRate { get; set; }
		double ZenithRate { get; set; }
		double Azimuth { get; set; }
		double Zenith { get; set; }
		double Depth { get; set; }
		double EX { get; set; }
		double EY { get; set; }
		double EZ { get; set; }
		double X { get; set; }
		double Y { get; set; }
		double Z { get; set; }
		double Length { get; }
		double Length2D { get; }
	}

	#endregion
}
