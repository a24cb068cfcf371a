/*
 * Checks sections that are designed to reach a user aim from a vertical start at the origin: each
 * must end at the aim, and a clone initialised from the same start must end at the same point.
 */
using DraleDex.Vectors;
using DraleDex.Well.Path;
using Xunit;
using static Paths;

public class Series3DTests
{
	/// <summary>
	/// The aim carries the wanted end direction as azimuth and zenith; its depth is left at 0.
	/// </summary>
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

	/// <summary>Finish at the shared aim (300, 200, 1500), zenith 20, azimuth 30.</summary>
	static void AssertReachesAim(Section section, double length)
	{
		AssertFinish(section, 300, 200, 1500, 1e-6);
		Assert.Equal(20, section.Finish.Zenith, 1e-6);
		Assert.Equal(30, section.Finish.Azimuth, 1e-6);
		Assert.Equal(length, section.Length, 0.05);
		AssertCloneFinishesAlike(section);
	}

	static void AssertCloneFinishesAlike(Section section)
	{
		// A clone can only finish alike if it carries the whole designed state, not just the aim.
		Section clone = section.Clone();
		clone.Init(Start());
		Assert.True(clone.Finish.Equals(section.Finish, 1e-9));
	}

	[Fact]
	public void TwoArcJAndSDesignsReachTheirAims()
	{
		Series3D series = Aimed(new Series3D(), 300, 200, 1500, 30, 20);
		AssertReachesAim(series, 1544.2);
		// Back in Calc mode the section keeps the designed parameters and still ends within 0.01
		// of the aim.
		series.AimType = SectionAimType.Calc;
		series.Init(Start());
		AssertFinish(series, 300, 200, 1500, 0.01);

		// Beyond the finish the direction stays the unit end direction.
		var core = new Series3DCore();
		core.Init(new Vector3D(), new Vector3D(0, 0, 1), 0, 0, 500, 500, 300, 200, 400);
		Assert.True(Vector3D.Equals(core.GetDerivative3D(1), core.GetDerivative3D(1.5), 1e-9));

		JSection j = Aimed(new JSection(), 300, 200, 1500, 30, 20);
		AssertFinish(j, 300, 200, 1500, 1e-6);
		// The J section ends at the point but not in the asked azimuth 30: 33.69 = atan(200 /
		// 300), the bearing of the horizontal offset.
		Assert.Equal(33.69, j.Finish.Azimuth, 1e-2);
		AssertCloneFinishesAlike(j);

		SSection s = Aimed(new SSection(), 200, 100, 1800, 0, 0);
		AssertFinish(s, 200, 100, 1800, 1e-6);
		// The S section comes back to vertical at its aim.
		Assert.Equal(0, s.Finish.Zenith, 1e-6);
		AssertCloneFinishesAlike(s);
	}

	[Fact]
	public void SplineRunsFromStartToAim()
	{
		AssertReachesAim(Aimed(new Spline(), 300, 200, 1500, 30, 20), 1544.3);
	}
}
