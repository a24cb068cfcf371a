/*
 * Checks the inclinometry error tables, which interpolate linearly between their keys, and the
 * error ellipsoids that a Line builds under the inclinometry and percent-of-depth parameter sets.
 */
using System;
using DraleDex.Well.Path;
using Xunit;
using static Paths;

public class EllipsoidTests
{
	[Fact]
	public void InclinometryErrorTablesInterpolateBetweenKeys()
	{
		var parameters = new EllipsoidParametersInclinometry();
		// The zenith table already holds 0.12 at key 0, so adding 0.2 at key 30 gives 0.12 + 0.08
		// · 15 / 30 = 0.16 at 15.
		parameters.ZenithErrors.Add(30, 0.2);
		Assert.Equal(0.12, parameters.GetZenithError(0), 1e-12);
		Assert.Equal(0.16, parameters.GetZenithError(15), 1e-12);
		Assert.Equal(0.2, parameters.GetZenithError(30), 1e-12);

		IErrorDictionary azimuthErrors = parameters.AzimuthErrors;
		// An empty table answers 0, and a table with a single key answers that key's value at any
		// angle.
		azimuthErrors.Clear();
		Assert.Equal(0, parameters.GetAzimuthError(15));
		azimuthErrors.Add(0, 0.12);
		Assert.Equal(0.12, parameters.GetAzimuthError(15));
		azimuthErrors.Add(30, 0.2);
		Assert.Equal(0.16, parameters.GetAzimuthError(15), 1e-12);
	}

	[Fact]
	public void InclinometryEllipsoidOfAVerticalLine()
	{
		var line = new Line(100);
		line.Init(Start());
		Assert.Equal(10, line.Ellipsoid.Count);
		// Ten 10 m steps, each adding half of (0.01 · 10)² of depth variance.
		Assert.Equal(1.96 * Math.Sqrt(0.05), line.Finish.EZ, 1e-9);
		Assert.Equal(0, line.Finish.EY);
		Assert.True(line.Finish.EX > 0);
	}

	[Fact]
	public void PercentOfDepthAndValuesBetweenSamples()
	{
		var line = new Line(250) { EllipsoidParameters = new EllipsoidParametersPercentOfDepth(), EllipsoidStep = 100 };
		line.Init(Start());
		// At 250 m the horizontal radii are 1.5% of depth and the vertical one 1%; t 0.6 and 0.9
		// read depths 150 and 225, giving 2.25 and 3.375.
		Assert.Equal(3.75, line.Finish.EX, 1e-9);
		Assert.Equal(3.75, line.Finish.EY, 1e-9);
		Assert.Equal(2.5, line.Finish.EZ, 1e-9);

		var p = new PathPoint();
		line.GetEllipsoidValues(0.6, p);
		Assert.Equal(2.25, p.EX, 1e-9);
		line.GetEllipsoidValues(0.9, p);
		Assert.Equal(3.375, p.EX, 1e-9);
	}
}
