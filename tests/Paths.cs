using DraleDex.Well.Path;
using Xunit;

// PathPoint.Interpolate shares one arc between all callers, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The start points and whole paths that several tests build.</summary>
static class Paths
{
	public static PointInfo Start(double zenith = 0, double azimuth = 0, double x = 0, double y = 0, double depth = 0)
	{
		return new PointInfo(x, y, 0, azimuth, zenith, depth);
	}

	/// <summary>A 300 m vertical line, an arc building 60° at 0.15°/m, and a 500 m line.</summary>
	public static WellPath Example(double x = 0)
	{
		return Build(x, 0, new Line(300), new Arc3D { Rate = 0.15, Roll = 0, Length = 400 }, new Line(500));
	}

	public static WellPath Build(double x, double y, params Section[] sections)
	{
		var path = new WellPath();
		path.Start.Assign(Start(x: x, y: y));
		foreach (Section section in sections)
			path.Sections.Add(section);
		path.Calc();
		return path;
	}
}
