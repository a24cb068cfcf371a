using DraleDex.Well.Path;
using Xunit;
using static Paths;

public class Series3DTests
{
	static T Aimed<T>(T section, double x, double y, double z, double azimuth, double zenith) where T : Section
	{
		section.AimType = SectionAimType.User;
		section.Aim = new PathPoint(x, y, z, azimuth, zenith, 0);
		section.Init(Start());
		return section;
	}

	static void AssertFinish(Section section, double x, double y, double z, double precision)
	{
		Assert.Equal(x, section.Finish.X, precision);
		Assert.Equal(y, section.Finish.Y, precision);
		Assert.Equal(z, section.Finish.Z, precision);
	}

	static void AssertCloneFinishesAlike(Section section)
	{
		Section clone = section.Clone();
		clone.Init(Start());
		Assert.True(clone.Finish.Equals(section.Finish, 1e-9));
	}

	[Fact]
	public void TwoArcJAndSDesignsReachTheirAims()
	{
		Series3D series = Aimed(new Series3D(), 300, 200, 1500, 30, 20);
		AssertFinish(series, 300, 200, 1500, 1e-6);
		Assert.Equal(20, series.Finish.Zenith, 1e-6);
		Assert.Equal(30, series.Finish.Azimuth, 1e-6);
		Assert.Equal(1544.2, series.Length, 0.05);
		AssertCloneFinishesAlike(series);
		series.AimType = SectionAimType.Calc;
		series.Init(Start());
		AssertFinish(series, 300, 200, 1500, 0.01);

		JSection j = Aimed(new JSection(), 300, 200, 1500, 30, 20);
		AssertFinish(j, 300, 200, 1500, 1e-6);
		Assert.Equal(33.69, j.Finish.Azimuth, 1e-2);
		AssertCloneFinishesAlike(j);

		SSection s = Aimed(new SSection(), 200, 100, 1800, 0, 0);
		AssertFinish(s, 200, 100, 1800, 1e-6);
		Assert.Equal(0, s.Finish.Zenith, 1e-6);
		AssertCloneFinishesAlike(s);
	}

	[Fact]
	public void SplineRunsFromStartToAim()
	{
		Spline spline = Aimed(new Spline(), 300, 200, 1500, 30, 20);
		AssertFinish(spline, 300, 200, 1500, 1e-9);
		Assert.Equal(20, spline.Finish.Zenith, 1e-9);
		Assert.Equal(30, spline.Finish.Azimuth, 1e-9);
		Assert.Equal(1544.3, spline.Length, 0.05);
		AssertCloneFinishesAlike(spline);
	}
}
