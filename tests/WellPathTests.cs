/*
 * Checks that sections chain into one WellPath from depth 0, with parameter t spread by depth,
 * points past the finish, aim hits and a path that has no sections.
 */
using DraleDex.Well.Path;
using Xunit;
using static Paths;

public class WellPathTests
{
	[Fact]
	public void SectionsChainIntoOnePath()
	{
		WellPath path = Example();
		// 300 + 400 + 500 = 1200 m, and the arc builds 0.15 · 400 = 60°.
		Assert.Equal(1200, path.Length, 1e-9);
		Assert.Equal(1200, path.Finish.Depth, 1e-9);
		Assert.Equal(60, path.Finish.Zenith, 1e-9);
		Assert.Equal(0, path.Finish.Azimuth, 1e-9);
		Assert.Equal(624.0, path.Finish.X, 0.05);
		Assert.Equal(880.8, path.Finish.Z, 0.05);
		Assert.Equal(700.0 / 1200, path.GetT(700), 1e-12);
		// Depth 500 lies halfway through the arc, which spans 300–700.
		Assert.True(path.GetPoint(path.GetT(500)).Equals(path.Sections[1].GetPoint(0.5), 1e-9));

		path.Aim = path.Finish;
		Assert.True(path.HitAim);
		path.Aim = new PointInfo(path.Finish.X + 10, path.Finish.Y, path.Finish.Z, 0, 0, 0);
		Assert.False(path.HitAim);
	}

	[Fact]
	public void PointsBeyondTheFinishComeFromTheLastSection()
	{
		WellPath path = Example();
		PathPoint beyond = path.GetPoint(1.1);
		Assert.Equal(1320, beyond.Depth, 1e-9);
		Assert.Equal(60, beyond.Zenith, 1e-9);
	}

	[Fact]
	public void AnEmptyPathAnswersItsStart()
	{
		var path = new WellPath();
		path.Start.Assign(Start(10, 20, 5, 6, 100));
		path.Calc();
		Assert.True(path.Empty);
		Assert.True(path.Finish.Equals(path.Start));
		Assert.True(path.GetPointInfo(0.5).Equals(path.Start));
	}
}
