/*
 * Checks single sections: how Line, Arc3D and PolyLine compute their points from a start point and
 * their parameters, the Design methods that solve a section for a wanted end, interval kinds,
 * section names and the XML form of an arc. The PolyLine tests share one survey of six stations
 * read from start depth 1000, and one of them switches the static rate method and restores it
 * afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using DraleDex.Vectors;
using DraleDex.Well.Path;
using Xunit;
using static Paths;

public class LineTests
{
	[Fact]
	public void LineRunsFromItsStartAndReachesItsAimPlane()
	{
		var line = new Line(100);
		line.Init(Start(30));
		// At zenith 30 and azimuth 0, 100 m move 100 · sin 30 = 50 along X and 100 · cos 30 =
		// 86.603 down.
		Assert.Equal(50, line.Finish.X, 1e-9);
		Assert.Equal(86.603, line.Finish.Z, 1e-3);
		Assert.Equal(100, line.Finish.Depth, 1e-9);
		Assert.Equal(PathIntervalKind.Hold, Assert.Single(line.GetIntervals(new PathIntervalsCalcParams())).Kind);

		line.AimType = SectionAimType.User;
		line.Aim = new PathPoint(100, 0, 200, 0, 0, 0);
		line.Init(Start(30));
		// With a user aim the line stops on the plane through the aim square to its direction:
		// (100, 0, 200) · (0.5, 0, 0.866) = 50 + 173.205 = 223.205.
		Assert.Equal(223.205, line.Length, 1e-3);
	}

	[Fact]
	public async Task DesignToAndFindPointByZ()
	{
		var line = new Line();
		line.Init(Start(30));
		Assert.True(line.DesignTo(500));
		line.Init(Start(30));
		// Reaching Z 500 at zenith 30 takes 500 / cos 30 = 577.35 m, and Z 300 is met at 300 / cos
		// 30 = 346.41 m.
		Assert.Equal(500, line.Finish.Z, 1e-9);
		Assert.Equal(577.35, line.Length, 1e-2);
		Assert.Equal(346.41, line.FindPointByZ(300).Depth, 1e-2);
		// Z levels past the finish or above the start have no point.
		Assert.Null(line.FindPointByZ(600));
		Assert.Null(line.FindPointByZ(-1));

		// A Z above the start cannot be reached going down, and a horizontal line never changes Z,
		// so both designs fail.
		Assert.False(line.DesignTo(-100));
		line.Init(Start(90));
		Assert.False(line.DesignTo(500));

		// Upwards, Z falls from 1000 to 134 along the line.
		var up = new Line(1000);
		up.Init(new PointInfo(0, 0, 1000, 0, 150, 1000));
		// Running the search on a task bounds it to 10 s, so a search that never ends fails the
		// test instead of hanging it.
		Task<PathPoint> find = Task.Run(() => up.FindPointByZ(500));
		Assert.Same(find, await Task.WhenAny(find, Task.Delay(TimeSpan.FromSeconds(10))));
		// Z falls by 500 after 500 / cos 30 = 577.35 m, which is added to the start depth of 1000.
		Assert.Equal(1577.35, (await find).Depth, 1e-2);
	}

	[Fact]
	public void SectionNameComesFromTheDisplayNameElseTheType()
	{
		var sections = new Section[] { new Line(), new Arc3D(), new PolyLine(), new JSection(), new SSection(), new Spline(), new Series3D() };
		// Series3D gives its type name; the others give their display names.
		Assert.Equal(new[] { "Line", "Arc", "Polyline", "J section", "S section", "Spline", "Series3D" }, sections.Select(s => s.SectionName));
	}
}

public class Arc3DTests
{
	[Fact]
	public void ArcByRateRollAndLength()
	{
		var arc = new Arc3D { Rate = 0.15, Roll = 0, Length = 300 };
		arc.Init(Start(10));
		// 300 m at 0.15°/m turn 45°, so zenith rises from 10 to 55; with radius 180 / (0.15π) ≈
		// 381.97, X = R(cos 10 − cos 55) ≈ 157.08 and Z = R(sin 55 − sin 10) ≈ 246.56.
		Assert.Equal(55, arc.Finish.Zenith, 1e-9);
		Assert.Equal(157.08, arc.Finish.X, 1e-2);
		Assert.Equal(246.56, arc.Finish.Z, 1e-2);
		PointInfo middle = arc.GetPointInfo(0.5);
		Assert.Equal(0.15, middle.Rate, 1e-9);
		// Roll 0 turns only in the vertical plane, so all of the rate is zenith rate.
		Assert.Equal(0.15, middle.ZenithRate, 1e-6);

		// Turning right through north at zenith 30: 0.15 / sin 30 = 0.3°/m.
		var right = new Arc3D { Rate = 0.15, Roll = 90, Length = 300 };
		right.Init(Start(30, 359.9));
		Assert.Equal(0.3, right.GetPointInfo(0).AzimuthRate, 1e-2);
	}

	[Fact]
	public void ArcAimedAtAPointEndsThere()
	{
		var arc = new Arc3D { AimType = SectionAimType.User, Aim = new PathPoint(100, 50, 400, 0, 0, 0) };
		// No rate or length is set: with a user aim the arc solves for its own so as to end at the
		// aim point.
		arc.Init(Start(10));
		Assert.Equal(100, arc.Finish.X, 1e-6);
		Assert.Equal(50, arc.Finish.Y, 1e-6);
		Assert.Equal(400, arc.Finish.Z, 1e-6);
	}

	[Fact]
	public void ArcDesignsEndAsAsked()
	{
		var arc = new Arc3D { Rate = 0.2 };
		arc.Init(Start(10));
		// Each Design call sets the arc's parameters and reports success, and the following Init
		// shows the finish they give: DesignTo keeps rate 0.2, DesignToLength keeps 250 m, and
		// both Z forms end at Z 200.
		Assert.True(arc.DesignTo(40, 45));
		arc.Init(Start(10));
		Assert.Equal(40, arc.Finish.Zenith, 1e-6);
		Assert.Equal(45, arc.Finish.Azimuth, 1e-6);
		Assert.Equal(0.2, arc.Rate, 1e-9);

		Assert.True(arc.DesignToLength(40, 45, 250));
		arc.Init(Start(10));
		Assert.Equal(250, arc.Length, 1e-9);
		Assert.Equal(40, arc.Finish.Zenith, 1e-6);
		Assert.Equal(45, arc.Finish.Azimuth, 1e-6);

		Assert.True(arc.DesignToZ(40, 0, 200));
		arc.Init(Start(10));
		Assert.Equal(200, arc.Finish.Z, 1e-6);
		Assert.Equal(40, arc.Finish.Zenith, 1e-6);

		Assert.True(arc.DesignToZByRollAndRate(0, 0.2, 200));
		arc.Init(Start(10));
		Assert.Equal(200, arc.Finish.Z, 1e-6);
		Assert.Equal(0.2, arc.Rate, 1e-9);

		// The asked direction, zenith 10 and azimuth 0, is the start direction itself, so no turn
		// leads there.
		Assert.False(arc.DesignTo(10, 0));

		// An arc that does not turn is a line of the given length.
		var core = new Arc3DCore();
		var down = new Vector3D(0, 0, 1);
		core.InitByLength(new Vector3D(), down, down, 100);
		Assert.Equal(100, core.Length);
		Assert.Equal(100, core.GetPoint(1).Z, 1e-9);
	}

	[Fact]
	public void ArcIntervalIsRaiseWhenBuildingAndFallWhenDropping()
	{
		var build = new Arc3D { Rate = 0.15, Roll = 0, Length = 200 };
		build.Init(Start(10));
		// Building from zenith 10 gives Raise; roll 180 from zenith 60 lowers zenith and gives
		// Fall.
		Assert.Equal(PathIntervalKind.Raise, Assert.Single(build.GetIntervals(new PathIntervalsCalcParams())).Kind);

		var drop = new Arc3D { Rate = 0.15, Roll = 180, Length = 200 };
		drop.Init(Start(60));
		Assert.Equal(PathIntervalKind.Fall, Assert.Single(drop.GetIntervals(new PathIntervalsCalcParams())).Kind);
	}

	[Fact]
	public void ArcXmlKeepsRollLengthAndRadius()
	{
		var arc = new Arc3D { Rate = 0.15, Roll = 30, Length = 250 };
		var serializer = new XmlSerializer(typeof(Arc3D));
		var writer = new StringWriter();
		serializer.Serialize(writer, arc);

		var read = (Arc3D)serializer.Deserialize(new StringReader(writer.ToString()));
		Assert.Equal(30, read.Roll);
		Assert.Equal(250, read.Length);
		Assert.Equal(arc.Radius, read.Radius, 1e-9);
		// AimType was never set on the written arc, and the read one has Calc.
		Assert.Equal(SectionAimType.Calc, read.AimType);
	}
}

public class PolyLineTests
{
	/// <summary>
	/// Each row is depth from the start, zenith and azimuth; the PathPoint constructor takes
	/// azimuth before zenith, hence the column order below.
	/// </summary>
	static readonly double[,] Stations = { { 0, 0, 0 }, { 100, 0, 0 }, { 200, 5, 45 }, { 300, 10, 45 }, { 400, 10, 45 }, { 500, 5, 50 } };

	static PolyLine Survey()
	{
		var survey = new PolyLine();
		for (int i = 0; i < Stations.GetLength(0); i++)
			survey.Points.Add(new PathPoint(0, 0, 0, Stations[i, 2], Stations[i, 1], Stations[i, 0]));
		// Station depths count from the start depth, so the last one, 500, lands at 1500.
		survey.Init(Start(depth: 1000));
		return survey;
	}

	[Fact]
	public void SurveyCoordinatesByMinimumCurvature()
	{
		PolyLine survey = Survey();
		Assert.Equal(1500, survey.Finish.Depth, 1e-9);
		Assert.Equal(33.54, survey.Finish.X, 1e-2);
		Assert.Equal(34.07, survey.Finish.Y, 1e-2);
		Assert.Equal(496.58, survey.Finish.Z, 1e-2);
		// FindSourcePoint takes a station depth and returns that station's index, or −1 where no
		// station has that depth.
		Assert.Equal(3, survey.FindSourcePoint(300));
		Assert.Equal(-1, survey.FindSourcePoint(250));

		PathPoint between = survey.GetPoint(survey.GetT(1250));
		// Depth 1250 lies halfway between the stations at 1200 (zenith 5) and 1300 (zenith 10),
		// hence 7.5.
		Assert.Equal(7.5, between.Zenith, 1e-6);
		Assert.Equal(1250, between.Depth, 1e-6);

		PathPoint beyond = survey.GetPoint(survey.GetT(1600));
		Assert.Equal(1600, beyond.Depth, 1e-9);
		// Past the last station the path goes on straight at its zenith 5, so 100 m more add 100 ·
		// cos 5 to Z.
		Assert.Equal(survey.Finish.Z + 100 * System.Math.Cos(5 * System.Math.PI / 180), beyond.Z, 1e-6);
	}

	[Fact]
	public void AnglesFromCoordinates()
	{
		PolyLine survey = Survey();
		var angles = new PolyLine { CalcMode = PolyLineCalcMode.Angles };
		foreach (PathPoint p in survey.Points)
			angles.Points.Add(new PathPoint(p.X, p.Y, p.Z, 0, 0, 0));
		angles.Init(Start());
		for (int i = 1; i < Stations.GetLength(0); i++)
		{
			Assert.Equal(Stations[i, 1], angles.Points[i].Zenith, 1e-6);
			// Azimuth is compared only where zenith is non-zero, since a vertical station has no
			// direction in plan.
			if (Stations[i, 1] > 0)
				Assert.Equal(Stations[i, 2], angles.Points[i].Azimuth, 1e-6);
			Assert.Equal(Stations[i, 0], angles.Points[i].Depth, 1e-6);
		}
	}

	[Fact]
	public void NoneTakesThePointsAsGivenAndSortByDepthOrdersThem()
	{
		var survey = new PolyLine { CalcMode = PolyLineCalcMode.None };
		foreach (double depth in new[] { 0, 300, 100, 200 })
			survey.Points.Add(new PathPoint(0, 0, depth, 0, 0, depth));
		survey.SortByDepth();
		Assert.Equal(new double[] { 0, 100, 200, 300 }, survey.Points.Select(p => p.Depth));
		survey.Init(Start());
		Assert.Equal(300, survey.Length);
		// In None mode the length is the last given depth, and the point at depth 200 keeps its
		// given Z of 200.
		Assert.Equal(200, survey.GetPoint(survey.GetT(200)).Z, 1e-9);

		// Another mode recalculates the same points: horizontal stations stay at Z 0.
		foreach (PathPoint p in survey.Points)
			p.Zenith = 90;
		survey.Init(Start());
		survey.CalcMode = PolyLineCalcMode.Coordinates;
		// After zenith is set to 90, Coordinates mode recalculates the points from their angles,
		// so every station is horizontal and Z stays 0.
		survey.Init(Start(90));
		Assert.Equal(0, survey.Finish.Z, 1e-9);
	}

	[Fact]
	public void IntervalsByZenithRateAndByRate()
	{
		PolyLine survey = Survey();
		var parameters = new PathIntervalsCalcParams { Rate = 0.01 };
		// With threshold 0.01, segments 0–100 and 300–400 hold, 100–300 raises zenith from 0 to 10
		// and 400–500 drops it to 5.
		Assert.Equal(new[] { PathIntervalKind.Hold, PathIntervalKind.Raise, PathIntervalKind.Hold, PathIntervalKind.Fall },
			survey.GetIntervals(parameters).Select(i => i.Kind));

		parameters.Mode = PathIntervalsCalcMode.ByRate;
		// In ByRate mode the last segment, which also turns azimuth from 45 to 50, counts as
		// Raise.
		Assert.Equal(new[] { PathIntervalKind.Hold, PathIntervalKind.Raise, PathIntervalKind.Hold, PathIntervalKind.Raise },
			survey.GetIntervals(parameters).Select(i => i.Kind));
	}

	[Fact]
	public void RatesStandardAndArc()
	{
		PolyLine survey = Survey();
		try
		{
			foreach (RateCalcMethod method in new[] { RateCalcMethod.Standard, RateCalcMethod.Arc })
			{
				// RateCalcMethod is static and shared by every PolyLine, so the finally block puts
				// Standard back for later tests.
				PolyLine.RateCalcMethod = method;
				PointInfo pi = survey.GetPointInfo(survey.GetT(1300));
				// At depth 1300 the 1200–1300 segment raises zenith by 5° over 100 m, 0.05°/m, at
				// constant azimuth 45.
				Assert.Equal(0.05, pi.ZenithRate, 1e-9);
				Assert.Equal(0.05, pi.Rate, 1e-3);
			}
		}
		finally
		{
			PolyLine.RateCalcMethod = RateCalcMethod.Standard;
		}
	}

	[Fact]
	public void EllipsoidGrowsAlongTheStations()
	{
		PolyLine survey = Survey();
		PathPoint[] points = survey.Points.ToArray();
		for (int i = 1; i < points.Length; i++)
			Assert.True(points[i].EZ > points[i - 1].EZ);
		// The finish carries the last station's ellipsoid.
		Assert.Equal(points[5].EZ, survey.Finish.EZ, 1e-9);
	}
}
