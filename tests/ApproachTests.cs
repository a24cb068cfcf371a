/*
 * Tests of the approach analysis between well paths. Single approaches cover crossing, parallel,
 * far-apart and shared-top paths. Bundle tests check the pairs built for all paths or for one path
 * against the others, cancelling through the callback, and whether a failure reaches the caller.
 * The last test saves options to a file and loads them back.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DraleDex.Well.Path;
using DraleDex.Well.Path.Approach;
using Xunit;
using static Paths;

public class ApproachTests
{
	/// <summary>
	/// Hands Build a mouth at (x, y) and one 1200 m Line, so the result serves as a plain reference
	/// path.
	/// </summary>
	static WellPath Vertical(double x, double y = 0)
	{
		return Build(x, y, new Line(1200));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void CrossingPathsByAxesAndByEllipsoids(bool useEllipsoid)
	{
		var approach = new Approach();
		// Per the assertions, the mouths lie 200 m apart and the paths come within 1 m of each
		// other near 636 m depth, give or take 10 m. This holds with and without ellipsoids.
		approach.Calc(Vertical(0), Example(-200), new ApproachOptions { UseEllipsoid = useEllipsoid });
		Assert.True(approach.Done);
		Assert.Equal(200, approach.DistanceBetweenMouths, 1e-9);
		Assert.True(approach.MinDistance.Dist < 1);
		Assert.Equal(636, approach.MinDistance.First.Depth, 10.0);
		Assert.NotEmpty(approach.Ranges);
		Assert.NotEmpty(approach.CriticalRanges);
		// Each distance is measured to its own second point.
		if (useEllipsoid)
			Assert.All(approach.Distances, d => Assert.Equal(d.Dist, PathPoint.CalcDistance(d.First, d.Second), 1e-9));
	}

	[Fact]
	public void CalcTakesItsPathsAndRefusesNone()
	{
		var approach = new Approach();
		// Two parallel paths 50 m apart keep a constant distance, so the minimum equals the mouth
		// spacing and no critical range forms.
		approach.Calc(Vertical(0), Vertical(50), new ApproachOptions { UseEllipsoid = false });
		Assert.True(approach.Done);
		Assert.Equal(50, approach.MinDistance.Dist, 1e-6);
		Assert.Empty(approach.CriticalRanges);
		// A null path is refused with the name of its parameter.
		Assert.Equal("p1", Assert.Throws<ArgumentNullException>(() => approach.Calc(null, Vertical(0), new ApproachOptions())).ParamName);
		Assert.Equal("p2", Assert.Throws<ArgumentNullException>(() => approach.Calc(Vertical(0), null, new ApproachOptions())).ParamName);
	}

	[Fact]
	public async Task BoresWithACommonTopMeetAtDistanceZero()
	{
		WellPath parent = Build(0, 0, new Line(300), new Line(500));
		WellPath sidetrack = Build(0, 0, new Line(300), new Arc3D { Rate = 0.15, Length = 400 });
		var approach = new Approach();
		// Racing the run against a 60-second delay makes a calculation that never ends fail the
		// test instead of hanging it.
		Task run = Task.Run(() => approach.Calc(parent, sidetrack, new ApproachOptions { UseEllipsoid = true }));
		Assert.Same(run, await Task.WhenAny(run, Task.Delay(TimeSpan.FromSeconds(60))));
		Assert.True(approach.Done);
		Assert.Equal(0, approach.MinDistance.Dist);
	}

	[Fact]
	public void PathsFarApartGiveOnlyTheMouthDistance()
	{
		var approach = new Approach();
		// At 5000 m apart exactly one distance is recorded, and it is the distance between the
		// mouths.
		approach.Calc(Vertical(0), Vertical(5000), new ApproachOptions());
		Assert.Equal(5000, Assert.Single(approach.Distances).Dist);
	}

	static ApproachBundle Bundle()
	{
		var bundle = new ApproachBundle();
		bundle.Paths.Add(Vertical(0));
		bundle.Paths.Add(Example(-200));
		// This path lies far from the other two, so of the three pairs only paths 0 and 1 remain
		// under SkipNonCritical.
		bundle.Paths.Add(Vertical(3000, 3000));
		return bundle;
	}

	[Fact]
	public void BundleAnalysesAllPairsOrOnePathAgainstTheOthers()
	{
		ApproachBundle bundle = Bundle();
		int calls = 0;
		// The callback returns false, so the run is not cancelled; three paths give three pairs.
		bundle.Calc(new ApproachOptions(), (done, count) => { calls++; return false; });
		Assert.True(calls > 0);
		Assert.Equal(3, bundle.Approaches.Count);
		Assert.All(bundle.Approaches, a => Assert.True(a.Done));

		WellPath first = bundle.Paths[1];
		// With a chosen path, only its pairings with the other two are built, each with that path
		// as First.
		bundle.Calc(first, new ApproachOptions(), null);
		Assert.Equal(2, bundle.Approaches.Count);
		Assert.All(bundle.Approaches, a => Assert.Same(first, a.First));

		bundle.Calc(new ApproachOptions { SkipNonCritical = true }, null);
		Approach critical = Assert.Single(bundle.Approaches);
		Assert.Same(bundle.Paths[0], critical.First);
		Assert.Same(bundle.Paths[1], critical.Second);
	}

	[Fact]
	public void BundleCallbackCancelsTheUnfinishedOfARepeatedRun()
	{
		ApproachBundle bundle = Bundle();
		bundle.Calc(new ApproachOptions(), null);
		var options = new ApproachOptions { AutoStep = false, Step = 0.5 };
		// Returning true asks for cancellation, so at least one approach ends cancelled and not
		// done.
		bundle.Calc(options, (done, count) => true);
		Assert.Contains(bundle.Approaches, a => a.Canceled && !a.Done);
	}

	[Fact]
	public void BundleHandsAFailedApproachToItsCaller()
	{
		ApproachBundle bundle = Bundle();
		// Above the mouths the ellipsoids have no values.
		Assert.Throws<ArgumentOutOfRangeException>(() => bundle.Calc(new ApproachOptions { StartDepth = -50 }, null));
	}

	[Fact]
	public void OptionsSaveAndLoad()
	{
		var options = new ApproachOptions
		{
			Step = 5, MinimalStep = 2, MaximalStep = 100, AutoStep = false, StartDepth = 50, UseEllipsoid = false,
			SearchRanges = false, SearchCriticalRanges = false, CriticalDistanceA = 30, CriticalDistanceE = 7,
			RangePrecision = 3, AutoStepDivisor = 2.5, SkipNonCritical = true
		};
		string file = Path.GetTempFileName();
		try
		{
			options.Save(file);
			var loaded = new ApproachOptions();
			loaded.Load(file);
			// Each property declared on ApproachOptions itself must come back from the file
			// unchanged.
			foreach (var property in typeof(ApproachOptions).GetProperties().Where(p => p.DeclaringType == typeof(ApproachOptions)))
				Assert.Equal(property.GetValue(options), property.GetValue(loaded));
			Assert.Equal(false, TypeDescriptor.GetProperties(loaded)["SkipNonCritical"].Converter.ConvertFromInvariantString("False"));
		}
		finally
		{
			// Runs in finally, so the temporary file is removed even when an assertion fails.
			File.Delete(file);
		}
	}
}
