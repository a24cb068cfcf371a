/*
 * Settings bag for path-interval calculations. GetConformDepth reads MinLength to filter Hold
 * intervals and Margins to offset into them.
 */
namespace DraleDex.Well.Path
{
	public class PathIntervalsCalcParams
	{
		private double _margins = 10d;
		private double _minLength = 20d;
		private PathIntervalsCalcMode _mode = PathIntervalsCalcMode.ByZenithRate;
		private double _rate = 0.1;

		public PathIntervalsCalcMode Mode
		{
			get { return _mode; }
			set { _mode = value; }
		}

		public double Rate
		{
			get { return _rate; }
			set { _rate = value; }
		}

		public double Margins
		{
			get { return _margins; }
			set { _margins = value; }
		}

		public double MinLength
		{
			get { return _minLength; }
			set { _minLength = value; }
		}
	}
}
