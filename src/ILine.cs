/*
 * Declares the COM-visible members of a straight section: cloning, copying from an EntityBase,
 * sampling a vector, point or point info at parameter t, its aim, start, finish and length, and
 * the ellipsoid step, parameters and points.
 */
using System.Runtime.InteropServices;

using DraleDex.Basis;
using DraleDex.Vectors;

namespace DraleDex.Well.Path
{
	[ComVisible(true)]
	public interface ILine
	{
		Section Clone();

		void Assign(EntityBase source);
		void GetVector(double t, DraleDex.Vectors.Vector3D v);
		void GetPoint(double t, PathPoint p);
		void GetPointInfo(double t, PointInfo pi);
		DraleDex.Vectors.Vector3D GetVector(double t);
		PathPoint GetPoint(double t);
		PointInfo GetPointInfo(double t);

		SectionAimType AimType { get; set;}
		PointInfo Start { get;}
		PointInfo Finish { get;}
		PathPoint Aim { get; set;}
		double Length { get; set;}

		double EllipsoidStep { get; set;}
		EllipsoidParameters EllipsoidParameters { get; set;}
		PathPointCollection Ellipsoid { get;}
		FDObject Parent { get; }
	}
}
