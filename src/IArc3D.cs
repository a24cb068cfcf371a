/*
 * Declares the COM-visible members of an arc section: Radius, Roll and Rate, on top of the same
 * cloning, sampling at t, aim, length, ellipsoid and Parent members that ILine declares. Each
 * sampling call has one overload that fills a given object and one that returns the result.
 */
using System.Runtime.InteropServices;

using DraleDex.Basis;
using DraleDex.Vectors;

namespace DraleDex.Well.Path
{
	[ComVisible(true)]
	public interface IArc3D
	{
		Section Clone();

		void Assign(EntityBase source);
		void GetVector(double t, Vector3D v);
		void GetPoint(double t, PathPoint p);
		void GetPointInfo(double t, PointInfo pi);
		Vector3D GetVector(double t);
		PathPoint GetPoint(double t);
		PointInfo GetPointInfo(double t);

		double Radius { get; set;}
		double Roll { get; set;}
		double Rate { get; set;}

		SectionAimType AimType { get; set; }
		PointInfo Start { get; }
		PointInfo Finish { get; }
		PathPoint Aim { get; set; }
		double Length { get; set; }

		double EllipsoidStep { get; set; }
		EllipsoidParameters EllipsoidParameters { get; set; }
		PathPointCollection Ellipsoid { get; }

		FDObject Parent { get; }
	}
}
