/*
 * Checks PathPoint's static helpers: interpolation by depth or by fraction, which follows the arc
 * between two points and extends beyond them; its argument checks; the distance between
 * error-ellipsoid surfaces; the radius along a direction; and text round trips through the type
 * converters of PathPoint, PointInfo and Distance.
 */
using System;
using System.ComponentModel;
using DraleDex.Vectors;
using DraleDex.Well.Path;
using DraleDex.Well.Path.Approach;
using Xunit;
using static Paths;

public class PathPointTests
{
	[Fact]
	public void InterpolateFollowsTheArcBetweenTwoPoints()
	{
		var arc = new Arc3D { Rate = 0.15, Roll = 0, Length = 400 };
		arc.Init(Start());
		// Built from vertical at 0.15°/m, the arc reaches zenith 30 after 200 m, half of its 400 m
		// length.
		PathPoint middle = arc.GetPoint(0.5);

		var byDepth = new PathPoint();
		// Depth 200 and fraction 0.5 name the same point, so both forms must match the arc's own
		// midpoint.
		PathPoint.Interpolate(200, arc.Start, arc.Finish, byDepth);
		var byFraction = new PathPoint();
		PathPoint.Interpolate(arc.Start, arc.Finish, 0.5, byFraction);
		foreach (PathPoint p in new[] { byDepth, byFraction })
		{
			Assert.True(Vector3D.Equals(middle, p, 1e-9));
			Assert.Equal(30, p.Zenith, 1e-9);
			Assert.Equal(200, p.Depth, 1e-9);
		}

		// Along a straight line positions blend linearly, beyond the right point too.
		PathPoint.Interpolate(250, new PathPoint(0, 0, 0, 0, 0, 0), new PathPoint(0, 0, 100, 0, 0, 100), byDepth);
		Assert.Equal(250, byDepth.Z, 1e-9);
		Assert.Equal(250, byDepth.Depth, 1e-9);
		// And above the left point, where depth falls.
		var left = new PathPoint(0, 0, 100, 0, 0, 100);
		var right = new PathPoint(0, 0, 200, 0, 0, 200);
		PathPoint.Interpolate(50, left, right, byDepth);
		// Fraction −0.5 steps half of the 100 m span back from the left point, to depth 50.
		PathPoint.Interpolate(left, right, -0.5, byFraction);
		foreach (PathPoint p in new[] { byDepth, byFraction })
		{
			Assert.Equal(50, p.Z, 1e-9);
			Assert.Equal(50, p.Depth, 1e-9);
		}
	}

	[Fact]
	public void InterpolateRefusesEqualOrInfiniteBounds()
	{
		var p = new PathPoint(0, 0, 0, 0, 0, 100);
		// The copy has the same depth 100 as p, so the span between them is zero.
		var error = Assert.Throws<ArgumentException>(() => PathPoint.Interpolate(150, p, new PathPoint(p), new PathPoint()));
		Assert.Equal("Depth values of start and end points must not be equal.", error.Message);
		// An infinite fraction fails too, with the message about infinite or NaN depth values.
		error = Assert.Throws<ArgumentException>(() => PathPoint.Interpolate(p, p, double.PositiveInfinity, new PathPoint()));
		Assert.Equal("Depth values of start and end points must not be infinity, and must not be NaN.", error.Message);
	}

	[Fact]
	public void CalcDistanceBetweenEllipsoidSurfaces()
	{
		var left = new PathPoint(0, 0, 0, 0, 0, 0, 1, 1, 1);
		var right = new PathPoint(5, 0, 0, 0, 0, 0, 1, 1, 1);
		// Unit spheres 5 apart leave a gap of 5 − 1 − 1 = 3; points built without radii give the
		// plain centre distance.
		Assert.Equal(3, PathPoint.CalcDistance(left, right), 1e-3);
		Assert.Equal(5, PathPoint.CalcDistance(new PathPoint(0, 0, 0, 0, 0, 0), new PathPoint(5, 0, 0, 0, 0, 0)), 1e-9);

		// At a shared centre the distance is 0, also when a radius is zero.
		var flat = new PathPoint(0, 0, 300, 0, 0, 300, 0.1, 0, 0.4);
		Assert.Equal(0, PathPoint.CalcDistance(flat, new PathPoint(flat)));
	}

	[Fact]
	public void GetRadiusAlongADirection()
	{
		var p = new PathPoint(0, 0, 0, 0, 0, 0, 3, 2, 1);
		// Radii 3, 2 and 1 lie along X, Y and Z, so each axis returns its own radius.
		Assert.Equal(3, p.GetRadius(new Vector3D(1, 0, 0)), 1e-9);
		Assert.Equal(2, p.GetRadius(new Vector3D(0, 1, 0)), 1e-9);
		Assert.Equal(1, p.GetRadius(new Vector3D(0, 0, 1)), 1e-9);
	}

	[Fact]
	public void TextFormsReadBackTheSameValue()
	{
		var point = new PathPoint(1.25, -2.5, 300.75, 45.5, 12.25, 310, 0.5, 0.25, 1.75);
		var info = new PointInfo(1.25, -2.5, 300.75, 45.5, 12.25, 310, 0.5, 0.25, 1.75, 0.15, -0.05, 0.1, 2.75);
		var distance = new Distance();
		var second = new PathPoint(-4.5, 8, 290.5, 180, 3.5, 295, 0, 0.75, 2);
		distance.Set(point, second, 12.5, 10.25);

		Assert.Equal(point, RoundTrip(point));
		Assert.Equal(info, RoundTrip(info));
		var rates = new PointInfo(1.25, -2.5, 300.75, 45.5, 12.25, 310, 0.15, -0.05, 0.1);
		// Given nine values, PointInfo reads the last three as rates and leaves EX at 0.
		Assert.Equal(new[] { 0.15, -0.05, 0.1, 0 }, new[] { rates.Rate, rates.AzimuthRate, rates.ZenithRate, rates.EX });
		var read = (Distance)RoundTrip(distance);
		Assert.Equal(12.5, read.Dist);
		Assert.Equal(10.25, read.DistA);
		Assert.Equal(point, read.First);
		Assert.Equal(second, read.Second);
	}

	/// <summary>
	/// Finds the converter for the value's runtime type, writes the value to an invariant string
	/// and parses that back, so equality checks the whole text form.
	/// </summary>
	static object RoundTrip(object value)
	{
		TypeConverter converter = TypeDescriptor.GetConverter(value);
		return converter.ConvertFromInvariantString(converter.ConvertToInvariantString(value));
	}
}
