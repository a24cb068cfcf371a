/*
 * Checks how a collection of intervals, gathered section by section, merges neighbours of one kind
 * and moves a depth out of a bend into the nearest hold.
 */
using System.Linq;
using DraleDex.Well.Path;
using Xunit;
using static Paths;

public class IntervalTests
{
	/// <summary>
	/// Collects each section's intervals in section order, using default calculation parameters.
	/// </summary>
	static PathIntervalCollection IntervalsOf(WellPath path)
	{
		var intervals = new PathIntervalCollection();
		foreach (Section section in path.Sections)
			foreach (PathInterval interval in section.GetIntervals(new PathIntervalsCalcParams()))
				intervals.Add(interval);
		return intervals;
	}

	[Fact]
	public void CombineSameIntervalsMergesRunsOfOneKind()
	{
		PathIntervalCollection intervals = IntervalsOf(Build(0, 0, new Line(100), new Line(200),
			new Arc3D { Rate = 0.1, Length = 100 }, new Arc3D { Rate = 0.2, Length = 300 }, new Line(100)));
		intervals.CombineSameIntervals();
		// The two lines over 0–300 merge into one Hold, the two arcs over 300–700 into one Raise,
		// and the last line holds to 800.
		Assert.Equal(new[] { PathIntervalKind.Hold, PathIntervalKind.Raise, PathIntervalKind.Hold }, intervals.Select(i => i.Kind));
		Assert.Equal(0, intervals[0].MinValue.Depth);
		Assert.Equal(300, intervals[0].MaxValue.Depth, 1e-9);
		// The rates blend by length share, 1/4 and 3/4; the average depth is the span's middle.
		Assert.Equal(0.175, intervals[1].AvgValue.Rate, 1e-9);
		Assert.Equal(500, intervals[1].AvgValue.Depth, 1e-9);
	}

	[Fact]
	public void ConformDepthMovesOutOfABendIntoTheNearestHold()
	{
		PathIntervalCollection intervals = IntervalsOf(Example());
		var parameters = new PathIntervalsCalcParams();
		// The arc spans 300–700: 400 lies nearer 300 and lands 10 m inside the upper hold, 650
		// lies nearer 700 and lands 10 m inside the lower one; depths already in a hold or past
		// the path stay.
		Assert.Equal(290, intervals.GetConformDepth(400, parameters), 1e-9);
		Assert.Equal(710, intervals.GetConformDepth(650, parameters), 1e-9);
		Assert.Equal(100, intervals.GetConformDepth(100, parameters));
		Assert.Equal(5000, intervals.GetConformDepth(5000, parameters));

		parameters.MinLength = 1000;
		// With MinLength 1000, longer than every interval here, depth 400 is left as it is.
		Assert.Equal(400, intervals.GetConformDepth(400, parameters));
	}
}
